using UnityEngine;

public class AutoDestroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Removes the whole object three seconds after it starts.
		Destroy (gameObject,3);
	}
}
