/*
 * Exposes the latest instance's score as a ReactiveProperty that is created in Awake and that
 * updateScore overwrites.
 */
using UnityEngine;
using UniRx;

public class MyInfo : MonoBehaviour {

    public static MyInfo instance;

    public ReactiveProperty<int> score;

    void Awake()
    {
        instance = this;
        score = new ReactiveProperty<int>();
    }

    public void updateScore(int score)
    {
        this.score.Value = score;
    }
}
