using UnityEngine;

/// <summary>
/// The car. PlayerInputController or AIinputController write the inputs; each physics step turns
/// them into a signed forward speed in m/s, a heading and an engine RPM, on the grip and drag of
/// the ground under the car.
/// </summary>
public class VehicleController : MonoBehaviour
{
    public float steerInput;
    public float throttleInput;
    public float brakeInput;
    public float handbrakeInput;

    public float maxSpeedForward = 20f;
    public float maxSpeedReverse = 6f;
    public float acceleration = 8f;
    public float brakeDeceleration = 20f;
    public float handbrakeDeceleration = 12f;
    public float maxSteerAngle = 20f;
    public float wheelBase = 2.6f;

    // The top speed of each gear in m/s, lowest first.
    public float[] gearTopSpeeds = { 6f, 11f, 16f, 21f };
    public float idleRPM = 800f;
    public float maxRPM = 6000f;

    public GroundMaterialManager groundMaterialManager;
    public LayerMask groundLayers = -1;

    [HideInInspector]
    public float speed;
    [HideInInspector]
    public float RPM;
    // Raised at a fuel station; Speedometr takes the request and clears it.
    [HideInInspector]
    public bool fullFuel;

    private Rigidbody rigid;
    private float grip = 1f;
    private float drag;

    void Start()
    {
        rigid = GetComponent<Rigidbody>();
        RPM = idleRPM;
    }

    void FixedUpdate()
    {
        GroundUpdate();

        speed += throttleInput * acceleration * grip * Time.deltaTime;

        // Brakes, handbrake and ground drag slow the car toward a stop, never past it.
        float slowing = brakeInput * brakeDeceleration + handbrakeInput * handbrakeDeceleration + Mathf.Abs(speed) * drag;
        speed = Mathf.MoveTowards(speed, 0, slowing * Time.deltaTime);

        // Above a limit the car brakes down to it, so when Speedometr sets both limits to 0 on an
        // empty tank the car slows to a stop.
        if (speed > maxSpeedForward)
        {
            speed = Mathf.MoveTowards(speed, maxSpeedForward, brakeDeceleration * Time.deltaTime);
        }
        if (speed < -maxSpeedReverse)
        {
            speed = Mathf.MoveTowards(speed, -maxSpeedReverse, brakeDeceleration * Time.deltaTime);
        }

        // The turn rate in degrees per second grows with speed and changes side when reversing:
        // full lock at 20 m/s turns about 150 degrees a second on grip 1.
        float turn = speed * steerInput * maxSteerAngle / wheelBase * grip;
        transform.rotation = transform.rotation * Quaternion.Euler(0, turn * Time.deltaTime, 0);

        rigid.velocity = transform.forward * speed;

        RPMUpdate();
    }

    /// <summary>
    /// In each gear the RPM climbs from idle at a standstill to maxRPM at the gear's top speed; the
    /// next gear takes over above it.
    /// </summary>
    void RPMUpdate()
    {
        float absSpeed = Mathf.Abs(speed);
        int gear = 0;
        while (gear < gearTopSpeeds.Length - 1 && absSpeed > gearTopSpeeds[gear])
        {
            gear++;
        }
        RPM = Mathf.Lerp(idleRPM, maxRPM, absSpeed / gearTopSpeeds[gear]);
    }

    /// <summary>
    /// Looks up the ground under the car by its collider's PhysicMaterial; with no entry the car
    /// has full grip and no drag.
    /// </summary>
    void GroundUpdate()
    {
        RaycastHit hit;
        GroundMaterial ground = null;
        if (groundMaterialManager != null && Physics.Raycast(transform.position, -transform.up, out hit, 2f, groundLayers))
        {
            ground = groundMaterialManager.GetGroundMaterial(hit.collider.sharedMaterial);
        }
        grip = ground != null ? ground.grip : 1f;
        drag = ground != null ? ground.drag : 0f;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Fuel"))
        {
            fullFuel = true;
        }
    }
}
