/*
 * Sets this RectTransform's anchors from a rect given in percent, in the editor as well.
 */
using UnityEngine;


[ExecuteInEditMode]
public class UICanvasScale : MonoBehaviour {
	public bool screenRatioScale;
	public Rect rect = new Rect(0,0,100,100);
	private RectTransform rectTransform;
	void Start () {
		rectTransform = GetComponent<RectTransform> ();
		Update ();
	}

	void Update () {
		if(screenRatioScale){
			Rect rect2 = rect;
			// Example: at 1080x1920 the factor is 0.5625, so a height of 100 becomes 56.25.
			rect2.height *= (float)Screen.width / Screen.height;
			// Lowers the top edge by a quarter of the scaled height, 14.06 in that example.
			rect2.y -= rect2.height/4;
			rectTransform.anchorMin = rect2.min / 100;
			rectTransform.anchorMax = rect2.max / 100;
		}else{
			rectTransform.anchorMin = rect.min / 100;
			rectTransform.anchorMax = rect.max / 100;
		}
	}

}
