/*
 * Awards points when the player's collider enters this trigger, and shows them as rows of
 * GUITexture clones that rise and fade. OnTriggerEnter measures the horizontal gap to the object
 * named Collider1. DisplayMessage then adds to Car.score and stores up to three rows of clones in
 * shared fields. Update passes those fields to fadeout each frame until the top-left clone turns
 * transparent. DestroyTextures clears them before a new pass is drawn, after the fade, and every
 * frame while Car.isCrash or CameraScript.isPause holds.
 */
using UnityEngine;

/// <summary>
/// Brushes past the player award points and spawn fading score textures; the textures are destroyed
/// once faded, on the next pass, or as soon as a crash or pause is seen.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MediumCarCollider : MonoBehaviour {

	/// <summary>
	/// 分数
	/// </summary>
	public GUITexture[] scroeGui = new GUITexture[10];

	/// <summary>
	/// Cloned as the plus sign of the perfect-pass row, and that clone fades from its own colour;
	/// addGui_green is cloned for the speed row.
	/// </summary>
	public GUITexture addGui_blue;		//速度奖励

	public GUITexture addGui_green;

	public AudioClip score;

	/// <summary>
	/// Never assigned here, so every clone is placed at depth 0.
	/// </summary>
	float z;

	/// <summary>
	/// These colours carry the running alpha of each row: DisplayMessage sets them when a pass is
	/// drawn, and fadeout lowers them by fadeSpeed each frame and writes them back to the clones.
	/// </summary>
	Color color1;						//普通奖励
	Color color2;						//普通完美

	Color color3;						//额外完美
	Color blue_color;
	Color green_color;
	Color speedLevelColor;				//速度奖励

	/// <summary>
	/// Set by a perfect pass and never cleared afterwards, so later normal passes still hand the
	/// extra-perfect row, destroyed by then, to fadeout.
	/// </summary>
	public bool isPerfectMedium = false;

	public Vector3 num_three_xy;		//Vector3（普通奖励，30，0）

	public Vector3 num_zero_xy;			//Vector3（普通奖励，0，0）

	public Vector3 num_five;			//Vector3（额外完美，50，0）

	public Vector3 num_add;				//Vector3（速度奖励，+，0）

	public Vector3 levelVector3;

	public Vector3 addVector3;

	public GUITexture addTexture;				//速度奖励

	public GUITexture levelTexture;				//速度奖励

	public GUITexture zeroNomalTexture;			//普通奖励

	public GUITexture threeNomalTexture;

	public GUITexture fiveNomalTexture;			//额外完美

	public GUITexture addBlueNomalTexture;

	public GUITexture addGreenNomalTexture;

	/// <summary>
	/// Alpha lost per frame: from 1 it takes about 50 frames to reach 0, and over those frames a
	/// top-row clone rises 50 × 0.006 = 0.3 of the screen height.
	/// </summary>
	float fadeSpeed = 0.02f;

	float offsetY = 0.006f;						//普通奖励上浮

	float offsetY2 = 0.005f;					//速度奖励上浮

	float offsetY3 = 0.004f;					//额外完美上浮

	/// <summary>
	/// Zeroes the shared position vectors and the perfect flag; DisplayMessage overwrites each
	/// vector with real positions when a pass is drawn.
	/// </summary>
	void Start () {
		num_three_xy = new Vector3(0, 0, 0);
		num_zero_xy = new Vector3(0, 0, 0); 
		num_five = new Vector3(0, 0, 0);
		num_add = new Vector3(0,0,0);
		levelVector3 = new Vector3(0,0,0);
		addVector3 = new Vector3(0,0,0);
		isPerfectMedium = false;
	}

	void Update () {
		// Static flags from other scripts; because they are checked every frame, the clones vanish
		// on the first frame of a crash or pause.
		if(Car.isCrash || CameraScript.isPause){
			DestroyTextures();
		}
		else{
			// The perfect row and its blue plus fade only when this flag passes them in; isGreen
			// is always true, and fadeout itself skips missing clones.
			if(isPerfectMedium){
				fadeout(threeNomalTexture, zeroNomalTexture, levelTexture, fiveNomalTexture, true, true);
			}else{
				fadeout(threeNomalTexture, zeroNomalTexture, levelTexture, null, false ,true);
			}
		}
	}
	//触发器
	void OnTriggerEnter(Collider col){
		// Passes made after a crash score nothing.
		if(!Car.isCrash){
			if (col.gameObject.collider.tag == "Player") {
				// Only the x axis counts: the gap between this object and the one named Collider1
				// decides a perfect pass.
				float x1 = GameObject.Find("Collider1").transform.position.x;
				float x2 = this.transform.position.x;
				float distance = GetDistance(x1,x2);
				// Example: Collider1 at x 3.0 and this object at 2.2 give 0.8, a perfect pass; a
				// gap of 1.1 or more is a normal one.
				if(distance < 1.1f){
					DisplayMessage(true);
				}
				else{
					DisplayMessage(false);
				}
				// The sound plays on every counted pass, perfect or not, when music is on.
				if(Common.isMusic){
					this.audio.PlayOneShot(score);
				}
			}
		}
	}

	/// <summary>
	/// 消息提示
	/// </summary>
	void DisplayMessage(bool isPerfect){
		// The screen x of this object as a fraction of the width, so the rows start under the car;
		// y is fixed at 0.4 of the screen height.
		float x = GetGuiDisplayVector().x;	//获取左下角坐标
		float y = 0.4f;
		//计分
		Car.score["score"] = (float)Car.score["score"] + 20f;
		//第一个奖励图片
		num_three_xy.Set(x, y, z);
		// Each new pass overwrites these fields, so the textures of an earlier pass go first, or
		// they would stop fading and stay on screen.
		DestroyTextures();
		// Top row: clones of scroeGui[2] and scroeGui[0], placed 0.06 of the screen width apart.
		threeNomalTexture = Instantiate(scroeGui[2],num_three_xy,transform.rotation) as GUITexture;
		color1 = Color.yellow;
		// Recolours the template itself, not only the clone; the clone's own colour is replaced by
		// color1 on its first fadeout frame.
		scroeGui[2].color = Color.yellow;
		threeNomalTexture.transform.position = num_three_xy;
		//第二个奖励图片
		num_zero_xy.Set(x + 0.06f, y, z);
		zeroNomalTexture = Instantiate(scroeGui[0],num_zero_xy,transform.rotation) as GUITexture;
		color2 = Color.yellow;
		scroeGui[0].color = Color.yellow;
		zeroNomalTexture.transform.position = num_zero_xy;
		//第三个奖励图片
		//Speed 2
		switch(Car.gear){
			case 2:
				Car.score["score"] = (float)Car.score["score"] + 2f;
				// The speed row sits 0.05 below the top row, with the green plus at x and the
				// scroeGui clone at x + 0.06; the gear number doubles as the array index.
				levelVector3.Set(x + 0.06f, y - 0.05f, z);
				levelTexture = Instantiate(scroeGui[2],levelVector3,transform.rotation) as GUITexture;
				speedLevelColor = Color.green;
				scroeGui[2].color = Color.green;
				levelTexture.transform.position = levelVector3;

				addVector3.Set(x, y - 0.05f, z);
				addGreenNomalTexture = Instantiate(addGui_green,addVector3,transform.rotation) as GUITexture;
				green_color = addGreenNomalTexture.color;
				green_color = Color.green;
				addGreenNomalTexture.transform.position = addVector3;
				break;
			//Speed 3
			case 3:
				Car.score["score"] = (float)Car.score["score"] + 3f;
				levelVector3.Set(x + 0.06f, y - 0.05f, z);
				levelTexture = Instantiate(scroeGui[3],levelVector3,transform.rotation) as GUITexture;
				speedLevelColor = Color.green;
				scroeGui[3].color = Color.green;
				levelTexture.transform.position = levelVector3;
				
				addVector3.Set(x, y - 0.05f, z);
				addGreenNomalTexture = Instantiate(addGui_green,addVector3,transform.rotation) as GUITexture;
				green_color = addGreenNomalTexture.color;
				green_color = Color.green;
				addGreenNomalTexture.transform.position = addVector3;
				break;
			//Speed 4
			case 4:
				Car.score["score"] = (float)Car.score["score"] + 4f;
				levelVector3.Set(x + 0.06f, y - 0.05f, z);
				levelTexture = Instantiate(scroeGui[4],levelVector3,transform.rotation) as GUITexture;
				speedLevelColor = Color.green;
				scroeGui[4].color = Color.green;
				levelTexture.transform.position = levelVector3;
				
				addVector3.Set(x, y - 0.05f, z);
				addGreenNomalTexture = Instantiate(addGui_green,addVector3,transform.rotation) as GUITexture;
				green_color = addGreenNomalTexture.color;
				green_color = Color.green;
				addGreenNomalTexture.transform.position = addVector3;
				break;
			//Speed 5
			case 5:
				Car.score["score"] = (float)Car.score["score"] + 5f;
				levelVector3.Set(x + 0.06f, y - 0.05f, z);
				levelTexture = Instantiate(scroeGui[5],levelVector3,transform.rotation) as GUITexture;
				speedLevelColor = Color.green;
				scroeGui[5].color = Color.green;
				levelTexture.transform.position = levelVector3;
				
				addVector3.Set(x, y - 0.05f, z);
				addGreenNomalTexture = Instantiate(addGui_green,addVector3,transform.rotation) as GUITexture;
				green_color = addGreenNomalTexture.color;
				green_color = Color.green;
				addGreenNomalTexture.transform.position = addVector3;
				break;
			default:
				break;
		}
		//第四个奖励图片
		if(isPerfect){
			//Speed 2
			switch(Car.gear){
				case 2:
					Car.score["score"] = (float)Car.score["score"] + 2f;
					// The perfect row sits 0.1 below the top row; setting isPerfectMedium makes
					// Update start fading it.
					num_five.Set(x + 0.06f, y - 0.1f, z);
					fiveNomalTexture = Instantiate(scroeGui[2],num_five,transform.rotation) as GUITexture;
					color3 = Color.cyan;
					scroeGui[2].color = Color.cyan;
					fiveNomalTexture.transform.position = num_five;
					
					num_add.Set(x, y - 0.1f, z);
					addBlueNomalTexture = Instantiate(addGui_blue,num_add,transform.rotation) as GUITexture;
					// The blue plus keeps the template's colour, so its fade starts from that
					// alpha rather than from full opacity.
					blue_color = addBlueNomalTexture.color;
					addBlueNomalTexture.transform.position = num_add;
					isPerfectMedium = true;
					break;
					//Speed 3
				case 3:
					Car.score["score"] = (float)Car.score["score"] + 3f;
					num_five.Set(x + 0.06f, y - 0.1f, z);
					fiveNomalTexture = Instantiate(scroeGui[3],num_five,transform.rotation) as GUITexture;
					color3 = Color.cyan;
					scroeGui[3].color = Color.cyan;
					fiveNomalTexture.transform.position = num_five;
					
					num_add.Set(x, y - 0.1f, z);
					addBlueNomalTexture = Instantiate(addGui_blue,num_add,transform.rotation) as GUITexture;
					blue_color = addBlueNomalTexture.color;
					addBlueNomalTexture.transform.position = num_add;
					isPerfectMedium = true;
					break;
					//Speed 4
				case 4:
					Car.score["score"] = (float)Car.score["score"] + 4f;
					num_five.Set(x + 0.06f, y - 0.1f, z);
					fiveNomalTexture = Instantiate(scroeGui[4],num_five,transform.rotation) as GUITexture;
					color3 = Color.cyan;
					scroeGui[4].color = Color.cyan;
					fiveNomalTexture.transform.position = num_five;
					
					num_add.Set(x, y - 0.1f, z);
					addBlueNomalTexture = Instantiate(addGui_blue,num_add,transform.rotation) as GUITexture;
					blue_color = addBlueNomalTexture.color;
					addBlueNomalTexture.transform.position = num_add;
					isPerfectMedium = true;
					break;
					//Speed 5
				case 5:
					Car.score["score"] = (float)Car.score["score"] + 5f;
					num_five.Set(x + 0.06f, y - 0.1f, z);
					fiveNomalTexture = Instantiate(scroeGui[5],num_five,transform.rotation) as GUITexture;
					color3 = Color.cyan;
					scroeGui[5].color = Color.cyan;
					fiveNomalTexture.transform.position = num_five;
					
					num_add.Set(x, y - 0.1f, z);
					addBlueNomalTexture = Instantiate(addGui_blue,num_add,transform.rotation) as GUITexture;
					blue_color = addBlueNomalTexture.color;
					addBlueNomalTexture.transform.position = num_add;
					isPerfectMedium = true;
					break;
				default:
					break;
			}
		}
	}

	Vector2 GetGuiDisplayVector(){
		Vector2 vector = new Vector2();
		Vector3 screenPos = Camera.mainCamera.WorldToScreenPoint(transform.position);
		// Converts pixels to a 0 to 1 fraction of the screen, the space GUITexture positions use;
		// for example, pixel x 480 on a 960-wide screen gives 0.5.
		vector.x = screenPos.x / Screen.width;
		vector.y = screenPos.y / Screen.height;
		return vector;
	}
	/// <summary>
	/// Returns the absolute difference, so the order of the two x values does not matter.
	/// </summary>
	float GetDistance(float player_x ,float collider_x){
		float distance;
		if(player_x > collider_x){
			distance = player_x - collider_x;
		}else{
			distance = collider_x- player_x;
		}
		return distance;
	}

	/// <summary>
	/// The first texture gates the whole fade: once nomal1 is gone or transparent, nothing else
	/// moves or fades, and once it is transparent all the textures are destroyed.
	/// </summary>
	void fadeout(GUITexture nomal1,GUITexture nomal2, GUITexture level, GUITexture additional, bool isBule, bool isGreen){
		//30文字队列
		if(nomal1 != null){
			// Every row fades at the same rate, so checking only the top-left clone's alpha stands
			// in for all of them reaching zero.
			if(nomal1.color.a > 0)
			{
				if(nomal1 != null){
					color1.a -= fadeSpeed;
					nomal1.color = color1;
					
					// Each frame adds offsetY to wherever the clone currently is, so the rise
					// accumulates.
					num_three_xy.Set(nomal1.transform.position.x,nomal1.transform.position.y + offsetY,nomal1.transform.position.z);
					nomal1.transform.position = num_three_xy;
				}
				//30下文字队列
				if(nomal2 != null){
					color2.a -= fadeSpeed;
					nomal2.color = color2;
					
					num_zero_xy.Set(nomal2.transform.position.x,nomal2.transform.position.y + offsetY,nomal2.transform.position.z);
					nomal2.transform.position = num_zero_xy;
				}
				//速度2文字队列
				if(level != null){
					speedLevelColor.a -= fadeSpeed;
					level.color = speedLevelColor;
					
					levelVector3.Set(level.transform.position.x,level.transform.position.y + offsetY2,level.transform.position.z);
					level.transform.position = levelVector3;
				}
				//50文字队列
				if(additional != null){
					color3.a -= fadeSpeed;
					additional.color = color3;
					
					num_five.Set(additional.transform.position.x,additional.transform.position.y + offsetY3,additional.transform.position.z);
					additional.transform.position = num_five;
				}
				//＋文字队列
				if(isBule && addBlueNomalTexture != null){
					blue_color.a -= fadeSpeed;
					addBlueNomalTexture.color = blue_color;
					
					num_add.Set(addBlueNomalTexture.transform.position.x,addBlueNomalTexture.transform.position.y + offsetY3,addBlueNomalTexture.transform.position.z);
					addBlueNomalTexture.transform.position = num_add;
				}
				//速度＋文字队列
				if(isGreen && addGreenNomalTexture != null){
					green_color.a -= fadeSpeed;
					addGreenNomalTexture.color = green_color;
					
					addVector3.Set(addGreenNomalTexture.transform.position.x,addGreenNomalTexture.transform.position.y + offsetY2,addGreenNomalTexture.transform.position.z);
					addGreenNomalTexture.transform.position = addVector3;
				}
			}
			else{
				// Reached once the top clone's alpha is 0 or below, which ends this pass's
				// display.
				DestroyTextures();
			}
		}
	}

	/// <summary>
	/// Destroys the objects of the last pass's score textures, not only the textures.
	/// </summary>
	void DestroyTextures(){
		// Destroyed objects compare equal to null in Unity, so calling this each frame of a crash
		// or pause only skips them.
		foreach(GUITexture texture in new GUITexture[]{addTexture, levelTexture, zeroNomalTexture, threeNomalTexture, fiveNomalTexture, addBlueNomalTexture, addGreenNomalTexture}){
			if(texture != null){
				Destroy(texture.gameObject);
			}
		}
	}
}
