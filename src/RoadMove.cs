using UnityEngine;

/// <summary>
///  道路移动
/// </summary>
public class RoadMove : MonoBehaviour
{
    public int index;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider col)
    {
        // Reaching a segment asks the road manager, by tag "RoadManger", to move that segment to
        // the front.
        if (col.gameObject.tag == "Player")
        {
            //把道路移动到最后一条道路那里
            GameObject.FindGameObjectWithTag("RoadManger").SendMessage("MoveRoadForNewRoad", index);
        }
    }
}
