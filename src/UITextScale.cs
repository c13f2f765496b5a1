/*
 * Each frame sizes the font from the screen height and sets anchors from a percent rect.
 */
using UnityEngine;
using UnityEngine.UI;


[ExecuteInEditMode]
public class UITextScale : MonoBehaviour {
	Text text;
	RectTransform rectTransform;
	public float ratio = 10;
	public Rect rect = new Rect(0,0,100,100);
	void Start () {
		text = GetComponent<Text>();
		rectTransform = GetComponent<RectTransform> ();
		Update ();
	}

	// Update is called once per frame
	void Update () {
		// Example: height 1920 with ratio 10 gives 192; the cast drops fractions.
		text.fontSize = (int)((Screen.height) *(ratio/100)) ;

		rectTransform.anchorMin = rect.min / 100;
		rectTransform.anchorMax = rect.max / 100;
	}
}
