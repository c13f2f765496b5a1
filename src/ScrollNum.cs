/*
 * Counts a dollar-prefixed Text up from min to max in change_speed steps 0.1 seconds apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class ScrollNum : MonoBehaviour {

    int max;
    int min;
    int result;
    public int change_speed = 5;
    public void Scroll()
    {
        StartCoroutine(Change());
    }

    public void init(int _min,int _max,int _change_speed)
    {
        min = _min;
        max = _max;
        change_speed = _change_speed;
    }

	IEnumerator Change()
    {
        // Integer division truncates, e.g. 0 to 10 in 3 steps shows 3, 6, 9, so the last line
        // lands on max. A change_speed of 0 throws.
        int delta = (max - min) / change_speed;
        result = min;
        for (int i = 0; i < change_speed; i++)
        {
            result += delta;

            GetComponent<Text>().text = "$" + utils.NumberToString(result);

            yield return new WaitForSeconds(0.1f);
        }
        GetComponent<Text>().text = "$" + utils.NumberToString(max);

        StopCoroutine(Change());
    }
}
