using UnityEngine;

public class DelayDestroy : MonoBehaviour {
	public float delayTime = 2;
	// Use this for initialization
	void Start () {
		// Removes the whole GameObject delayTime seconds after Start. The default is 2.
		Destroy (this.gameObject, delayTime);
	}
	
}
