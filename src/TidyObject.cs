using UnityEngine;

public class TidyObject : MonoBehaviour {
    public float removeTime = 30;

	// Use this for initialization
	void Start () {
        // Removes the whole GameObject removeTime seconds after Start. Later edits to removeTime
        // are ignored.
        Destroy (gameObject , removeTime);
	}
}
