using UnityEngine;

/// <summary>
/// The splash left where a laser hits a fruit, tinted with the colour held for the fruit's type.
/// </summary>
public class SplashEffectCtrl : MonoBehaviour {

	public Color[] colors;

	/// <summary>
	/// horizontal is 1 for the horizontal laser, which turns the splash a quarter.
	/// </summary>
	public void setColorByItemType(ItemType type, int horizontal)
	{
		GetComponent<SpriteRenderer> ().color = colors [(int)type];
		transform.rotation = Quaternion.Euler (0, 0, horizontal == 1 ? 90 : 0);
	}
}
