/*
 * Checks the pole course scripts and the scattered dots: CheckHitPole's alert and passing
 * printout, PoleSceneDirector's rows of poles, PoleController's random place, RandomDots,
 * DotsController's D key and PlaceTargetWithMouse. Box makes collider objects on a chosen layer,
 * and CheckedCar gives a playing car whose hit check is wired to an alert and a pole. Each test
 * steps quarter-second or 0.02 frames and reads back positions, active flags or printed text.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityStandardAssets.SceneUtils;
using Xunit;
using Object = UnityEngine.Object;

public class PoleAndDotTests : SceneTest
{
    /// <summary>
    /// The layer separates boxes in the hit tests: a layer 9 box turns the alert on and a layer 0
    /// wall does not.
    /// </summary>
    static GameObject Box(string name, Vector3 position, int layer)
    {
        var box = new GameObject(name) { layer = layer };
        box.AddComponent<Collider>();
        box.transform.position = position;
        return box;
    }

    GameObject m_alert;

    // The player's car at the origin with its hit check, its pole ahead at (1.5, 0, 5).
    Rigidbody CheckedCar()
    {
        Application.isPlaying = true;
        Rigidbody car = Add<Rigidbody>("Car");
        car.gameObject.AddComponent<Collider>();
        var check = car.gameObject.AddComponent<CheckHitPole>();
        m_alert = new GameObject("HitAlert");
        // The alert starts hidden, so seeing it shown means the check turned it on.
        m_alert.SetActive(false);
        Engine.Set(check, "hitAlert", m_alert);
        Engine.Set(check, "polePos", Box("Pole", new Vector3(1.5f, 0, 5), 0).transform);
        return car;
    }

    [Fact]
    public void HittingAPoleShowsTheAlertForJustOverASecond()
    {
        CheckedCar();
        GameObject pole = Box("Pole", new Vector3(0, 0, 0.5f), 9);
        // A layer 9 box half a unit ahead touches the car in the first quarter second.
        Engine.Step(0.25f);
        Assert.True(m_alert.activeSelf);

        // A second touch while the alert shows does not restart its time.
        pole.transform.position = new Vector3(0, 0, 3);
        Engine.Step(0.25f);
        pole.transform.position = new Vector3(0, 0, 0.5f);
        Engine.Step(0.25f);
        Engine.Step(0.25f);
        Engine.Step(0.25f);
        Assert.True(m_alert.activeSelf);
        Engine.Step(0.25f);
        // Shown from 0.25 s and touched again at 0.75, the alert is still on at 1.25 and off at
        // 1.5, so it is timed from the first touch.
        Assert.False(m_alert.activeSelf);

        Object.DestroyImmediate(pole);
        Box("Wall", new Vector3(0, 0, -0.5f), 0);
        // A touching box on layer 0 does not show the alert.
        Engine.Step(0.25f);
        Assert.False(m_alert.activeSelf);
    }

    [Fact]
    public void PassingThePolePrintsTheLateralOffsetOnce()
    {
        Rigidbody car = CheckedCar();
        car.velocity = new Vector3(0, 0, 10);

        Assert.Equal("", Printed(() => Engine.Step(0.25f)));
        Assert.Equal("", Printed(() => Engine.Step(0.25f)));
        // The offset is printed in the third quarter-second frame only; -1.5 is the car's x of 0
        // minus the pole's x of 1.5.
        Assert.Equal("-1.5" + Environment.NewLine, Printed(() => Engine.Step(0.25f)));
        Assert.Equal("", Printed(() => Engine.Step(0.25f)));
    }

    [Fact]
    public void PoleRowsWidenRowByRow()
    {
        var poles = new GameObject("Poles");
        new GameObject("PoleA").transform.parent = poles.transform;
        new GameObject("PoleB").transform.parent = poles.transform;
        var director = Add<PoleSceneDirector>("Director");
        Engine.Set(director, "PolesObj", poles);
        Engine.Set(director, "distanceZ", 10);
        Engine.Set(director, "count", 3);
        Engine.Set(director, "interval", 2f);
        Engine.Set(director, "startInterval", 4f);
        Application.isPlaying = true;
        Engine.Step(0.02f);

        Transform[] rows = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Poles(Clone)").ToArray();
        Assert.Equal(3, rows.Length);
        for (int j = 1; j <= 3; j++)
        {
            // Row j sits at z 10 × j, with its two poles at ±(4 + 2 × (j - 1)) / 2, which is ±2,
            // ±3 and ±4 for rows 1 to 3.
            float x = (4 + 2 * (j - 1)) / 2f;
            AssertNear(new Vector3(0, 0, 10 * j), rows[j - 1].position);
            AssertNear(new Vector3(-x, 0, 10 * j), rows[j - 1].GetChild(0).position);
            AssertNear(new Vector3(x, 0, 10 * j), rows[j - 1].GetChild(1).position);
        }
    }

    [Fact]
    public void PoleStandsAtARandomPlaceInItsArea()
    {
        Application.isPlaying = true;
        var pole = Add<PoleController>("Pole");
        Engine.Step(0.02f);

        Vector3 p = pole.transform.position;
        // The pole may land anywhere from x -40 to 40 and z 50 to 80, on the ground.
        Assert.True(p.y == 0 && p.x >= -40 && p.x <= 40 && p.z >= 50 && p.z <= 80, p.ToString());
    }

    [Fact]
    public void DotsAreScatteredOverTheGround()
    {
        var ground = Add<Renderer>("Ground");
        ground.transform.localScale = new Vector3(10, 1, 20);
        var dot = Add<Renderer>("Dot");
        Engine.Set(ground.gameObject.AddComponent<RandomDots>(), "obj", dot.gameObject);
        Application.isPlaying = true;
        Engine.Step(0.02f);

        Renderer[] dots = Object.FindObjectsOfType<Renderer>().Where(r => r.name == "Dot(Clone)").ToArray();
        Assert.Equal(10000000, dots.Length);
        // Every dot lies at y 0, within half the ground's scale: x ±5 and z ±10.
        Assert.All(dots, d => Assert.True(d.transform.position.y == 0
            && Mathf.Abs(d.transform.position.x) <= 5 && Mathf.Abs(d.transform.position.z) <= 10));
    }

    [Fact]
    public void PressingDHidesTheFirstDotsInTurn()
    {
        var dots = Add<DotsController>("Dots");
        GameObject[] children = Enumerable.Range(0, 4).Select(i => new GameObject("Dot" + i)).ToArray();
        foreach (GameObject child in children) child.transform.parent = dots.transform;

        Engine.Step(0.02f);
        Assert.All(children, c => Assert.True(c.activeSelf));
        for (int presses = 1; presses <= 4; presses++)
        {
            Engine.Press(KeyCode.D);
            Engine.Step(0.02f);
            // After n presses the first n children are hidden; the fourth press brings them all
            // back.
            Assert.Equal(children.Select((c, i) => presses == 4 || i >= presses), children.Select(c => c.activeSelf));
        }
    }

    /// <summary>
    /// Receiver keeps the Transform handed to its SetTarget, so the last check can compare it with
    /// the target's Transform.
    /// </summary>
    class Receiver : MonoBehaviour
    {
        public Transform target;

        void SetTarget(Transform t)
        {
            target = t;
        }
    }

    [Fact]
    public void ClickPlacesTheTargetOnTheSurfaceSeenByTheMainCamera()
    {
        var camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 10, 0);
        // The main camera looks straight down from y 10 onto a 4 by 4 floor whose top is at y 0.
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        Box("Floor", new Vector3(0, -0.5f, 0), 0).transform.localScale = new Vector3(4, 1, 4);
        var place = Add<PlaceTargetWithMouse>("Target");
        place.setTargetOn = Add<Receiver>("Receiver").gameObject;
        place.transform.position = new Vector3(7, 7, 7);
        Application.isPlaying = true;

        Engine.Step(0.02f);
        AssertNear(new Vector3(7, 7, 7), place.transform.position);
        Engine.Click(0, new Vector3(0, 0, 0));
        Engine.Step(0.02f);
        // A click at the screen corner misses the floor, so the target stays at (7, 7, 7).
        AssertNear(new Vector3(7, 7, 7), place.transform.position);

        Engine.Click(0, new Vector3(960, 540, 0));
        Engine.Step(0.02f);
        // A click at (960, 540) hits the floor under the camera, and the target is placed 1.5
        // above it.
        AssertNear(new Vector3(0, 1.5f, 0), place.transform.position);
        Assert.Same(place.transform, place.setTargetOn.GetComponent<Receiver>().target);
    }
}
