using UnityEngine;

/// <summary>
/// A traffic car: drives its lane at speed, may change one lane as the rider comes close, and goes
/// back to its parking place once the rider has left it behind.
/// </summary>
public class CarAI : MonoBehaviour
{
    public float speed;
    public bool isTurn;
    public int color;
    public int size;
    /// <summary>Lane 1 to 3, at x -2, 0 and 2.</summary>
    public int roadway;
    public bool isEnable;
    public bool turnCompleted;
    public bool changeMaterialsFinished;
    /// <summary>The lane change starts once the rider is this close behind.</summary>
    public float startToTurnDistance;
    /// <summary>0 left (toward -x), 1 right (toward +x).</summary>
    public int turnDirection;
    public bool startToRestore;

    /// <summary>Sideways speed of a lane change.</summary>
    private const float turnSpeed = 3f;
    /// <summary>How far behind the rider the car leaves the road.</summary>
    private const float restoreDistance = 20f;

    private Vector3 parkingPosition;
    private Rigidbody body;

    void Awake()
    {
        // CarControl moves a new car before its Start runs, so the spawn spot is taken here.
        parkingPosition = transform.position;
        body = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        // After a crash the rigidbodies are removed and the cars stay where they are.
        if (!isEnable || Common.isCrash || body == null)
        {
            return;
        }
        Vector3 position = transform.position;
        float sideSpeed = 0f;
        if (isTurn && !turnCompleted && position.z - MotoControl.currentPostion.z <= startToTurnDistance)
        {
            int newRoadway = turnDirection == 0 ? roadway - 1 : roadway + 1;
            float targetX = (newRoadway - 2) * 2f;
            float step = turnSpeed * Time.fixedDeltaTime;
            if (Mathf.Abs(targetX - position.x) <= step)
            {
                transform.position = new Vector3(targetX, position.y, position.z);
                roadway = newRoadway;
                turnCompleted = true;
            }
            else
            {
                sideSpeed = targetX > position.x ? turnSpeed : -turnSpeed;
            }
        }
        body.velocity = new Vector3(sideSpeed, 0, speed);

        if (position.z < MotoControl.currentPostion.z - restoreDistance)
        {
            startToRestore = true;
            isEnable = false;
            body.velocity = Vector3.zero;
            transform.position = parkingPosition;
            GetComponent<Renderer>().enabled = false;
            foreach (BoxCollider bc in GetComponentsInChildren<BoxCollider>())
            {
                bc.enabled = false;
            }
        }
    }
}
