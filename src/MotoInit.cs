/*
 * Spawns the player's bike when the scene starts: Start calls InitMoto, which instantiates the
 * prefab moto[Common.currentMoto] with that prefab's own rotation. The spawn point depends on
 * Common.gameRoad. Road 0 uses the prefab's stored position, roads 1 to 4 use x 0 and z -11.8 with
 * a height chosen per bike index, and any other road value spawns nothing. Common.currentMoto must
 * be a valid index into moto.
 */
using UnityEngine;

public class MotoInit : MonoBehaviour {

    /// <summary>
    /// 摩托车数组
    /// </summary>
    public GameObject[] moto;
	
	void Start () 
    {
        InitMoto();
	}
	
	void Update () 
    {	
	}

    /// <summary>
    /// 摩托车初始化
    /// </summary>
    private void InitMoto()
    {
        switch (Common.gameRoad)
        {
            #region 赛道选择
            // Road 0 keeps each prefab's authored position.
            case 0:
                Instantiate(moto[Common.currentMoto], moto[Common.currentMoto].transform.position, moto[Common.currentMoto].transform.rotation);
                break;
            case 1:
                #region walk path
                // On roads 1 to 4, bikes other than 0 spawn 0.5 high by default, bike 4 spawns
                // lower (0.02, or 0 on road 2), and on roads 3 and 4 bike 3 spawns at 0.4.
                if (Common.currentMoto != 0)
                {
                    if (Common.currentMoto == 4)
                    {
                        Instantiate(moto[Common.currentMoto], new Vector3(0f, 0.02f, -11.8f), moto[Common.currentMoto].transform.rotation);
                    }
                    else
                    {
                        Instantiate(moto[Common.currentMoto], new Vector3(0f, 0.5f, -11.8f), moto[Common.currentMoto].transform.rotation);
                    }
                }
                else
                {
                    // Bike 0's height differs by road: 0.1 here, and 0 on roads 2 and 4.
                    Instantiate(moto[0], new Vector3(0f, 0.1f, -11.8f), moto[0].transform.rotation);
                }
                #endregion
                break;
            case 2:
                #region 海滩
                if (Common.currentMoto != 0)
                {
                    if (Common.currentMoto == 4)
                    {
                        Instantiate(moto[Common.currentMoto], new Vector3(0f, 0f, -11.8f), moto[Common.currentMoto].transform.rotation);
                    }
                    else
                    {
                        Instantiate(moto[Common.currentMoto], new Vector3(0f, 0.5f, -11.8f), moto[Common.currentMoto].transform.rotation);
                    }
                }
                else
                {
                    Instantiate(moto[0], new Vector3(0f, 0f, -11.8f), moto[0].transform.rotation);
                }
                #endregion
                break;
            case 3:
                #region 丛林
                if (Common.currentMoto != 0)
                {
                    if (Common.currentMoto == 3)
                    {
                        Instantiate(moto[Common.currentMoto], new Vector3(0f, 0.4f, -11.8f), moto[Common.currentMoto].transform.rotation);
                    }
                    else if (Common.currentMoto == 4)
                    {
                        Instantiate(moto[Common.currentMoto], new Vector3(0f, 0.02f, -11.8f), moto[Common.currentMoto].transform.rotation);
                    }
                    else
                    {
                        Instantiate(moto[Common.currentMoto], new Vector3(0f, 0.5f, -11.8f), moto[Common.currentMoto].transform.rotation);
                    }
                }
                else
                {
                    // On road 3, bike 0 alone spawns at the origin, 11.8 further along z than the
                    // other bikes.
                    Instantiate(moto[0], new Vector3(0f, 0f, 0f), moto[0].transform.rotation);
                }
                #endregion
                break;
            case 4:
                #region 机场
                if (Common.currentMoto != 0)
                {
                    if (Common.currentMoto == 3)
                    {
                        Instantiate(moto[Common.currentMoto], new Vector3(0f, 0.4f, -11.8f), moto[Common.currentMoto].transform.rotation);
                    }
                    else if (Common.currentMoto == 4)
                    {
                        Instantiate(moto[Common.currentMoto], new Vector3(0f, 0.02f, -11.8f), moto[Common.currentMoto].transform.rotation);
                    }
                    else
                    {
                        Instantiate(moto[Common.currentMoto], new Vector3(0f, 0.5f, -11.8f), moto[Common.currentMoto].transform.rotation);
                    }
                }
                else
                {
                    Instantiate(moto[0], new Vector3(0f, 0f, -11.8f), moto[0].transform.rotation);
                }
                #endregion
                break;
            #endregion
        }
    }
}
