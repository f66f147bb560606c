using UnityEngine;

public class DestoryObj : MonoBehaviour {

	public float destroyTime;
	// Use this for initialization
	void Start () {
	// The delay is read once at Start, so changing destroyTime later has no effect.
	Destroy (gameObject,destroyTime);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
