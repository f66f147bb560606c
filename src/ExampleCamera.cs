using UnityEngine;

/**
 * Example camera, extremely useful for testing.
 * 
 * Supports zooming in/out (scroll wheel)
 * Can pan (middle mouse button)
 * can rotate (left mouse button)
 */
public class ExampleCamera : MonoBehaviour {

    public Transform target;                // the object to follow
    public Vector3 targetOffset;
    
    public float distance = 5.0f;
    public float maxDistance = 20;
    public float minDistance = 0.6f;
    public float xSpeed = 200.0f;
    public float ySpeed = 200.0f;
    public int yMinLimit = -80;
    public int yMaxLimit = 80;
    public int zoomRate = 40;
    public float panSpeed = 0.3f;
    public float zoomDampening = 5.0f;

    private float xDeg = 0.0f;
    private float yDeg = 0.0f;
    private float currentDistance;
    private float desiredDistance;
    private Quaternion currentRotation;
    private Quaternion desiredRotation;
    Quaternion rotation;
    Vector3 position;

    void Start() { Init(); }
    /// <summary>
    /// OnEnable runs before Start, so Init runs twice at startup. The second run reuses the target
    /// made by the first.
    /// </summary>
    void OnEnable() {
        Init();
     }
	
	/** Use this for initialization */
	public void Init ()
    {
        //If there is no target, create a temporary target at 'distance' from the cameras current viewpoint
        if(!target)
        {
            GameObject go = new GameObject("Cam Target");
            go.transform.position = transform.position + (transform.forward * distance);
            target = go.transform;
        }

        // Recomputed from the target, so a preset distance only matters when a target has to be
        // created.
        distance = Vector3.Distance(transform.position, target.position);
        currentDistance = distance;
        desiredDistance = distance;

        //be sure to grab the current rotations as starting points.
        position = transform.position;
        rotation = transform.rotation;
        currentRotation = transform.rotation;
        desiredRotation = transform.rotation;

        // Vector3.Angle is unsigned (0..180), so these seed the orbit angles without direction.
        xDeg = Vector3.Angle(Vector3.right, transform.right );
        yDeg = Vector3.Angle(Vector3.up, transform.up );
    }

    /**
     * Camera logic on LateUpdate to only update after all character movement logic has been handled. 
     */
    void LateUpdate()
    {
        // With the cursor in the leftmost 120 pixels, the whole update is skipped, including zoom
        // smoothing and target following.
        if (Input.mousePosition.x < 120) return;
        // If Control and Alt and Middle button? ZOOM!
        if(Input.GetMouseButton(2) && Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.LeftControl) ) 
        {
            // Scaled by the current distance, so zooming is proportional: the same drag moves
            // twice as far at distance 10 as at distance 5.
            desiredDistance -= Input.GetAxis("Mouse Y") * Time.deltaTime * zoomRate*0.125f * Mathf.Abs(desiredDistance);
        }
        // If left mouse button is held? ORBIT
        else if(Input.GetMouseButton(0))
        {
            xDeg += Input.GetAxis("Mouse X") * xSpeed * Time.deltaTime;
            yDeg -= Input.GetAxis("Mouse Y") * ySpeed * Time.deltaTime;
            
            //////////OrbitAngle
            //Clamp the vertical axis for the orbit
            yDeg = ClampAngle(yDeg, yMinLimit, yMaxLimit);
            // set camera rotation 
            desiredRotation = Quaternion.Euler(yDeg, xDeg, 0);
            currentRotation = transform.rotation;
            
            // Eases toward the desired rotation by a share of deltaTime * zoomDampening, e.g. 0.02
            // * 5 = 0.1 per frame. This happens only while the button is held.
            rotation = Quaternion.Lerp(currentRotation, desiredRotation, Time.deltaTime * zoomDampening);
            transform.rotation = rotation;
        }
        // otherwise if middle mouse is selected, we pan by way of transforming the target in screenspace
        else if(Input.GetMouseButton(2))
        {
            //grab the rotation of the camera so we can move in a psuedo local XY space
            target.rotation = transform.rotation;
            // This move follows the target's own right axis, which was just matched to the camera.
            // The next move uses the camera's up axis in world space.
            target.Translate(Vector3.right * -Input.GetAxis("Mouse X") * panSpeed);
            target.Translate(transform.up * -Input.GetAxis("Mouse Y") * panSpeed, Space.World);
        }

        ////////Orbit Position
        
        // affect the desired Zoom distance if we roll the scrollwheel
        desiredDistance -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * zoomRate * Mathf.Abs(desiredDistance);
        //clamp the zoom min/max
        desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);
        // For smoothing of the zoom, lerp distance
        currentDistance = Mathf.Lerp(currentDistance, desiredDistance, Time.deltaTime * zoomDampening);
        
        // calculate position based on the new currentDistance 
        position = target.position - (rotation * Vector3.forward * currentDistance + targetOffset);
        // Uses the stored rotation, which after Init only orbiting changes, so panning and zooming
        // keep the last orbit angle.
        transform.position = position;
    }

    /// <summary>
    /// Wraps by at most one turn, then clamps. With the default limits, 370 becomes 10 and -100
    /// becomes -80.
    /// </summary>
    private static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }

}
