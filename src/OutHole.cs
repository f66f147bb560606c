/*
 * Sends the game camera an OutHole message when the player enters this trigger while
 * Common.gameVisualAngle is set.
 */
using UnityEngine;

public class OutHole : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

	void OnTriggerEnter(Collider col){
		if(col.gameObject.GetComponent<Collider>().tag == "Player" && Common.gameVisualAngle){
			ScenesInit.gameCamera.SendMessage("OutHole");
		}
	}
}
