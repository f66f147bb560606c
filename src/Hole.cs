using UnityEngine;

public class Hole : MonoBehaviour {
	public bool isInHole;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Player")
		{
			// Entry triggers raise the level by one per tunnel; exit triggers only tell the
			// camera.
			if(isInHole){
				Camera.main.SendMessage("IntoHole");
				GameObject.FindGameObjectWithTag("Moto").SendMessage("SpeedUp");

				//每穿一个洞升一级
				Common.gameLevel++;
                GameObject.FindGameObjectWithTag("Tips").GetComponent<Tips>().SpeedUp();
			} else {
				Camera.main.SendMessage("OutHole");
			}
			
		}
	}
}
