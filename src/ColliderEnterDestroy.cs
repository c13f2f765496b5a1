/*
 * Hands any colliding Item to its own collision-timed destruction routine.
 */
using UnityEngine;

public class ColliderEnterDestroy : MonoBehaviour {

	void OnCollisionEnter2D (Collision2D collision) {
		Item Iobj = collision.gameObject.GetComponent<Item> ();
		if (Iobj != null ) {
			Iobj.AutoDestoryByCollierTime ();
		}
	}
}
