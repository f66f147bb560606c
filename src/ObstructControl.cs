/*
 * Places speed strips. Once propsCreatedInterval (60) seconds have passed since the last strip and
 * the main camera has moved past its z, Update puts a strip 100 units ahead of the camera in one
 * of three lanes. A single instance is created once and then moved, and nothing is placed after a
 * crash. The static fields hold the strip timing that MotoControl reads.
 */
using UnityEngine;

/// <summary>
/// 道具控制
/// </summary>
public class ObstructControl : MonoBehaviour
{
    /// <summary>
    /// 加速带效果维持时间
    /// </summary>
    public static float speedLineLastSeconds = 10f;

    /// <summary>
    /// 加速带快要消失时提供提示的时间
    /// </summary>
    public static float speedLineOverEffectLastSeconds = 3f;

    /// <summary>
    /// 加速带间隔为1分钟
    /// </summary>
    int propsCreatedInterval = 60;

    /// <summary>
    /// 加速带预制体
    /// </summary>
    public GameObject speedLine;

    private GameObject[] propsInstance = new GameObject[1];
    private float propsTime;
    private float propsDistance;

    /// <summary>
    /// 加速带进入时间
    /// </summary>
    public static float speedLineStartTime;

    void Start()
    {
    }

    void Update()
    {
        if (!Common.isCrash)
        {
            CreateSpeedLine();
        }
    }

    void CreateSpeedLine()
    {
        // propsTime and propsDistance start at 0, so the first strip comes once Time.time exceeds
        // 60 and the camera's z is positive.
        if ((Time.time - propsTime) > propsCreatedInterval)
        {
            if (propsDistance < Camera.main.transform.position.z)
            {
                //位置增量
                float count = 100;
                float x = 0;

                int offset = 0;

                propsTime = Time.time;

                // Integer Random.Range excludes its upper bound, so the lanes at -2.1, 0 and 2.1
                // are equally likely.
                int deltaX = Random.Range(0, 3);
                switch (deltaX)
                {
                    case 0:
                        x = -2.1f;
                        break;
                    case 1:
                        x = 0;
                        break;
                    case 2:
                        x = 2.1f;
                        break;

                    default:
                        x = 0;
                        break;
                }

                switch (offset)
                {
                    case 0:
                        if (propsInstance[offset] == null)
                        {
                            propsInstance[offset] = Instantiate(speedLine, new Vector3(x, 0.06f, Camera.main.transform.position.z + count), speedLine.transform.rotation) as GameObject;
                        }
                        else
                        {
                            propsInstance[offset].transform.position = new Vector3(x, 0.06f, Camera.main.transform.position.z + count);
                        }
                        //更新位置
                        propsDistance = propsInstance[offset].transform.position.z;
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
