/*
 * Checks FlowWriter, which clones a Flow line or a Sphere to mark the lane ahead of the car.
 * Writer builds a playing scene with the car at the origin, a course whose width comes from
 * widthTemp, the two templates and the chosen style flags; one 0.02 frame then lays the marks.
 * Marks finds the line clones by their clone name and orders them by z, so index 0 is the mark
 * nearest the start.
 */
using UnityEngine;
using System.Linq;
using Xunit;

public class FlowWriterTests : SceneTest
{
    const float Width = 4;

    GameObject m_car;

    // A playing scene with the car at the origin heading along z, a 4 wide lane and a FlowWriter.
    FlowWriter Writer(params string[] flags)
    {
        Application.isPlaying = true;
        m_car = Car();
        // width is static, so it is cleared here so that the course's Awake takes widthTemp.
        LineWidthController.width = 0;
        Engine.Set(Add<LineWidthController>("Course"), "widthTemp", Width);
        var flowOriginal = Add<LineRenderer>("Flow");
        flowOriginal.sharedMaterial = new Material(Shader.Find("Standard"));
        var writer = Add<FlowWriter>("FlowWriter");
        Engine.Set(writer, "flowOriginal", flowOriginal.gameObject);
        Engine.Set(writer, "sphereOriginal", new GameObject("Sphere"));
        Engine.Set(writer, "width", Width);
        foreach (string flag in flags) Engine.Set(writer, flag, true);
        return writer;
    }

    static LineRenderer[] Marks()
    {
        // The template itself is named Flow and is left out.
        return Object.FindObjectsOfType<LineRenderer>().Where(l => l.name == "Flow(Clone)").OrderBy(l => l.transform.position.z).ToArray();
    }

    [Fact]
    public void Style1MarksSpanTheLaneAlongTheHeadingAndMoveAheadOncePassed()
    {
        Writer("isFlow1Active");
        Engine.Step(0.02f);

        LineRenderer[] marks = Marks();
        // Style 1 lays 20 marks, 5 apart, from z 7.5 to 102.5; each runs from the right lane edge
        // at x 2 to the left edge at -2.
        Assert.Equal(Enumerable.Range(0, 20).Select(i => 7.5f + 5 * i), marks.Select(m => m.transform.position.z));
        foreach (LineRenderer mark in marks)
        {
            Assert.Equal(Width / 2, mark.GetPosition(0).x, 4);
            Assert.Equal(-Width / 2, mark.GetPosition(1).x, 4);
        }

        // Turned left so that forward.x / forward.z is -0.1: both ends shift by -0.1 * dz.
        m_car.transform.rotation = Quaternion.Euler(0, Mathf.Atan(-0.1f) / Mathf.Deg2Rad, 0);
        Engine.Step(0.02f);
        foreach (LineRenderer mark in Marks())
        {
            float shift = -0.1f * mark.transform.position.z;
            Assert.Equal(Mathf.Clamp(shift + Width / 2, -Width / 2, Width / 2), mark.GetPosition(0).x, 3);
            Assert.Equal(Mathf.Clamp(shift - Width / 2, -Width / 2, Width / 2), mark.GetPosition(1).x, 3);
        }
        // The first mark, at z 7.5, shifts by -0.75: its right end goes from 2 to 1.25, and its
        // left end from -2 to -2.75, clamped to -2.
        Assert.Equal(1.25f, marks[0].GetPosition(0).x, 3);

        m_car.transform.position = new Vector3(0, 0, 10);
        Engine.Step(0.02f);
        // Once the car passes the first mark at z 7.5, that same object moves 100 ahead (20 marks
        // × 5) to 107.5, and the nearest mark is now at 12.5.
        Assert.Equal(107.5f, marks[0].transform.position.z, 3);
        Assert.Equal(12.5f, Marks()[0].transform.position.z, 3);
    }

    [Fact]
    public void OtherStylesAndSpheresMarkBothSidesWithTheirOwnShapes()
    {
        // With the car one to the right of the centre, left marks project to x = -1 and right
        // marks to x = 3, clamped to the lane edge at 2.
        foreach (string style in new[] { "isFlow2Active", "isFlow3Active", "isFlow4Active", "isSphere1Active" })
        {
            Engine.Clear();
            Writer(style);
            m_car.transform.position = new Vector3(1, 0, 0);
            Engine.Step(0.02f);

            if (style == "isSphere1Active")
            {
                Transform[] spheres = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Sphere(Clone)").ToArray();
                // Spheres stand at the same two x positions, 20 on each side.
                Assert.Equal(20, spheres.Count(t => t.position.x == -1));
                Assert.Equal(20, spheres.Count(t => t.position.x == 2));
                continue;
            }
            LineRenderer[] marks = Marks();
            Assert.Equal(40, marks.Length);
            // The other styles lay a pair of marks, left and right, at each z from 5 to 100.
            Assert.Equal(Enumerable.Range(1, 20).Select(i => 5f * i), marks.Select(m => m.transform.position.z).Distinct());
            foreach (float x in new[] { -1f, 2f })
            {
                // Style 2 runs from the lane edge on its side to the marked point, style 3 rises 2
                // upward, and style 4 runs along z from -1 to 1.
                Vector3[] expected =
                    style == "isFlow2Active" ? new[] { new Vector3(x < 0 ? -2 : 2, 0, 0), new Vector3(x, 0, 0) }
                    : style == "isFlow3Active" ? new[] { new Vector3(x, 0, 0), new Vector3(x, 2, 0) }
                    : new[] { new Vector3(x, 0, -1), new Vector3(x, 0, 1) };
                Assert.Equal(20, marks.Count(m => m.GetPosition(0).Equals(expected[0]) && m.GetPosition(1).Equals(expected[1])));
            }
        }
    }

    [Fact]
    public void MarksFadeWithDistanceAndTheCarsLateralPlace()
    {
        Writer("isFlow1Active", "isColorChanged");
        // At z -7.5 the car is 15 from the first mark at 7.5.
        m_car.transform.position = new Vector3(0, 0, -7.5f);
        Engine.Step(0.02f);

        LineRenderer[] marks = Marks();
        // Marks closer than 30 fade: 0.1 × (15 / 30)^4 = 0.00625. The fourth mark, at 22.5 and 30
        // away, keeps 0.1, and so does the last.
        Assert.Equal(0.1f * Mathf.Pow(15 / 30f, 4), marks[0].material.color.a, 5);
        Assert.Equal(0.1f, marks[3].material.color.a, 5);
        Assert.Equal(0.1f, marks[19].material.color.a, 5);
        // The template stays opaque, so each clone fades its own material.
        Assert.Equal(1f, GameObject.Find("Flow").GetComponent<Renderer>().sharedMaterial.color.a);

        m_car.transform.position = new Vector3(1, 0, -7.5f);
        Engine.Step(0.02f);
        // One unit right of the centre is half of the 2-unit half-width, which adds 0.5^0.7 ≈
        // 0.616 for about 0.716.
        Assert.Equal(0.1f + Mathf.Pow(0.5f, 0.7f), marks[3].material.color.a, 5);

        m_car.transform.position = new Vector3(3, 0, -7.5f);
        Engine.Step(0.02f);
        // At x 3, outside the lane, the alpha is 1.
        Assert.Equal(1f, marks[3].material.color.a, 5);
    }

    [Fact]
    public void DotsLineTheRoadLinesOneUnitApart()
    {
        var roadLine = new GameObject("RoadLine");
        var lineL = Add<LineRenderer>("LineL");
        var lineR = Add<LineRenderer>("LineR");
        lineL.transform.parent = roadLine.transform;
        lineR.transform.parent = roadLine.transform;
        // A repeated point adds no dots of its own.
        lineL.positionCount = 4;
        lineL.SetPositions(new[] { new Vector3(-2, 0, 0), new Vector3(-2, 0, 3), new Vector3(-2, 0, 3), new Vector3(-2, 0, 5) });
        lineR.positionCount = 3;
        lineR.SetPositions(new[] { new Vector3(2, 0, 0), new Vector3(2, 0, 0), new Vector3(2, 0, 2) });
        var sphere = new GameObject("Sphere");
        var writer = Add<FlowWriter>("FlowWriter");
        Engine.Set(writer, "sphereOriginal", sphere);
        Engine.Set(writer, "isLineOverDot", true);
        Application.isPlaying = true;
        Engine.Step(0.02f);

        Vector3[] dots = writer.transform.Cast<Transform>().Select(t => t.position).ToArray();
        // Dots are laid one unit apart along each segment, both ends included, at y 1. LineL's 0
        // to 3 and 3 to 5 give 0, 1, 2, 3 and 3, 4, 5, and the zero-length segments give none;
        // LineR gives 0, 1, 2.
        Vector3[] expected = new[] { 0, 1, 2, 3, 3, 4, 5 }.Select(z => new Vector3(-2, 1, z))
            .Concat(new[] { 0, 1, 2 }.Select(z => new Vector3(2, 1, z))).ToArray();
        Assert.Equal(expected.Length, dots.Length);
        for (int i = 0; i < dots.Length; i++) AssertNear(expected[i], dots[i]);
        // The sphere template itself is put on layer 8.
        Assert.Equal(8, sphere.layer);
    }
}
