/*
 * Builds an endless road from a fixed set of segments. At start, Init instantiates one road prefab
 * chosen by Common.gameRoad and sets the skybox front texture. It then collects the prefab's
 * children named A, B, C and so on, lines them up along z every offset units, and records in
 * length the z of the last one. MoveRoadForNewRoad, reached by SendMessage from RoadMove when the
 * player enters a segment's trigger, moves the segment with that index to one offset past the
 * current end, so the segments leapfrog ahead of the bike.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 道路控制
/// </summary>
public class RoadHandler : MonoBehaviour
{
    /// <summary>
    /// 路1
    /// </summary>
    public GameObject road1;
    /// <summary>
    /// 路2
    /// </summary>
    public GameObject road2;
    /// <summary>
    /// 路3
    /// </summary>
    public GameObject road3;
    /// <summary>
    /// 路4
    /// </summary>
    public GameObject road4;
    /// <summary>
    /// 路5
    /// </summary>
    public GameObject road5;

    /// <summary>
    /// 每条道路偏移
    /// </summary>
    int offset;

    /// <summary>
    /// 长度
    /// </summary>
    int length;

    /// <summary>
    /// 道路对象
    /// </summary>
    GameObject roadObject;

    /// <summary>
    /// 道路集合
    /// </summary>
    List<Transform> currentRoad = new List<Transform>();

    public Texture[] skyBox;

    void Start()
    {
        Init();
    }

    void Update()
    {
    }
    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        if (null == roadObject)
        {
            // Each of roads 0 to 4 has its own prefab. Road 0 uses 576-unit segments and the rest
            // use 640, roads 3 and 4 use the second and third skybox textures, and any other
            // gameRoad value leaves roadObject null.
            switch (Common.gameRoad)
            {
                case 0:
                    offset = 576;
                    roadObject = Instantiate<GameObject>(road1);
                    RenderSettings.skybox.SetTexture("_FrontTex", skyBox[0]);
                    break;
                case 1:
                    offset = 640;
                    roadObject = Instantiate<GameObject>(road2);
                    RenderSettings.skybox.SetTexture("_FrontTex", skyBox[0]);
                    break;
                case 2:
                    offset = 640;
                    roadObject = Instantiate<GameObject>(road3);
                    RenderSettings.skybox.SetTexture("_FrontTex", skyBox[0]);
                    break;
                case 3:
                    offset = 640;
                    roadObject = Instantiate<GameObject>(road4);
                    RenderSettings.skybox.SetTexture("_FrontTex", skyBox[1]);
                    break;
                case 4:
                    offset = 640;
                    roadObject = Instantiate<GameObject>(road5);
                    RenderSettings.skybox.SetTexture("_FrontTex", skyBox[2]);
                    break;
            }
        }

        // Road 0 has 3 segments, road 1 has 6 and the others have 5; each named child must exist
        // in the prefab.
        switch (Common.gameRoad)
        {
            case 0:
                #region 找到初始充值对象集合
                currentRoad.Add(roadObject.transform.FindChild("A"));
                currentRoad.Add(roadObject.transform.FindChild("B"));
                currentRoad.Add(roadObject.transform.FindChild("C"));

                //按排列顺序存储各道路初始位置
                currentRoad[0].position = new Vector3(0, 0, 0);
                currentRoad[1].position = new Vector3(0, 0, 0 + offset);
                currentRoad[2].position = new Vector3(0, 0, 0 + offset * 2);

                // length is the z of the last segment, e.g. 576 × 2 = 1152 for road 0.
                length = offset * 2;
                #endregion
                break;
            case 1:
                #region 找到初始充值对象集合
                currentRoad.Add(roadObject.transform.FindChild("A"));
                currentRoad.Add(roadObject.transform.FindChild("B"));
                currentRoad.Add(roadObject.transform.FindChild("C"));
                currentRoad.Add(roadObject.transform.FindChild("D"));
                currentRoad.Add(roadObject.transform.FindChild("E"));
                currentRoad.Add(roadObject.transform.FindChild("F"));

                //按排列顺序存储各道路初始位置
                currentRoad[0].position = new Vector3(0, 0, 0);
                currentRoad[1].position = new Vector3(0, 0, 0 + offset);
                currentRoad[2].position = new Vector3(0, 0, 0 + offset * 2);
                currentRoad[3].position = new Vector3(0, 0, 0 + offset * 3);
                currentRoad[4].position = new Vector3(0, 0, 0 + offset * 4);
                currentRoad[5].position = new Vector3(0, 0, 0 + offset * 5);

                // Six 640-unit segments put the last one at 640 × 5 = 3200.
                length = offset * 5;

                #endregion
                break;
            case 2:
                #region 找到初始充值对象集合
                currentRoad.Add(roadObject.transform.FindChild("A"));
                currentRoad.Add(roadObject.transform.FindChild("B"));
                currentRoad.Add(roadObject.transform.FindChild("C"));
                currentRoad.Add(roadObject.transform.FindChild("D"));
                currentRoad.Add(roadObject.transform.FindChild("E"));

                //按排列顺序存储各道路初始位置
                currentRoad[0].position = new Vector3(0, 0, 0);
                currentRoad[1].position = new Vector3(0, 0, 0 + offset);
                currentRoad[2].position = new Vector3(0, 0, 0 + offset * 2);
                currentRoad[3].position = new Vector3(0, 0, 0 + offset * 3);
                currentRoad[4].position = new Vector3(0, 0, 0 + offset * 4);

                length = offset * 4;
                #endregion
                break;
            case 3:
                #region 找到初始充值对象集合
                currentRoad.Add(roadObject.transform.FindChild("A"));
                currentRoad.Add(roadObject.transform.FindChild("B"));
                currentRoad.Add(roadObject.transform.FindChild("C"));
                currentRoad.Add(roadObject.transform.FindChild("D"));
                currentRoad.Add(roadObject.transform.FindChild("E"));

                //按排列顺序存储各道路初始位置
                currentRoad[0].position = new Vector3(0, 0, 0);
                currentRoad[1].position = new Vector3(0, 0, 0 + offset);
                currentRoad[2].position = new Vector3(0, 0, 0 + offset * 2);
                currentRoad[3].position = new Vector3(0, 0, 0 + offset * 3);
                currentRoad[4].position = new Vector3(0, 0, 0 + offset * 4);

                length = offset * 4;
                #endregion
                break;
            case 4:
                #region 找到初始充值对象集合
                currentRoad.Add(roadObject.transform.FindChild("A"));
                currentRoad.Add(roadObject.transform.FindChild("B"));
                currentRoad.Add(roadObject.transform.FindChild("C"));
                currentRoad.Add(roadObject.transform.FindChild("D"));
                currentRoad.Add(roadObject.transform.FindChild("E"));

                //按排列顺序存储各道路初始位置
                currentRoad[0].position = new Vector3(0, 0, 0);
                currentRoad[1].position = new Vector3(0, 0, 0 + offset);
                currentRoad[2].position = new Vector3(0, 0, 0 + offset * 2);
                currentRoad[3].position = new Vector3(0, 0, 0 + offset * 3);
                currentRoad[4].position = new Vector3(0, 0, 0 + offset * 4);

                length = offset * 4;
                #endregion
                break;
        }
    }

    /// <summary>
    /// 当道路触发时创建
    /// </summary>
    /// <param name="index"></param>
    void MoveRoadForNewRoad(int index)
    {
        // Each call extends the end by offset before placing, e.g. on road 0 the first call puts
        // the segment at 1152 + 576 = 1728. The index is the one sent by RoadMove, and a value
        // past the last segment wraps to 0.
        length += offset;
        if (index >= currentRoad.Count)
        {
            index = 0;
        }

        currentRoad[index].position = new Vector3(0, 0, length);
    }
}
