/*
 * Tags a spawned item with its ItemType and can schedule its own destruction ten seconds after the
 * first request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Item : MonoBehaviour {

    public ItemType type;
    private bool isStartCorun;
    private float autoTime = 10;

    public void AutoDestoryByCollierTime()
    {
        // Repeat calls are ignored, so the first call's timer stands.
        if (!isStartCorun)
        {
            isStartCorun = true;
            StartCoroutine("Corun");
        }
        
    }

    IEnumerator Corun()
    {
        yield return new WaitForSeconds(autoTime);
        Destroy(this.gameObject);
    }
}
