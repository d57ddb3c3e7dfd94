/*
 * Moves the camera in one of two modes: a smoothed chase view behind and above the target, or one
 * of the fixed viewpoints in cameraSwitchView. The C key cycles through the modes.
 */
using UnityEngine;

public class MotorCamera : MonoBehaviour
{
	public Transform target;
	public float smooth = 0.3f;
	public float distance = 5.0f;
	public float haight = 5.0f;
	public float Angle = 20.0f;
    
	public Transform[] cameraSwitchView;

	float yVelocity = 0.0F;
	float xVelocity = 0.0F;
	public LayerMask lineOfSightMask = 0;

	/// <summary>
	/// 0 is the chase view; a value k from 1 to the array length selects cameraSwitchView[k - 1].
	/// </summary>
	int Switch=0;
	int Switching = 0;

	float backAngle;

	void Start(){}
	
	
	void Update()
	{
        if (Input.GetKeyDown(KeyCode.C))
        {
            Switch ++;
            if (Switch > cameraSwitchView.Length)
            {
                Switch = 0;
            }
        }

        if (Switch == 0)
        {

            // Yaw and pitch ease toward the target's own angles over the smooth time, with pitch
            // tilted by Angle degrees.
            float yAngle = Mathf.SmoothDampAngle(transform.eulerAngles.y, target.eulerAngles.y + backAngle, ref yVelocity, smooth);
            float xAngle = Mathf.SmoothDampAngle(transform.eulerAngles.x, target.eulerAngles.x + Angle, ref xVelocity, smooth);

            Vector3 position = target.position;
            position += Quaternion.Euler(xAngle, yAngle, 0) * new Vector3(0, 0, -distance);

            transform.eulerAngles = new Vector3(xAngle, yAngle, 0);

            Vector3 dir = transform.rotation * -Vector3.forward;
            float d = AdjustLineOfSight(target.position + new Vector3(0, haight, 0), dir);

            // The camera sits behind a point haight above the target, pulled in to the first
            // obstacle on that line so geometry does not block the view.
            transform.position = target.position + new Vector3(0, haight, 0) + dir * d;

        }
        else
        {

            transform.position = cameraSwitchView[Switch - 1].position;
            // Position snaps to the fixed view while rotation eases toward it.
            transform.rotation = Quaternion.Lerp(transform.rotation, cameraSwitchView[Switch - 1].rotation, Time.deltaTime * 10);
        }

	}
    /// <summary>
    /// Returns the distance to the first hit within distance on lineOfSightMask, or the full
    /// distance when nothing is hit.
    /// </summary>
    float AdjustLineOfSight(Vector3 target, Vector3 direction)
    {
        RaycastHit hit;

        if (Physics.Raycast(target, direction, out hit, distance, lineOfSightMask.value))
        return hit.distance;
        else
        return distance;

    }
}
