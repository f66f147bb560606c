using UnityEngine;

public class LockVector : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Stays 30 units ahead of the rider on the road's centre line, with X and Y pinned at 0.
		transform.position = new Vector3(0.0f, 0f, MotoControl.currentPostion.z + 30);
	}
}
