/*
 * Switches the attached Light on at Start when Common.gameRoad is 0, and off otherwise.
 */
using UnityEngine;

public class SunShineControl : MonoBehaviour {

	void Start () {
        if (Common.gameRoad == 0)
        {
            this.gameObject.GetComponent<Light>().enabled = true;
        }
        else
        {
            this.gameObject.GetComponent<Light>().enabled = false;
        }
	}
}
