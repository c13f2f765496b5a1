/*
 * Calls the unit's emit on a left click, at most once per 0.3 seconds, and calls Save on quit.
 */
using UnityEngine;

public class LaserMgr : MonoBehaviour
{
    public GameObject[] laserObjArr;
    public LaserUnit unit;
    float clickTime;
    public string lasersFile = "lasersFile.txt";

    public void OnApplicationQuit()
    {
        Save();
    }

    void Save()
    {
    }

    public void SaveLaser()
    {
    }

    void init()
    {
    }

    void Update()
    {
        // The timer starts at zero, so a click in the first 0.3 seconds does nothing.
        if (clickTime > 0.3f && Input.GetMouseButtonDown(0))
        {
            unit.emit();
            clickTime = 0f;
        }
        clickTime += Time.deltaTime;
    }
}
