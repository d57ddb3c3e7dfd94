/*
 * Drives a computer-controlled car around a looped list of waypoints and then to a finish point.
 * On each physics step, Navigation points a NavMeshAgent at the current target and turns its
 * desired velocity into steering, throttle and brake. FixedRaycasts then casts seven feeler rays
 * whose results adjust steering and add braking on the following step. Update copies these values
 * into the VehicleController every frame. A timer calls Resetting every two seconds to toggle
 * reversing when the car stalls and to right it when it has rolled over. Nothing is driven until
 * startRace is true.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIinputController : MonoBehaviour {
    public VehicleController CarControl;
    /// <summary>
    /// Steering offset summed from the feeler rays in FixedRaycasts and added to the path steering
    /// in Navigation; it is one step old because the rays run after navigation.
    /// </summary>
    float newInputSteer;
    public int wideRayDistance = 20;
    public int tightRayDistance = 20;
    public int longRayDistance = 20;
    public int sideRayDistance = 4;
    public float brakeZone = 1000f;
    public float brakeRaycast = 1f;
    private bool raycasting;
    public LayerMask raycastLayers;
    private float BrakePower;
    public bool reversing;
    /// <summary>
    /// Extra brake from the straight-ahead ray, reaching brakeRaycast when an obstacle is at zero
    /// distance.
    /// </summary>
    private float longRayBraking;
    public Transform waypointsFinish;
    /// <summary>
    /// Index into waypoints of the current target; it wraps to 0 after the last one.
    /// </summary>
    int currentWaypoint;
    public List<Transform> waypoints = new List<Transform>();
    public int nextWaypointPassRadius = 20;
    public float inputSteer = 0f;
    public float inputTorque = 0f;
    public int lap = 0;
    public int totalWaypointPassed = 0;
    public UnityEngine.NavMeshAgent navigator;
    public float Speed;
    private float BackTorque; 
    public bool startRace;
    public int lapCount;
    public bool finish;
    private bool setDefaultStiffness = true;

    private Transform mtransform;
    private Vector3 nextWaypointPosition;


	// Use this for initialization
	void Start () {
        // Checks for a stuck or flipped car every two seconds, starting two seconds in.
        InvokeRepeating("Resetting", 2, 2);
        mtransform = transform;
	}
	
	// Update is called once per frame
	void Update () 
    {

        // Latches finish once lapCount passes ScoreManeger.lapMax, so the shared finished-car
        // count rises only once per car; from then on Navigation heads for waypointsFinish instead
        // of the waypoint list.
        if (lapCount>ScoreManeger.lapMax && !finish)
        {
            finish = true;
            ScoreManeger.lapEndCar++;
        }

        if (startRace)
        {
            // Rigidbody speed in m/s converted to km/h, the unit of the 25, 2 and 5 thresholds in
            // Navigation and Resetting.
            Speed = GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
            CarControl.steerInput = inputSteer;
            CarControl.throttleInput = inputTorque;
            CarControl.brakeInput = BrakePower;
           
        }
       
	}
    void FixedUpdate () 

    {
        if (startRace)
        {
            // Navigation runs first, so it uses the ray offsets and long-ray brake left by the
            // previous step.
            Navigation();
            FixedRaycasts();
        }
     
    }
   
    void Navigation()
    {

        if (!finish)
        {
            // The target is moved to the car's own height before conversion to local space, so the
            // pass-radius test below measures horizontal distance only.
            nextWaypointPosition = mtransform.InverseTransformPoint(new Vector3(waypoints[currentWaypoint].position.x, mtransform.position.y, waypoints[currentWaypoint].position.z));
          
        }
        else
        {
            nextWaypointPosition = mtransform.InverseTransformPoint(new Vector3(waypointsFinish.position.x, mtransform.position.y, waypointsFinish.position.z));
           
        }
        if (!finish)
        {
            navigator.SetDestination(waypoints[currentWaypoint].position);
        }
        else
        {
            navigator.SetDestination(waypointsFinish.position);
        }

        // Pins the agent at its parent's local origin every step; only its desiredVelocity is used
        // to steer.
        navigator.transform.localPosition = Vector3.zero;
        if (!reversing)
        {
            // Sideways part of the agent's desired velocity in car space, plus the ray offset,
            // clamped to [-1, 1]. For example, 0.6 plus a ray offset of -0.75 gives -0.15.
            inputSteer = Mathf.Clamp(mtransform.InverseTransformDirection(navigator.desiredVelocity).x + newInputSteer, -1, 1);
        }
        else
        {
            // Sign flipped while backing up, because reversing with the same wheel angle turns the
            // car the other way.
            inputSteer = Mathf.Clamp(-mtransform.InverseTransformDirection(navigator.desiredVelocity).x + newInputSteer, -1, 1);
        }
        
        // Above 25 km/h, braking grows with steering and the long ray: steer 0.5, brakeRaycast 1
        // and longRayBraking 0.3 give 0.8. Below that speed it fades out; with a 0.02 s step it
        // loses 20% of its value per step.
        if (Speed >= 25)
        {
            BrakePower = Mathf.Abs(inputSteer * brakeRaycast) + longRayBraking;
        }
        else
        {
            BrakePower = Mathf.Lerp(BrakePower, 0, Time.deltaTime * 10);
        }

        if (!reversing)
        {
            // Forward part of the desired velocity, clamped so throttle never drops below half
            // while driving forward.
            inputTorque = Mathf.Clamp(mtransform.InverseTransformDirection(navigator.desiredVelocity).z, .5f, 1);
        }
        else
        {
            inputTorque = -1;
        }

        // The finish point must be approached twice as closely as a waypoint; integer division
        // turns a radius of 21 into 10.
        if ((!finish) ? nextWaypointPosition.magnitude < nextWaypointPassRadius : nextWaypointPosition.magnitude < nextWaypointPassRadius/2)
        {
            if (!finish)
            {
                currentWaypoint++;
                totalWaypointPassed++;

            }
            else
            {
                // Reaching the finish point ends the race for this car and holds it with full
                // brake; Update stops overwriting these inputs once startRace is false.
                startRace = false;
                CarControl.steerInput = 0;
                CarControl.throttleInput = 0;
                CarControl.brakeInput = 1;
            }

            // After the last waypoint the index wraps back to the first and lap counts up.
            if (currentWaypoint >= waypoints.Count && !finish)
            {
                currentWaypoint = 0;
                lap++;

            }
        }

    }

    /// <summary>
    /// Casts seven rays from the car's origin against raycastLayers: wide at ±25°, tight at ±7°,
    /// side at ±90° and a long one straight ahead. A hit on a right-hand ray gives a negative
    /// (steer-left) offset and a left-hand hit a positive one. Each offset is strongest when the
    /// obstacle is closest and zero at the ray's full length.
    /// </summary>
    void FixedRaycasts()
    {
        bool hitRightTight = false;
        bool hitRightWide = false;
        bool hitLeftTight = false;
        bool hitRightSide = false;
        bool hitLeftWide = false;
        bool hitLeftSide = false;
        bool hitDecelerate = false;
        Vector3 fwd = mtransform.TransformDirection (Vector3.forward);
        RaycastHit info;
        float rightWide = 0;
    
        float leftWide = 0;
        float leftSide = 0;
        float rightTight = 0;
        float rightSide = 0;
        float leftTight = 0;


        // White lines show every feeler's reach in the Scene view; any ray that hits is redrawn in
        // red.
        Debug.DrawRay(mtransform.position, Quaternion.AngleAxis(25, mtransform.up) * fwd * wideRayDistance, Color.white); //Right
        Debug.DrawRay(mtransform.position, Quaternion.AngleAxis(-25, mtransform.up) * fwd * wideRayDistance, Color.white);
        Debug.DrawRay(mtransform.position, Quaternion.AngleAxis(7, mtransform.up) * fwd * tightRayDistance, Color.white);
        Debug.DrawRay(mtransform.position, Quaternion.AngleAxis(-7, mtransform.up) * fwd * tightRayDistance, Color.white);
        Debug.DrawRay(mtransform.position, Quaternion.AngleAxis(0, mtransform.up) * fwd * longRayDistance, Color.white);
        Debug.DrawRay(mtransform.position, Quaternion.AngleAxis(90, mtransform.up) * fwd * sideRayDistance, Color.white); //Right
        Debug.DrawRay(mtransform.position, Quaternion.AngleAxis(-90, mtransform.up) * fwd * sideRayDistance, Color.white);
        //Right
        if (Physics.Raycast(mtransform.position, Quaternion.AngleAxis(25, mtransform.up) * fwd, out info, wideRayDistance, raycastLayers))
        {
            Debug.DrawRay(mtransform.position, Quaternion.AngleAxis(25, mtransform.up) * fwd * wideRayDistance, Color.red);
            // The distance fraction maps to -1 at contact and 0 at full range; a hit 5 units along
            // a 20-unit ray gives -0.75.
            rightWide = Mathf.Lerp(-1.0f, 0.0f, info.distance / wideRayDistance);
            hitRightWide = true;
        }
        else
        {
            rightWide = 0;
            hitRightWide = false;
        }
   
        if (Physics.Raycast(mtransform.position, Quaternion.AngleAxis(-25, mtransform.up) * fwd, out info, wideRayDistance, raycastLayers))
        {
            Debug.DrawRay(mtransform.position, Quaternion.AngleAxis(-25, mtransform.up) * fwd * wideRayDistance, Color.red);
            leftWide = Mathf.Lerp(1.0f, 0.0f, info.distance / wideRayDistance);
            hitLeftWide = true;
        }
        else
        {
            leftWide = 0;
            hitLeftWide = false;
        }

        if (Physics.Raycast(mtransform.position, Quaternion.AngleAxis(7, mtransform.up) * fwd, out info, tightRayDistance, raycastLayers))
        {
            Debug.DrawRay(mtransform.position, Quaternion.AngleAxis(7, mtransform.up) * fwd * tightRayDistance, Color.red);
            rightTight = Mathf.Lerp(-1.0f, 0.0f, info.distance / tightRayDistance);
            hitRightTight = true;
        }
        else
        {
            rightTight = 0;
            hitRightTight = false;
        }
   
        if (Physics.Raycast(mtransform.position, Quaternion.AngleAxis(-7, mtransform.up) * fwd, out info, tightRayDistance, raycastLayers))
        {
            Debug.DrawRay(mtransform.position, Quaternion.AngleAxis(-7, mtransform.up) * fwd * tightRayDistance, Color.red);
            leftTight = Mathf.Lerp(1.0f, 0.0f, info.distance / tightRayDistance);
            hitLeftTight = true;
        }
        else
        {
            leftTight = 0;
            hitLeftTight = false;
        }


        //Right
        if (Physics.Raycast (mtransform.position, Quaternion.AngleAxis (90, mtransform.up) * fwd, out info, sideRayDistance, raycastLayers)) {
			Debug.DrawRay (mtransform.position, Quaternion.AngleAxis (90, mtransform.up) * fwd * sideRayDistance, Color.red);
			// Side rays weigh half as much as the forward ones, peaking at ±0.5.
			rightSide = Mathf.Lerp (-0.5f, 0.0f, info.distance / sideRayDistance);
            hitRightSide = true;
        }
        else
        {
            rightSide = 0;
            hitRightSide = false;
        }

        if (Physics.Raycast(mtransform.position, Quaternion.AngleAxis(-90, mtransform.up) * fwd, out info, sideRayDistance, raycastLayers))
        {
            Debug.DrawRay(mtransform.position, Quaternion.AngleAxis(-90, mtransform.up) * fwd * sideRayDistance, Color.red);
            leftSide = Mathf.Lerp(0.5f, 0.0f, info.distance / sideRayDistance);
            hitLeftSide = true;
        }
        else
        {
            leftSide = 0;
            hitLeftSide = false;
        }



        if (Physics.Raycast(mtransform.position, Quaternion.AngleAxis(0, mtransform.up) * fwd, out info, longRayDistance, raycastLayers))
        {
            Debug.DrawRay(mtransform.position, Quaternion.AngleAxis(0, mtransform.up) * fwd * longRayDistance, Color.red);
            // Brake runs from brakeRaycast at contact down to 0 at full range; with brakeRaycast
            // 1, a hit 10 units along a 20-unit ray adds 0.5.
            longRayBraking = Mathf.Lerp(brakeRaycast, 0.0f, info.distance / longRayDistance);
         
        }
        else
        {
            longRayBraking = 0;
            // Reversing is cleared early only when the long ray and all four angled forward rays
            // see nothing.
            if (!hitRightWide && !hitLeftWide && !hitRightTight && !hitLeftTight)
            {
                reversing = false;
            }
        }
        if (hitRightWide || hitLeftWide || hitRightTight || hitLeftTight || hitRightSide || hitLeftSide || hitDecelerate)
        {
            raycasting = true;
        } else
        {
            raycasting = false;
        }
            // Each side can add up to 2.5 in its own direction; Navigation clamps the final
            // steering to [-1, 1].
            newInputSteer = raycasting ? rightWide + leftWide + leftTight + rightTight + leftSide + rightSide : 0;
       
	}
    /// <summary>
    /// A car that is not already reversing and is below 2 km/h starts reversing; any other call
    /// ends reversing, so a reverse lasts until the next call at most. A roll between 60° and 300°
    /// at 5 km/h or less is reset to upright, keeping pitch and yaw.
    /// </summary>
    void Resetting()
    {
        Vector3 rot = mtransform.localEulerAngles;

        if (!reversing && Speed < 2)
        {
            reversing = true;
        } else
        {
            reversing = false;
        }

        if (rot.z < 300 && rot.z > 60 && Speed <= 5)
        {
            mtransform.localEulerAngles = new Vector3(mtransform.localEulerAngles.x, mtransform.localEulerAngles.y, 0);
        }
    }
}
