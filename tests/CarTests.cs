/*
 * Drives the car from SceneTest.Car through the Vertical and Horizontal axes in play mode. It
 * checks the car's speed, heading and travel by reading the Rigidbody after half-second frames.
 */
using UnityEngine;
using Xunit;

public class CarTests : SceneTest
{
    /// <summary>
    /// 100 km/h in metres per second, about 27.78.
    /// </summary>
    const float TopSpeed = 100f / 3.6f;

    [Fact]
    public void VerticalAxisSpeedsTheCarUpToTopSpeedAndHorizontalTurnsItRight()
    {
        Application.isPlaying = true;
        GameObject car = Car();
        Rigidbody body = car.GetComponent<Rigidbody>();
        Engine.SetAxis("Vertical", 1);

        Engine.Step(0.5f);
        float first = body.velocity.z;
        Engine.Step(0.5f);
        Assert.True(first > 0 && body.velocity.z > first);
        Assert.True(car.transform.position.z > 0);

        // Twenty more seconds at full throttle reach the cap, which holds to three decimals and
        // points along z.
        for (int i = 0; i < 40; i++) Engine.Step(0.5f);
        Assert.Equal(TopSpeed, body.velocity.magnitude, 3);
        AssertNear(new Vector3(0, 0, TopSpeed), body.velocity);

        Engine.SetAxis("Horizontal", 1);
        Engine.Step(0.5f);
        Assert.True(car.transform.forward.x > 0 && body.velocity.x > 0);
        Assert.Equal(TopSpeed, body.velocity.magnitude, 3);
    }

    [Fact]
    public void NegativeAccelBacksTheCarAndAStandingCarDoesNotTurn()
    {
        Application.isPlaying = true;
        GameObject car = Car();
        Rigidbody body = car.GetComponent<Rigidbody>();

        Engine.SetAxis("Horizontal", 1);
        Engine.Step(0.5f);
        // Steering while standing still leaves the heading at +z.
        AssertNear(new Vector3(0, 0, 1), car.transform.forward);

        Engine.SetAxis("Horizontal", 0);
        Engine.SetAxis("Vertical", -1);
        for (int i = 0; i < 40; i++) Engine.Step(0.5f);
        // Full reverse reaches the same cap backwards.
        AssertNear(new Vector3(0, 0, -TopSpeed), body.velocity);
        Assert.True(car.transform.position.z < 0);
    }
}
