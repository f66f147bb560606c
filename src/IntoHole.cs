/*
 * When the player enters this trigger, it flags the speed-up banner for GameInfo and, in one view
 * mode, tells the camera about the hole. It then sends SpeedUp to the current motorbike and counts
 * the hole in the static gameLevel.
 */
using UnityEngine;

public class IntoHole : MonoBehaviour {
	public static int gameLevel;
	
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.collider.tag =="Player")
		{	
			GameInfo.isSpeedup = true;
			if(Common.gameVisualAngle)
			{
				// On road 1, holes tagged intohole4 skip the camera message, and on road 2, holes
				// tagged intohole3 do.
				if(Common.gameRoad == 1)	
				{
					if(gameObject.tag != "intohole4")
					ScenesInit.gameCamera.SendMessage("IntoHole");
				}
				else if(Common.gameRoad == 2)
				{
					if(gameObject.tag != "intohole3")
					ScenesInit.gameCamera.SendMessage("IntoHole");
				}
				else{
					ScenesInit.gameCamera.SendMessage("IntoHole");
				}
			}
			// Values of currentMotor outside 0 to 6 send no SpeedUp.
			if(Common.currentMotor == 0)
				GameObject.Find("moto2_1(Clone)").SendMessage("SpeedUp");
			else if(Common.currentMotor == 1)
				GameObject.Find("moto001_full(Clone)").SendMessage("SpeedUp");
			else if(Common.currentMotor == 2)
				GameObject.Find("moto002_full(Clone)").SendMessage("SpeedUp");
			else if(Common.currentMotor == 3)
				GameObject.Find("moto003_full(Clone)").SendMessage("SpeedUp");
			else if(Common.currentMotor == 4)
				GameObject.Find("moto004_full(Clone)").SendMessage("SpeedUp");
			else if(Common.currentMotor == 5)
				GameObject.Find("moto005_full(Clone)").SendMessage("SpeedUp");
			else if(Common.currentMotor == 6)
				GameObject.Find("moto006_full(Clone)").SendMessage("SpeedUp");
			
			// The count is static, so all holes share it, and it is not reset here.
			gameLevel++;
		}
	}
}
