/*
 * Adds a GameObject extension that calls SetActive only when the active flag would change.
 */
using UnityEngine;
public static class GameObjectExtension
{
    public static void SetActiveByStatus(this GameObject go, bool active)
    {
        if (go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }
}
