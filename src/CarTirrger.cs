/*
 * Awards a score through the Tips object when the player enters this trigger. It passes lv, a lane
 * code derived from this trigger's own x, and whether the player's x was within 1.1 units of the
 * trigger's x.
 */
using UnityEngine;
public class CarTirrger : MonoBehaviour {
    public int lv;

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == "Player"){
			
			float value = GetDistance(col.gameObject.transform.position.x, transform.position.x);

			// A trigger x strictly between -0.5 and 0.5 gives code 0, 0.5 and above gives 2, and
			// -0.5 and below gives 1.
			if ((gameObject.transform.position.x>0 && gameObject.transform.position.x<0.5f) || 
			    (gameObject.transform.position.x <= 0 && gameObject.transform.position.x>-0.5f)){
			    if (value<1.1f){
                    GameObject.FindGameObjectWithTag("Tips").GetComponent<Tips>().AddScore(lv, 0, true);
				}  else {
                    GameObject.FindGameObjectWithTag("Tips").GetComponent<Tips>().AddScore(lv, 0, false);
				}
            } else if (gameObject.transform.position.x >= 0.5f) {
                if (value < 1.1f) {
                    GameObject.FindGameObjectWithTag("Tips").GetComponent<Tips>().AddScore(lv, 2, true);
                } else {
                    GameObject.FindGameObjectWithTag("Tips").GetComponent<Tips>().AddScore(lv, 2, false);
                }
            } else if (gameObject.transform.position.x <= -0.5f) {
                if (value < 1.1f) {
                    GameObject.FindGameObjectWithTag("Tips").GetComponent<Tips>().AddScore(lv, 1, true);
                } else {
                    GameObject.FindGameObjectWithTag("Tips").GetComponent<Tips>().AddScore(lv, 1, false);
                }
			}
		}
	}

	/// <summary>
	/// Returns the absolute difference of the two x values.
	/// </summary>
	float GetDistance(float player_x, float collider_x){
        float value;
        if (player_x > collider_x){
            value = player_x - collider_x;
        } else {
            value = collider_x - player_x;
        }
		return value;
	}
}
