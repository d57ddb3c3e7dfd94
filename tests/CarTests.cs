/*
 * Drives one parked car on the race track by setting its input fields directly, and checks speed,
 * RPM, steering, ground grip and the on-screen wheel. Each test begins with Paddock, which loads a
 * one-lap race, lets it run briefly and stops the level manager's repeating trafficUpdate. After
 * that, only the test's own inputs drive car 3. Do then advances time or drags the wheel, and the
 * asserts read the state after each step.
 */
using UnityEngine;
using Xunit;

/// <summary>The car and the wheel, on the race track with the countdown held so the inputs are the test's.</summary>
public class CarTests : GameTest
{
    static VehicleController Paddock()
    {
        Race();
        Do("wait 0.1");
        // CancelInvoke stops a repeating Invoke only if the string exactly matches the method's
        // name.
        Find<VehicleLevelManager>().CancelInvoke("trafficUpdate");
        return Car(3);
    }

    /// <summary>
    /// Gives the signed yaw change in degrees, folded into [-180, 180). For example, heading 350
    /// and yaw 10 give (10 - 350 + 540) % 360 - 180 = 20, so a right turn across north reads +20
    /// rather than -340. Adding 540 keeps the dividend positive, because C# % keeps the dividend's
    /// sign.
    /// </summary>
    static float Turned(Transform car, float heading) => (car.eulerAngles.y - heading + 540) % 360 - 180;

    [Fact]
    public void ThrottleReachesAndHoldsTheTopSpeedWithRPMRisingAndTheBrakeStopsTheCar()
    {
        VehicleController car = Paddock();
        // The car starts at an idle RPM of 800.
        Assert.Equal(800f, car.RPM);
        car.throttleInput = 1;
        Do("wait 0.3");
        float rpm = car.RPM;
        Do("wait 0.2");
        // Two samples taken 0.2 s apart show that RPM is still climbing, not merely above idle.
        Assert.True(car.RPM > rpm && rpm > 800f);
        Do("wait 4");
        // After 4.5 s at full throttle, speed sits at maxSpeedForward. The Rigidbody's velocity
        // matches it, so speed is what actually moves the body.
        Assert.Equal(car.maxSpeedForward, car.speed, 3);
        Assert.Equal(car.speed, car.GetComponent<Rigidbody>().velocity.magnitude, 3);
        car.brakeInput = 1;
        Do("wait 2");
        Assert.Equal(0f, car.speed);
    }

    [Fact]
    public void SteeringTurnsMoreAtSpeedAndTheOtherWayInReverse()
    {
        VehicleController car = Paddock();
        float heading = car.transform.eulerAngles.y;
        car.steerInput = 0.5f;
        Do("wait 0.5");
        // Steering at a standstill must not rotate the car.
        Assert.Equal(0f, Turned(car.transform, heading), 3);
        car.throttleInput = 1;
        Do("wait 0.5");
        heading = car.transform.eulerAngles.y;
        Do("wait 0.1");
        float slow = Turned(car.transform, heading);
        Do("wait 3");
        heading = car.transform.eulerAngles.y;
        Do("wait 0.1");
        // At top speed, the turn in 0.1 s must be more than twice the turn just after pulling
        // away. Both turns are positive for a positive steer.
        Assert.True(Turned(car.transform, heading) > 2 * slow && slow > 0);
        // A negative speed, set directly, stands for reversing. With the throttle off, the same
        // steer must now turn the car the other way.
        car.speed = -5;
        car.throttleInput = 0;
        heading = car.transform.eulerAngles.y;
        Do("wait 0.1");
        Assert.True(Turned(car.transform, heading) < 0);
    }

    [Fact]
    public void TheGroundsGripScalesThePullItsDragSlowsAndOffTheGroundTheCarHasFullGrip()
    {
        VehicleController car = Paddock();
        GroundMaterialManager grounds = Find<GroundMaterialManager>();
        // This gives the first ground material grip 0.5 and drag 0. One second of full throttle is
        // expected to reach 4, half of the 8 reached at the end of this test with no materials.
        grounds.groundMaterials[0].grip = 0.5f;
        grounds.groundMaterials[0].drag = 0;
        car.throttleInput = 1;
        Do("wait 1");
        Assert.Equal(4f, car.speed, 1);
        car.throttleInput = 0;
        grounds.groundMaterials[0].drag = 1;
        Do("wait 1");
        // With drag 1 and no throttle, speed falls from about 4 to between 1.3 and 1.6 within one
        // second.
        Assert.InRange(car.speed, 1.3f, 1.6f);
        // An empty material array leaves nothing for the ground to match, which this test treats
        // as full grip. The same second of throttle now reaches 8.
        grounds.groundMaterials = new GroundMaterial[0];
        car.speed = 0;
        car.throttleInput = 1;
        Do("wait 1");
        Assert.Equal(8f, car.speed, 1);
    }

    [Fact]
    public void TheWheelTurnsWithTheDragUpToItsMaximumAndReturnsWhenLetGo()
    {
        Paddock();
        SteeringWheel wheel = Scenes.wheel;
        // A drag of 100 reads 0.5 on the clamped value one short step later.
        Do("wheel 100", "wait 0.02");
        Assert.Equal(0.5f, wheel.GetClampedValue(), 3);
        // A drag of -300 clamps at -1. localEulerAngles.z then reads 200, which is Unity's 0-360
        // form of -160 degrees.
        Do("wheel -300", "wait 1");
        Assert.Equal(-1f, wheel.GetClampedValue(), 3);
        Assert.Equal(200f, wheel.transform.localEulerAngles.z, 1);
        // "wheel" with no amount lets go. Half a second later the wheel is back at -0.25, and
        // after a full second it is exactly 0.
        Do("wheel", "wait 0.5");
        Assert.Equal(-0.25f, wheel.GetClampedValue(), 2);
        Do("wait 0.5");
        Assert.Equal(0f, wheel.GetClampedValue());
    }
}
