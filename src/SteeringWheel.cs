using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The on-screen wheel. Held and dragged, it turns by the angle the pointer sweeps around its
/// centre, up to maximumSteeringAngle either way; let go, it turns back to the centre at
/// releaseSpeed degrees a second. The image turns with it.
/// </summary>
public class SteeringWheel : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float maximumSteeringAngle = 200f;
    public float releaseSpeed = 300f;

    private RectTransform wheel;
    private float wheelAngle;
    private float pointerAngle;
    private bool held;

    void Start()
    {
        wheel = GetComponent<RectTransform>();
    }

    void Update()
    {
        if (!held)
        {
            wheelAngle = Mathf.MoveTowards(wheelAngle, 0, releaseSpeed * Time.deltaTime);
        }
        wheel.localEulerAngles = Vector3.back * wheelAngle;
    }

    /// <summary>
    /// The wheel's angle over its maximum, from -1 to 1, right positive.
    /// </summary>
    public float GetClampedValue()
    {
        return wheelAngle / maximumSteeringAngle;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        held = true;
        pointerAngle = PointerAngle(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        float angle = PointerAngle(eventData);
        // The sweep since the last event, taken the short way round.
        float sweep = angle - pointerAngle;
        if (sweep > 180f)
        {
            sweep -= 360f;
        }
        else if (sweep < -180f)
        {
            sweep += 360f;
        }
        pointerAngle = angle;
        wheelAngle = Mathf.Clamp(wheelAngle + sweep, -maximumSteeringAngle, maximumSteeringAngle);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        held = false;
    }

    /// <summary>
    /// The pointer's angle around the wheel's centre in degrees, clockwise from straight up.
    /// </summary>
    float PointerAngle(PointerEventData eventData)
    {
        Vector3 centre = transform.position;
        return Mathf.Atan2(eventData.position.x - centre.x, eventData.position.y - centre.y) * Mathf.Rad2Deg;
    }
}
