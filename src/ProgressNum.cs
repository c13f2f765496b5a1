/*
 * Animates a Slider from min to max in change_speed steps 0.1 seconds apart, then snaps it to max.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class ProgressNum : MonoBehaviour {

    float max;
    float min;
    float result;
    public float change_speed = 5;
    public void Scroll()
    {
        StartCoroutine(Change());
    }

    public void init(float _min, float _max, float _change_speed)
    {
        min = _min;
        max = _max;
        change_speed = _change_speed;
    }

    IEnumerator Change()
    {
        // change_speed is both the step count and the divisor: 0 to 1 with 5 steps adds 0.2 per
        // step. With 0 the loop is skipped and max is set directly.
        float delta = (max - min) / change_speed;
        result = min;
        for (int i = 0; i < change_speed; i++)
        {
            result += delta;
            GetComponent<Slider>().value = result;

            yield return new WaitForSeconds(0.1f);
        }
        GetComponent<Slider>().value = max;

        StopCoroutine(Change());
    }
}
