using UnityEngine;

public class Wheel : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spin speed scales with the bike's current speed, at 50 degrees per second for each unit.
		transform.Rotate(new Vector3(-50 * Time.deltaTime * MotoControl.currentSpeed, 0, 0));
	}
}
