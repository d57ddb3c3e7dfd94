/*
 * Turns keyboard, device tilt, on-screen wheel and on-screen button input into the
 * VehicleController's throttle, brake, steering and handbrake every frame while startRace is true.
 * The public methods at the end are button handlers that latch mobile state, which is read on
 * later frames.
 */
using UnityEngine;

public class PlayerInputController : MonoBehaviour {



    public VehicleController CarControl;
    public GameObject Steerwheel;
    public SteeringWheel steerwheel;
    public AIinputController AIinput;
    public float accelPC;
    public float steerPC;
    public bool brakePC;
    public bool brakeMobile;

    public float accelMobile;
    public float steerMobile;
    public float steerResult;
    public bool startRace;

    void Start()
    {
        // Control preference 0 hides the on-screen wheel, which switches steering to the
        // accelerometer below.
        if (PlayerPrefs.GetInt("control") == 0)
        {
            Steerwheel.SetActive(false);
        }
    }

    void Update()
    {
        if (startRace)
        {
            accelPC = Input.GetAxis("Vertical");
            // Keyboard steering moves toward the axis value at 2.5 per second, so going from
            // centre to full lock takes 0.4 s.
            steerPC = Mathf.MoveTowards(steerPC, Input.GetAxis("Horizontal"), Time.deltaTime * 2.5f);
            brakePC = Input.GetButton("Jump");

            // Keyboard throttle wins whenever it is non-zero; otherwise the mobile buttons' value
            // of -1, 0 or 1 is used.
            if (accelPC!=0) 
            {
                CarControl.throttleInput = accelPC;
            
            } else 
            {
                CarControl.throttleInput = accelMobile;
            }

            // Pressing back while speed is above 0.2 brakes fully instead of reversing.
            if (CarControl.throttleInput < 0f && CarControl.speed > 0.2f)
            {
                CarControl.throttleInput = 0;
                CarControl.brakeInput = 1;
            }
            else
            {
                CarControl.brakeInput = 0f;
            }
            
          
            // Steering priority is keyboard first, then device tilt when the wheel is hidden, then
            // the on-screen wheel.
            if (steerPC != 0)
            {
                CarControl.steerInput = steerPC;
            } else
            if (!Steerwheel.activeSelf)
            {
                CarControl.steerInput = Input.acceleration.x;
          
            } else
            {
                CarControl.steerInput = steerwheel.GetClampedValue();
            }

            if (brakePC)
            {
                CarControl.handbrakeInput = 1;
            } else
            if (brakeMobile)
            {
                CarControl.handbrakeInput = 1;
            } else
            CarControl.handbrakeInput = 0;

        }
    }

    /// <summary>
    /// Stops reading input and slows the car with light braking and no throttle or steering.
    /// </summary>
    public void finish()
    {
        startRace = false;
        CarControl.steerInput = 0;
        CarControl.brakeInput = 0.3f;
        CarControl.throttleInput = 0;
    }

    public void accelForward()
	{
		accelMobile = 1;




	}

	public void accelBack()
	{
		accelMobile = -1;




	}

	public void accelOff()
	{
		accelMobile = 0;





	}

	public void BrakeOn()
	{
		brakeMobile = true;

	}

	public void BrakeOff()
	{
		brakeMobile = false;
	

	}

}
