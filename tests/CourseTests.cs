/*
 * Checks LineWidthController, which lays out the driving course: the two edge lines, the practice
 * objects, the obstacles, and the static LineMidPosition that maps a point onto the lane centre.
 * Course builds the children and templates the controller reads, sets its private settings through
 * Engine.Set and draws the course with one zero-length frame. LineMidPosition keeps its progress
 * in the static moveType and switchNum, and the static width is shared too, so the test that
 * drives it resets that state when it ends.
 */
using UnityEngine;
using System.Linq;
using Xunit;

public class CourseTests : SceneTest
{
    /// <summary>
    /// Lane width and the corner radius of the left edge; the expected points below are built from
    /// them.
    /// </summary>
    const float Width = 4, Radius = 10;

    LineWidthController m_course;
    LineRenderer m_lineL, m_lineR;
    GameObject m_practiceRun, m_guides, m_plane, m_obstacles;

    // The course with the objects its edit-mode Update needs, drawn by one frame.
    void Course(LineWidthController.RunCourse runCourse)
    {
        // Obstacles is made first; the obstacle tests count its children.
        m_obstacles = new GameObject("Obstacles");
        m_course = Add<LineWidthController>("Course");
        m_lineL = Add<LineRenderer>("LineL");
        m_lineR = Add<LineRenderer>("LineR");
        m_lineL.transform.parent = m_course.transform;
        m_lineR.transform.parent = m_course.transform;
        m_practiceRun = new GameObject("PracticeRun");
        m_guides = new GameObject("Guides");
        m_plane = Add<Renderer>("Plane").gameObject;
        Engine.Set(m_course, "m_runCourseTemp", runCourse);
        Engine.Set(m_course, "widthTemp", Width);
        Engine.Set(m_course, "radiusLengthTemp", Radius);
        // With dotNum 5, each corner is drawn with five points, indices 1 to 5 for the first
        // corner.
        Engine.Set(m_course, "dotNum", 5);
        Engine.Set(m_course, "obsInterval", 20f);
        Engine.Set(m_course, "obstacleObj", new GameObject("Obstacle"));
        Engine.Set(m_course, "practiceRunObj", m_practiceRun);
        Engine.Set(m_course, "guides", m_guides);
        Engine.Set(m_course, "planeObj", m_plane);
        Engine.Step(0);
    }

    [Fact]
    public void TestRunDrawsTheZigzagEdges()
    {
        Course(LineWidthController.RunCourse.TestRun);

        // Nine legs of 300, five along z and four along -x, are joined by eight corners of five
        // points; with the start and the end this gives 1 + 8 × 5 + 1 = 42 points.
        Assert.Equal(42, m_lineL.positionCount);
        Assert.Equal(42, m_lineR.positionCount);
        AssertNear(new Vector3(-Width / 2, 0, -10), m_lineL.GetPosition(0));
        AssertNear(new Vector3(-Width / 2 - 4 * 300, 0, 5 * 300 - Width / 2), m_lineL.GetPosition(41));
        AssertNear(new Vector3(Width / 2, 0, -10), m_lineR.GetPosition(0));
        // The first corner turns left about (-width/2 - r, 300 - width/2 - r) with r = radiusLength:
        // it starts straight ahead of the start and ends a quarter turn later.
        AssertNear(new Vector3(-Width / 2, 0, 300 - Width / 2 - Radius), m_lineL.GetPosition(1));
        // With Width 4 and Radius 10 the centre is (-12, 288). Point 1 is (-2, 288), east of it,
        // and point 5 is (-12, 298), north of it. Point 3, at 45 degrees, is about (-4.93,
        // 295.07).
        AssertNear(new Vector3(-Width / 2 - Radius, 0, 300 - Width / 2), m_lineL.GetPosition(5));
        float c = Mathf.Cos(45 * Mathf.Deg2Rad) * Radius;
        AssertNear(new Vector3(-Width / 2 - Radius + c, 0, 300 - Width / 2 - Radius + c), m_lineL.GetPosition(3));
        Assert.True(m_lineL.enabled && m_lineR.enabled);
    }

    [Fact]
    public void StraightRunDrawsTwoStraightEdgesAndHidesThePracticeObjects()
    {
        Course(LineWidthController.RunCourse.StraightRun);

        Assert.Equal(2, m_lineL.positionCount);
        // StraightRun puts LineL on the +x side and LineR on -x, the other way round from TestRun,
        // and the lines run from z -10 to 2000.
        AssertNear(new Vector3(Width / 2, 0, -10), m_lineL.GetPosition(0));
        AssertNear(new Vector3(Width / 2, 0, 2000), m_lineL.GetPosition(1));
        AssertNear(new Vector3(-Width / 2, 0, -10), m_lineR.GetPosition(0));
        AssertNear(new Vector3(-Width / 2, 0, 2000), m_lineR.GetPosition(1));
        Assert.True(m_lineL.enabled && m_lineR.enabled);
        // Plane counts as hidden when its Renderer is disabled; the other two practice objects are
        // switched off.
        Assert.False(m_practiceRun.activeSelf || m_guides.activeSelf || m_plane.GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void PracticalRunShowsItsObjectsAndOnlyPlaneShowsThePlaneAlone()
    {
        Course(LineWidthController.RunCourse.PracticalRun);
        Assert.True(m_practiceRun.activeSelf && m_guides.activeSelf && m_plane.GetComponent<Renderer>().enabled);
        Assert.False(m_lineL.enabled || m_lineR.enabled);

        // Switching the course needs another frame; OnlyPlane turns the practice objects off again
        // but keeps the plane.
        Engine.Set(m_course, "m_runCourseTemp", LineWidthController.RunCourse.OnlyPlane);
        Engine.Step(0);
        Assert.False(m_practiceRun.activeSelf || m_guides.activeSelf);
        Assert.True(m_plane.GetComponent<Renderer>().enabled);
        Assert.False(m_lineL.enabled || m_lineR.enabled);
    }

    [Fact]
    public void ObstaclesAreAddedOnceWhenSwitchedOnAndRemovedWhenOff()
    {
        Course(LineWidthController.RunCourse.StraightRun);
        Assert.Equal(0, m_obstacles.transform.childCount);

        Engine.Set(m_course, "m_isAppearedObstacle", true);
        // Two frames with the switch on still give 12 obstacles, so they are added when the switch
        // changes, not every frame.
        Engine.Step(0);
        Engine.Step(0);
        Assert.Equal(12, m_obstacles.transform.childCount);
        for (int i = 0; i < 12; i++)
        {
            Transform obstacle = m_obstacles.transform.GetChild(i);
            Assert.True(obstacle.CompareTag("Obstacle"));
            // Obstacles stand every obsInterval of 20 along z, alternately at x +1 and -1 (a
            // quarter of the width). So obstacle 0 is at (1, 0, 20) facing -z, and obstacle 1 is
            // at (-1, 0, 40) facing +z.
            AssertNear(new Vector3(Width / 4 * (i % 2 == 0 ? 1 : -1), 0, 20 * (i + 1)), obstacle.position);
            AssertNear(new Vector3(0, 0, i % 2 == 0 ? -1 : 1), obstacle.forward);
        }

        Engine.Set(m_course, "m_isAppearedObstacle", false);
        Engine.Step(0);
        // Turning the switch off destroys them all, and turning it on again rebuilds the same 12.
        Assert.Equal(0, m_obstacles.transform.childCount);

        Engine.Set(m_course, "m_isAppearedObstacle", true);
        Engine.Step(0);
        Assert.Equal(12, m_obstacles.transform.childCount);
    }

    [Fact]
    public void TestRunObstaclesFillEveryStraightLeg()
    {
        Course(LineWidthController.RunCourse.TestRun);
        Engine.Set(m_course, "m_isAppearedObstacle", true);
        Engine.Step(0);

        // Each leg takes int(100 / 20 + 1) = 6 obstacles, and the 36 counted below mean six legs.
        Assert.Equal((LineWidthController.positionsCount / 2 + 1) * (int)(100 / 20f + 1), m_obstacles.transform.childCount);
        // Obstacles face along their leg, alternately ahead and back: 3 legs of 6 run along z.
        Vector3[] forwards = m_obstacles.transform.Cast<Transform>().Select(t => t.forward).ToArray();
        Assert.Equal(9, forwards.Count(f => (f - new Vector3(0, 0, 1)).magnitude < 1e-3f));
        Assert.Equal(9, forwards.Count(f => (f - new Vector3(0, 0, -1)).magnitude < 1e-3f));
        // The other 18 face ±x, along the legs that run across.
        Assert.Equal(18, forwards.Count(f => Mathf.Abs(Mathf.Abs(f.x) - 1) < 1e-3f));
    }

    [Fact]
    public void LineMidPositionFollowsTheLaneCentreThroughTheCorners()
    {
        // A scene that plays at once: Awake alone sets the course and its width.
        LineWidthController.width = 0;
        Application.isPlaying = true;
        Course(LineWidthController.RunCourse.TestRun);
        // switchNum and moveType are static and start where the last caller left them, so they are
        // set before the walk begins.
        LineWidthController.switchNum = 0;
        LineWidthController.moveType = LineWidthController.MoveType.Forward;
        // The lane centre turns on a radius of Radius + Width / 2 = 12.
        const float r = Radius + Width / 2;
        try
        {
            // On the first straight the lane centre is x 0, so only z is kept.
            AssertNear(new Vector3(0, 0, 100), LineWidthController.LineMidPosition(new Vector3(0.5f, 0, 100)));
            Assert.Equal(LineWidthController.MoveType.Forward, LineWidthController.moveType);
            // z 290 is within the last 12 before the corner at z 300 (past 288), so the move
            // switches to TurnLeft.
            LineWidthController.LineMidPosition(new Vector3(0, 0, 290));
            Assert.Equal(LineWidthController.MoveType.TurnLeft, LineWidthController.moveType);

            Vector3 leftCentre = new Vector3(-r, 0, 300 - r);
            // (-3, 297) lies north-east of the left centre (-12, 288), so it is pushed out onto
            // the circle of radius 12 there.
            Vector3 onLeftTurn = LineWidthController.LineMidPosition(new Vector3(-3, 0, 297));
            Assert.Equal(r, (onLeftTurn - leftCentre).magnitude, 3);
            Assert.True(onLeftTurn.x > leftCentre.x && onLeftTurn.z > leftCentre.z);
            // Past the centre's x of -12, the move becomes Left and the lane centre is the line z
            // 300.
            LineWidthController.LineMidPosition(new Vector3(-13, 0, 300));
            Assert.Equal(LineWidthController.MoveType.Left, LineWidthController.moveType);

            AssertNear(new Vector3(-100, 0, 300), LineWidthController.LineMidPosition(new Vector3(-100, 0, 301)));
            // x -290 is within 12 of the next corner at x -300 (past -288), so the right turn
            // starts.
            LineWidthController.LineMidPosition(new Vector3(-290, 0, 300));
            Assert.Equal(LineWidthController.MoveType.TurnRight, LineWidthController.moveType);

            // The right turn's centre is (-288, 312), and (-297, 303) lies south-west of it.
            Vector3 rightCentre = new Vector3(-300 + r, 0, 300 + r);
            Vector3 onRightTurn = LineWidthController.LineMidPosition(new Vector3(-297, 0, 303));
            Assert.Equal(r, (onRightTurn - rightCentre).magnitude, 3);
            Assert.True(onRightTurn.x < rightCentre.x && onRightTurn.z < rightCentre.z);
            // Leaving the right turn returns to Forward along x -300 and counts one zigzag in
            // switchNum.
            LineWidthController.LineMidPosition(new Vector3(-300, 0, 313));
            Assert.Equal(LineWidthController.MoveType.Forward, LineWidthController.moveType);
            Assert.Equal(1, LineWidthController.switchNum);
            AssertNear(new Vector3(-300, 0, 400), LineWidthController.LineMidPosition(new Vector3(-299, 0, 400)));

            // Ten points make four zigzags: the fourth left corner still turns.
            LineWidthController.switchNum = 3;
            // With switchNum 3 the fourth left corner is at (-900, 1200), and z 1190 is past its
            // start at 1188.
            LineWidthController.LineMidPosition(new Vector3(-900, 0, 1190));
            Assert.Equal(LineWidthController.MoveType.TurnLeft, LineWidthController.moveType);

            // After Clear, a StraightRun course makes the lane centre x 0 along its whole length.
            Engine.Clear();
            Course(LineWidthController.RunCourse.StraightRun);
            AssertNear(new Vector3(0, 0, 50), LineWidthController.LineMidPosition(new Vector3(1, 0, 50)));
        }
        finally
        {
            // The static state is reset even when an assertion fails, so it does not carry into
            // other tests.
            LineWidthController.switchNum = 0;
            LineWidthController.moveType = LineWidthController.MoveType.Forward;
        }
    }
}
