/*
 * Checks the small play-mode behaviours around the car: the speedometer, the distance counter, the
 * following camera, a CPU car, a rotator, the water offset and the level reset button. PlayingCar
 * gives a Rigidbody with a CarController and a fixed velocity for the instruments to read. Each
 * test then steps frames and compares text, rotations or positions.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Water;
using Xunit;

public class InstrumentTests : SceneTest
{
    Rigidbody PlayingCar(Vector3 velocity)
    {
        Application.isPlaying = true;
        var body = Add<Rigidbody>("Car");
        body.gameObject.AddComponent<CarController>();
        body.velocity = velocity;
        return body;
    }

    [Fact]
    public void SpeedometerShowsKmPerHourAfterItsIntervalAndTurnsTheNeedleClockwise()
    {
        PlayingCar(new Vector3(0, 0, 10));
        var needle = Add<RectTransform>("Needle");
        needle.rotation = Quaternion.Euler(0, 0, 90);
        var text = Add<Text>("Speed");
        var meter = Add<MeterController>("Meter");
        Engine.Set(meter, "spere", needle);
        Engine.Set(meter, "velocityText", text);

        Engine.Step(0.05f);
        // 0.05 s is not yet a full update interval, so no text has been written and the needle is
        // untouched.
        Assert.Null(text.text);
        Assert.Equal(90, needle.rotation.eulerAngles.z, 3);

        Engine.Step(0.06f);
        // After 0.11 s in all, 10 m/s shows as 36 km/h.
        Assert.Equal("36 km/h", text.text);
        // The expected angle uses integer arithmetic: 36 × 180 / 140 gives 46, so the needle is
        // expected at 44, turned clockwise from 90.
        Assert.Equal(90 - 36 * 180 / 140, needle.rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void DistanceCounterAddsTheMetresTravelledEitherWay()
    {
        Rigidbody car = PlayingCar(new Vector3(0, 0, 10));
        var text = Add<Text>("Distance");
        text.gameObject.AddComponent<FarController>();

        Engine.Step(0.5f);
        Assert.Equal("5 m", text.text);
        car.velocity = new Vector3(0, 0, -4);
        Engine.Step(0.5f);
        // 5 m forward, then 2 m backward at 4 m/s for 0.5 s; the counter adds both to make 7.
        Assert.Equal("7 m", text.text);
    }

    [Fact]
    public void FollowerKeepsItsStartOffsetFromTheCar()
    {
        Rigidbody car = PlayingCar(new Vector3());
        var follower = Add<ForwardController>("Camera");
        follower.transform.position = new Vector3(0, 2, -6);
        Engine.Step(0.02f);

        car.transform.position = new Vector3(3, 0, 10);
        car.transform.rotation = Quaternion.Euler(0, 30, 0);
        Engine.Step(0.02f);
        // The start offset (0, 2, -6) is kept in world axes: with the car at (3, 0, 10) the
        // follower is at (3, 2, 4), even though the car has turned 30 degrees.
        AssertNear(new Vector3(3, 2, 4), follower.transform.position);
    }

    [Fact]
    public void CpuCarMovesAtKmPerHourAlongItsOwnAxes()
    {
        Application.isPlaying = true;
        var cpu = Add<CPUController>("CPU");
        Engine.Set(cpu, "pos", new Vector3(0, 0, 36));
        cpu.transform.rotation = Quaternion.Euler(0, 90, 0);

        Engine.Step(1);
        // pos is in km/h along the object's own axes: 36 km/h is 10 m/s, and with the object
        // turned 90 degrees its local z axis points along world x.
        AssertNear(new Vector3(10, 0, 0), cpu.transform.position);
    }

    [Fact]
    public void RotatorTurnsAtDegreesPerSecond()
    {
        Application.isPlaying = true;
        var rotator = Add<RotateController>("Rotator");
        Engine.Set(rotator, "rotatePos", new Vector3(0, 90, 0));

        // rotatePos is in degrees per second: half a second at 90 gives 45, and a full second
        // faces +x.
        Engine.Step(0.5f);
        Assert.Equal(45, rotator.transform.rotation.eulerAngles.y, 3);
        Engine.Step(0.5f);
        AssertNear(new Vector3(1, 0, 0), rotator.transform.forward);
    }

    [Fact]
    public void WaterWrapsTheWaveOffsetOfItsSharedMaterialEvenInEditMode()
    {
        var water = Add<Renderer>("Water");
        water.gameObject.AddComponent<WaterBasic>();
        var material = new Material(Shader.Find("Water"));
        material.SetVector("WaveSpeed", new Vector4(2, -1, 0.4f, 0));
        material.SetFloat("_WaveScale", 0.5f);
        water.sharedMaterial = material;
        Add<WaterBasic>("No renderer");
        // Two more WaterBasic objects, one without a renderer and one whose renderer has no
        // material, run in the same frames.
        Add<Renderer>("No material").gameObject.AddComponent<WaterBasic>();

        Engine.Step(30);
        Engine.Step(0.02f);
        // Time.time 30: the offset is WaveSpeed * 0.75, each part wrapped into 0..1.
        Vector4 offset = material.GetVector("_WaveOffset");
        // 0.75 times WaveSpeed is (1.5, -0.75, 0.3, 0), which wraps to (0.5, 0.25, 0.3, 0).
        Assert.Equal(0.5f, offset.x, 4);
        Assert.Equal(0.25f, offset.y, 4);
        Assert.Equal(0.3f, offset.z, 4);
        Assert.Equal(0f, offset.w, 4);
    }

    [Fact]
    public void ResetButtonReloadsTheFirstLoadedScene()
    {
        Engine.AddScene("Level", () =>
        {
            Add<EventSystem>("EventSystem");
            Add<LevelReset>("Reset");
        });
        SceneManager.LoadScene("Level");
        Application.isPlaying = true;
        Engine.Step(0.02f);
        GameObject button = GameObject.Find("Reset");

        Engine.ClickUI(button);
        // The clicked button went with the old scene, so it tests false, while the rebuilt Reset
        // and EventSystem exist.
        Assert.False(button);
        Assert.NotNull(GameObject.Find("Reset"));
        Assert.NotNull(GameObject.Find("EventSystem"));
        Assert.Equal("Level", SceneManager.GetSceneAt(0).name);
    }
}
