/*
 * Awards points when the object tagged Player passes through this trigger, and shows the points as
 * GUITexture popups that rise and fade out. OnTriggerEnter measures how far apart on x the player
 * and this object are and calls DisplayMessage, which adds to Car.score["score"] and creates the
 * popups. Update then calls fadeout every frame. Both paths share the popup references, their
 * colours and position vectors. DestroyPopups clears the popups when the fade ends, on a crash or
 * pause, and before a new pass creates its own.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class BigCarCollider : MonoBehaviour {
	
	/// <summary>
	/// Digit prefabs: element n is cloned to show digit n, as when [3] and [0] form the "30".
	/// </summary>
	public GUITexture[] scroeGui = new GUITexture[10];
	public GUITexture addGui_blue;
	public GUITexture addGui_green;
	public AudioClip score;
	/// <summary>
	/// Never assigned in the shown code, so every popup is placed at z = 0.
	/// </summary>
	private float z;
	
	//关于淡出特效
	private Color color1;
	private Color color2;
	private Color color3;
	private Color blue_color;
	private Color green_color;
	private Color speedLevelColor;
	/// <summary>
	/// Alpha lost per frame. A popup that starts at alpha 1 fades out in about 50 frames.
	/// </summary>
	private float fadeSpeed = 0.02f;
	/// <summary>
	/// Per-frame rise of the "30" digits. The gear row rises at offsetY2 and the perfect row at
	/// offsetY3, so the rows drift slowly apart.
	/// </summary>
	private float offsetY =0.006f;
	private float offsetY2 =0.005f;
	private float offsetY3 =0.004f;
	/// <summary>
	/// Tells Update to fade the cyan digit and the blue plus as well. It is set by a perfect pass
	/// at gear 2 to 5 and is cleared only in Start.
	/// </summary>
	public bool isPerfectBig;
	public Vector3 num_three_xy;
	public Vector3 num_zero_xy;
	public Vector3 num_five;
	public Vector3 num_add;
	public Vector3 levelVector3;
	public Vector3 addVector3;
	public GUITexture addTexture;
	public GUITexture levelTexture;
	
	public GUITexture zeroNomalTexture;
	public GUITexture threeNomalTexture;
	public GUITexture fiveNomalTexture;
	public GUITexture addBlueNomalTexture;
	public GUITexture addGreenNomalTexture;
	
	// Use this for initialization
	void Start () {
		// Resets the shared scratch vectors and the perfect flag. These vectors are reused for
		// every popup position.
		num_three_xy = new Vector3(0.0f,0.0f,0.0f);
		num_zero_xy = new Vector3(0.0f,0.0f,0.0f);
		num_five = new Vector3(0.0f,0.0f,0.0f);
		num_add = new Vector3(0.0f,0.0f,0.0f);
		levelVector3 = new Vector3(0.0f,0.0f,0.0f);
		addVector3 = new Vector3(0.0f,0.0f,0.0f);
		isPerfectBig = false;
	}

	// Update is called once per frame
	void Update () {

		// While crashed or paused no popup is animated. Any popup on screen is destroyed at once,
		// not left frozen.
		if(Car.isCrash || CameraScript.isPause){
			DestroyPopups();
			return;
		}

		if(isPerfectBig == true){
			fadeout(threeNomalTexture,zeroNomalTexture,levelTexture,fiveNomalTexture,true,true);
		}else {
			fadeout(threeNomalTexture,zeroNomalTexture,levelTexture,null,false,true);
		}
	}
	
	//碰撞检测
	void OnTriggerEnter(Collider col) {

		if(Car.isCrash == false){
			// Only the Player-tagged collider scores. Once Car.isCrash is set, no further passes
			// score.
			if(col.gameObject.collider.tag == "Player"){
				
				// The player's centre is taken from the object named "Collider1", not from the
				// collider that entered. If no such object exists, Find returns null and this line
				// throws.
				float playerCenter_x = GameObject.Find("Collider1").transform.position.x;
				float collider_x = transform.position.x;
				float distance = GetDistance(playerCenter_x,collider_x);

				// Example: player x 2.5 and this object at 1.8 give a distance of 0.7, below 1.1,
				// so the pass counts as perfect.
				if(distance<1.1f){
					//显示文本
					DisplayMessage(true);
				}else {
					DisplayMessage(false);
				}
				//播放音效
				if(Common.isMusic == true){
					audio.PlayOneShot(score);
				}
			}
		}
	}
	
	/// <summary>
	/// Score per pass: 30, plus the gear (2 to 5) as a bonus, plus the gear again if perfect. At
	/// gear 3 a perfect pass gives 30 + 3 + 3 = 36. Any other gear gives just 30 and shows only the
	/// "30".
	/// </summary>
	void DisplayMessage(bool isPerfect) {

		float x = GetGuiDisplayVector().x;
		// The popup's x follows this object on screen, and its y is fixed at 40% of the screen
		// height. The rows below are offset by 0.05 per row.
		float y = 0.4f;
		// The popups of an earlier pass go before this pass's replace them, or they would stay
		// frozen on screen.
		DestroyPopups();
		
		// The score entry is boxed, so it is cast to float and stored back.
		Car.score["score"]  = (float)Car.score["score"] + 30f;
		
		int speedLevel = Car.gear;
		num_three_xy.Set(x,y,z);
		threeNomalTexture = Instantiate(scroeGui[3],num_three_xy,transform.rotation) as GUITexture;
		// The colour seen on screen comes from color1, which fadeout writes to the instance each
		// frame.
		color1 = Color.yellow;
		scroeGui[3].color = Color.yellow;
		threeNomalTexture.transform.position = num_three_xy;
		
		//+30
		num_zero_xy.Set(x+0.06f,y,z);
		zeroNomalTexture = Instantiate(scroeGui[0],num_zero_xy,transform.rotation) as GUITexture;
		color2 = Color.yellow;
		scroeGui[0].color = Color.yellow;
		zeroNomalTexture.transform.position = num_zero_xy;
		
		//速度加成
		switch(speedLevel){
		// Cases 2 to 5 differ only in the points and the digit shown. Each puts the gear digit and
		// a green plus on the second row.
		case 2:
			Car.score["score"] = (float)Car.score["score"] + 2.0f;
			
			//加2分
			levelVector3.Set(x+0.06f,y-0.05f,z);
			levelTexture = Instantiate(scroeGui[2],levelVector3,transform.rotation) as GUITexture;
			speedLevelColor= Color.green;
			scroeGui[2].color = Color.green;
			levelTexture.transform.position = levelVector3;
			
			//加号
			addVector3.Set(x,y-0.05f,z);
			addGreenNomalTexture = Instantiate(addGui_green,addVector3,transform.rotation) as GUITexture;
			// This read is replaced on the next line, so the green plus always fades from opaque
			// green.
			green_color = addGreenNomalTexture.color;
			green_color = Color.green;
			addGreenNomalTexture.transform.position = addVector3;
			break;
		case 3:
			Car.score["score"]  = (float)Car.score["score"] + 3.0f;
			
			levelVector3.Set(x+0.06f,y-0.05f,z);
			levelTexture = Instantiate(scroeGui[3],levelVector3,transform.rotation) as GUITexture;
			speedLevelColor= Color.green;
			scroeGui[3].color = Color.green;
			levelTexture.transform.position = levelVector3;
			
			//加号
			addVector3.Set(x,y-0.05f,z);
			addGreenNomalTexture = Instantiate(addGui_green,addVector3,transform.rotation) as GUITexture;
			green_color = addGreenNomalTexture.color;
			green_color = Color.green;
			addGreenNomalTexture.transform.position = addVector3;
			break;
		case 4:
			Car.score["score"]  = (float)Car.score["score"] + 4.0f;
			
			levelVector3.Set(x+0.06f,y-0.05f,z);
			levelTexture = Instantiate(scroeGui[4],levelVector3,transform.rotation) as GUITexture;
			speedLevelColor= Color.green;
			scroeGui[4].color = Color.green;
			levelTexture.transform.position = levelVector3;
			
			//加号
			addVector3.Set(x,y-0.05f,z);
			addGreenNomalTexture = Instantiate(addGui_green,addVector3,transform.rotation) as GUITexture;
			green_color = addGreenNomalTexture.color;
			green_color = Color.green;
			addGreenNomalTexture.transform.position = addVector3;
			break;
		case 5:
			Car.score["score"] = (float)Car.score["score"] + 5.0f;
			
			levelVector3.Set(x+0.06f,y-0.05f,z);
			levelTexture = Instantiate(scroeGui[5],levelVector3,transform.rotation) as GUITexture;
			speedLevelColor = Color.green;
			scroeGui[5].color = Color.green;
			levelTexture.transform.position = levelVector3;
			
			//加号
			addVector3.Set(x,y-0.05f,z);
			addGreenNomalTexture = Instantiate(addGui_green,addVector3,transform.rotation) as GUITexture;
			green_color = addGreenNomalTexture.color;
			green_color = Color.green;
			addGreenNomalTexture.transform.position = addVector3;
			break;
		}
		
		//完美加成
		if(isPerfect){
			
			// The perfect bonus repeats the gear bonus on a third row, with a cyan digit and a
			// blue plus.
			switch(speedLevel){
			case 2:
				//额外加2分
				Car.score["score"] = (float)Car.score["score"] + 2.0f;
	
				num_five.Set(x+0.06f,y-0.1f,z);
				fiveNomalTexture = Instantiate(scroeGui[2],num_five,transform.rotation) as GUITexture;
				color3 = Color.cyan;
				scroeGui[2].color = Color.cyan;
				fiveNomalTexture.transform.position = num_five;
				
				//加号
				num_add.Set(x,y-0.1f,z);
				addBlueNomalTexture =Instantiate(addGui_blue,num_add,transform.rotation) as GUITexture;
				// The blue plus keeps the colour of its prefab and fades from that colour's alpha.
				blue_color =addBlueNomalTexture.color;
				addBlueNomalTexture.transform.position = num_add;
				// From here on Update passes the cyan digit to fadeout and sets isBule.
				isPerfectBig = true;
				break;
			case 3:
				Car.score["score"] = (float)Car.score["score"] + 3.0f;
				
				num_five.Set(x+0.06f,y-0.1f,z);
				fiveNomalTexture = Instantiate(scroeGui[3],num_five,transform.rotation) as GUITexture;
				color3 = Color.cyan;
				scroeGui[3].color = Color.cyan;
				fiveNomalTexture.transform.position = num_five;
				
				//加号
				num_add.Set(x,y-0.1f,z);
				addBlueNomalTexture =Instantiate(addGui_blue,num_add,transform.rotation) as GUITexture;
				blue_color =addBlueNomalTexture.color;
				addBlueNomalTexture.transform.position = num_add;
				isPerfectBig = true;
				break;
			case 4:
				Car.score["score"] = (float)Car.score["score"] + 4.0f;
				
				num_five.Set(x+0.06f,y-0.1f,z);
				fiveNomalTexture = Instantiate(scroeGui[4],num_five,transform.rotation) as GUITexture;
				color3 = Color.cyan;
				scroeGui[4].color = Color.cyan;
				fiveNomalTexture.transform.position = num_five;
				
				//加号
				num_add.Set(x,y-0.1f,z);
				addBlueNomalTexture =Instantiate(addGui_blue,num_add,transform.rotation) as GUITexture;
				blue_color =addBlueNomalTexture.color;
				addBlueNomalTexture.transform.position = num_add;
				isPerfectBig = true;
				break;
			case 5:
				Car.score["score"] = (float)Car.score["score"] + 5.0f;
				
				num_five.Set(x+0.06f,y-0.1f,z);
				fiveNomalTexture = Instantiate(scroeGui[5],num_five,transform.rotation) as GUITexture;
				color3 = Color.cyan;
				scroeGui[5].color = Color.cyan;
				fiveNomalTexture.transform.position = num_five;
				
				//加号
				num_add.Set(x,y-0.1f,z);
				addBlueNomalTexture =Instantiate(addGui_blue,num_add,transform.rotation) as GUITexture;
				blue_color =addBlueNomalTexture.color;
				addBlueNomalTexture.transform.position = num_add;
				isPerfectBig = true;
				break;
			}
		}
	}
	
	/// <summary>
	/// Converts this object's screen position into 0–1 fractions of the screen, the coordinates
	/// GUITexture positions use. At x pixel 480 on a 960-pixel-wide screen the result is 0.5.
	/// </summary>
	Vector2 GetGuiDisplayVector(){
		Vector2 guiPosition = new Vector2();
		//计算出GUI 2D纹理的位置
		Vector3 positionOnCamera = Camera.mainCamera.WorldToScreenPoint(transform.position);
		guiPosition.x = positionOnCamera.x / Screen.width;
		guiPosition.y = positionOnCamera.y / Screen.height;
		return guiPosition;
	}
	
	/// <summary>
	/// Returns the absolute difference of the two x values. Equal values give 0.
	/// </summary>
	float GetDistance(float player_x,float collider_x){
		float distance;
		if(player_x > collider_x){
			distance = player_x - collider_x;
		}else {
			distance = collider_x - player_x;
		}
		return distance;
	}
	
	//淡出并上移
	void fadeout(GUITexture nomal1, GUITexture nomal2, GUITexture level , GUITexture additional,bool isBule,bool isGreen){

		// The whole fade depends on the "3" digit. The other pieces fade only while that digit is
		// still visible. All pieces share fadeSpeed, so they reach zero at about the same time, and
		// once the digit is transparent the popups are destroyed.
		if(nomal1 != null){
		// The alpha of the "3" digit is the only fade timer. The other pieces fade only while it
		// is above 0.
		if(nomal1.color.a > 0){
				
				//减弱
				if(nomal1 != null){
					// Each piece keeps its own colour field. The alpha is lowered there and the
					// whole colour is written back, so the alphas need not match.
					color1.a -= fadeSpeed;
					nomal1.color = color1;
					
					// Each position is read from the instance, raised, and written back. The
					// shared vector is only scratch space here.
					num_three_xy.Set(nomal1.transform.position.x,(nomal1.transform.position.y+offsetY),nomal1.transform.position.z);
					nomal1.transform.position = num_three_xy;
				}
				
				if(nomal2 != null){
					color2.a -= fadeSpeed;
					nomal2.color = color2;
					
					num_zero_xy.Set(nomal2.transform.position.x,(nomal2.transform.position.y+offsetY),nomal2.transform.position.z);
					nomal2.transform.position = num_zero_xy;
				}
				
					
				if(level != null){
					speedLevelColor.a -= fadeSpeed;
					level.color = speedLevelColor;
					
					levelVector3.Set(level.transform.position.x,(level.transform.position.y+offsetY2),level.transform.position.z);
					level.transform.position = levelVector3;
				}
				
				if(additional != null){
					color3.a -= fadeSpeed;
					additional.color = color3;
					
					num_five.Set(additional.transform.position.x,(additional.transform.position.y+offsetY3),additional.transform.position.z);
					additional.transform.position = num_five;
				}
				
				if(isBule == true && addBlueNomalTexture != null){
					blue_color.a -= fadeSpeed;
					addBlueNomalTexture.color = blue_color;
					
					num_add.Set(addBlueNomalTexture.transform.position.x,(addBlueNomalTexture.transform.position.y+offsetY3),addBlueNomalTexture.transform.position.z);
					addBlueNomalTexture.transform.position = num_add;
				}
				
				if(isGreen == true && addGreenNomalTexture != null){
					green_color.a -= fadeSpeed;
					addGreenNomalTexture.color = green_color;
					
					addVector3.Set(addGreenNomalTexture.transform.position.x,(addGreenNomalTexture.transform.position.y+offsetY2),addGreenNomalTexture.transform.position.z);
					addGreenNomalTexture.transform.position = addVector3;
				}
			
			}else {
				// Once the "3" is transparent all popups are destroyed. threeNomalTexture then
				// compares equal to null, and fadeout does nothing until the next pass.
				DestroyPopups();
			}
		}	
	}

	/// <summary>
	/// Destroys the objects of the last pass's popups, not only their textures.
	/// </summary>
	void DestroyPopups(){
		// Each popup is destroyed together with its GameObject, and null entries are skipped. A
		// reference to an already destroyed object compares equal to null, so calling this twice
		// is harmless.
		foreach(GUITexture popup in new GUITexture[]{addTexture,levelTexture,zeroNomalTexture,threeNomalTexture,fiveNomalTexture,addBlueNomalTexture,addGreenNomalTexture}){
			if(popup != null){
				Destroy(popup.gameObject);
			}
		}
	}
	
}
