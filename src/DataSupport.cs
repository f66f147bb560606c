/*
 * Gives the experience needed to level up from level lv.
 */
using UnityEngine;

public class DataSupport : MonoBehaviour {

	
	//升级所需经验
	public static int lvUpExp(int lv){
		if(lv<17){
			return (int)(lv*1.36f*520.0f);
		}
		else {
			return (int)((lv-1)*1.36f*520.0f*2.0f);
		}
	}
}
