using UnityEngine;

public class LogoAnim : MonoBehaviour {
	public int count;
	public int startIndex;
	public float time;
	private float tempTime;
	// Use this for initialization
	void Start () {
		tempTime = time;
	}
	
	// Update is called once per frame
	void Update () {
		tempTime -= Time.deltaTime;
		if(tempTime <= 0){
			tempTime = time;
			// Sprite names cycle logo1 up to logo{count}, then wrap back to logo1.
			if(startIndex < count){
				startIndex++;
			} else {
				startIndex = 1;
			}
			gameObject.GetComponent<UISprite>().spriteName = "logo"+startIndex;
		}
	}
}
