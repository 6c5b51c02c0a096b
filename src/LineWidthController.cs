/*
 * Builds the edge lines, obstacles and scene objects of a driving course in the editor, and at run
 * time gives the point on the course's center line that matches a car's position. Because of
 * ExecuteAlways, Update runs in edit mode. There it copies the serialized values into static
 * fields, rebuilds the zigzag test course or the straight course on the two child LineRenderers,
 * spawns or clears obstacles, and finally sets which scene objects show. Awake does the same
 * copying once at play time, so the static LineMidPosition can read width, radiusLength and the
 * course type. LineMidPosition keeps its progress in the static moveType and switchNum, so every
 * caller shares one tracker.
 */
using UnityEngine;

// 自車センター線を生成するためのスクリプト
[ExecuteAlways]
public class LineWidthController : MonoBehaviour
{
    /// <summary>
    /// LineMidPosition increments this after each right corner; each left-then-right pair of
    /// corners shifts the center line by length toward -x and toward +z.
    /// </summary>
    public static int switchNum = 0;// 曲がる回数
    [SerializeField] RunCourse m_runCourseTemp;
    /// <summary>
    /// Static copy of the serialized course type, set in Awake and on every edit-mode frame, so the
    /// static LineMidPosition can read it.
    /// </summary>
    static RunCourse m_runCourse;
    // コースの幅
    [SerializeField] float widthTemp;
    /// <summary>
    /// Full course width: the edge lines lie at ±width/2 from the center line, and obstacles sit at
    /// ±width/4.
    /// </summary>
    public static float width;
    // カーブの径路の長さ
    [SerializeField] float radiusLengthTemp;
    /// <summary>
    /// Inner radius of each corner; the center line turns on radiusLength + width/2.
    /// </summary>
    public static float radiusLength;
    /// <summary>
    /// Distance between successive corners along each straight; AppearObstacle places test-course
    /// obstacles with a fixed 300 per straight, which matches this default.
    /// </summary>
    public static float length = 300;
    // 中心線の点の数
    [SerializeField] int dotNum;
    /// <summary>
    /// Also sets how many corners LineMidPosition follows: (positionsCount-1)/2 left corners, which
    /// is 4 for the default of 10.
    /// </summary>
    public static int positionsCount = 10;//pointの数。偶数の時は最終状態が右カーブ奇数の時は左カーブ
    // 進行方向のタイプ
    public enum MoveType
    {
        Forward,
        TurnLeft,
        Left,
        TurnRight,
    }
    /// <summary>
    /// Current stage of LineMidPosition's state machine, which cycles Forward, TurnLeft, Left,
    /// TurnRight; Left is the straight toward -x.
    /// </summary>
    public static MoveType moveType = MoveType.Forward;
    /// <summary>
    /// Left and right edge renderers, taken from child 0 and child 1 of this object by each
    /// generator before use.
    /// </summary>
    LineRenderer lineL;
    LineRenderer lineR;
    [SerializeField] bool m_isAppearedObstacle = false;
    /// <summary>
    /// Value of the obstacle flag at the previous isChangeObstacle call, so obstacles spawn only
    /// when the flag turns on.
    /// </summary>
    bool m_bfIsAppearedObstacle;
    // 障害物の生成
    [SerializeField] GameObject practiceRunObj;
    [SerializeField] GameObject guides;
    [SerializeField] GameObject planeObj;
    // テストコースのみ
    [SerializeField] GameObject obstacleObj;
    [SerializeField] Transform m_dotsParent;
    /// <summary>
    /// Spacing along a straight between consecutive obstacles.
    /// </summary>
    [SerializeField] float obsInterval;

    /// <summary>
    /// Copies the inspector values into the statics at play time, because Update does its copying
    /// only outside play mode.
    /// </summary>
    private void Awake()
    {
        radiusLength = radiusLengthTemp;
        m_runCourse = m_runCourseTemp;
        width = widthTemp;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Runs only in the editor. The order matters: GenerateRunCourse runs last and sets the
        // final visibility of the lines and scene objects for the chosen course.
        if (Application.isPlaying == false)
        {
            m_runCourse = m_runCourseTemp;
            width = widthTemp;
            GenerateTestRun();
            GenerateStraightRun();

            // Both steps need a scene object named Obstacles, which is the parent of every spawned
            // obstacle.
            AppearObstacle();
            DisappearObstacle();
            GenerateRunCourse();
        }
    }

    /// <summary>
    /// While the flag is off, clears every child of the Obstacles object on each edit-mode frame.
    /// </summary>
    void DisappearObstacle()
    {
        if (!m_isAppearedObstacle)
        {
            foreach (Transform child in GameObject.Find("Obstacles").transform)
            {
                if (child != null)
                {
                    DestroyImmediate(child.gameObject);
                }
            }
        }
    }
    /// <summary>
    /// Spawns only on the frame the flag changes and is on, after removing old obstacles, so
    /// ticking the inspector box rebuilds them once.
    /// </summary>
    void AppearObstacle()
    {
        bool isChange = isChangeObstacle();
        if (m_isAppearedObstacle && isChange)
        {
            foreach (Transform child in GameObject.Find("Obstacles").transform)
            {
                if (child != null)
                {
                    DestroyImmediate(child.gameObject);
                }
            }

            if (m_runCourse == RunCourse.TestRun)
            {
                // One pass per straight: even i are leftward (-x) straights at z = 300*(i/2+1),
                // and odd i are forward (+z) straights. For positionsCount 10, i runs from 0 to 5.
                for (int i = 0; i < positionsCount / 2 + 1; i++)
                {
                    // The obstacles on each straight cover 100 units: with obsInterval 20 the
                    // bound is (int)6 = 6, so j runs from 0 to 5.
                    for (int j = 0; j < (int)((100.0f) / obsInterval + 1); j++)
                    {
                        Vector3 obsPos;

                        Quaternion obsRot;

                        // Pow(-1, j+1) alternates each obstacle between the two halves of the
                        // lane, ±widthTemp/4 from the center line, and flips its rotation by 180
                        // degrees.
                        if (i % 2 == 0)
                        {
                            obsPos = new Vector3(-100 - obsInterval * j - 300 * i / 2, 0, 300 - (Mathf.Pow(-1, j + 1) * widthTemp / 4) + 300 * i / 2);
                            obsRot = Quaternion.Euler(0, -1 * Mathf.Pow(-1, j + 1) * 90, 0);
                        }
                        else
                        {
                            obsPos = new Vector3(Mathf.Pow(-1, j + 1) * widthTemp / 4 - 300 * (i + 1) / 2, 0, 100 + obsInterval * j + 300 * (i + 1) / 2);
                            obsRot = Quaternion.Euler(0, 90 + Mathf.Pow(-1, j + 1) * 90, 0);
                        }
                        var obj = Instantiate(obstacleObj, obsPos, obsRot, GameObject.Find("Obstacles").transform);
                        obj.tag = "Obstacle";
                    }
                }
            }
            else if (m_runCourse == RunCourse.StraightRun)
            {
                // Twelve obstacles alternate sides, with even i at x = +width/4 and odd i at
                // -width/4, spaced obsInterval apart starting at z = obsInterval.
                for (int i = 0; i < 12; i++)
                {
                    Vector3 obsPos = new Vector3(width / 4f * Mathf.Pow(-1, i), 0, obsInterval * (i + 1));
                    Quaternion obsRot = Quaternion.Euler(0, 90 - Mathf.Pow(-1, i + 1) * 90, 0);
                    var obj = Instantiate(obstacleObj, obsPos, obsRot, GameObject.Find("Obstacles").transform);
                    obj.tag = "Obstacle";
                }
            }
        }
    }

    /// <summary>
    /// Reports whether the flag differs from its value at the previous call and then records it;
    /// because of that side effect, AppearObstacle calls it exactly once per frame.
    /// </summary>
    bool isChangeObstacle()
    {
        bool result = m_isAppearedObstacle != m_bfIsAppearedObstacle;
        m_bfIsAppearedObstacle = m_isAppearedObstacle;
        return result;
    }


    /// <summary>
    /// Sets visibility for the chosen course. The practice objects are hidden first, and the switch
    /// re-enables what each course needs; TestRun has no case, so its lines keep what
    /// GenerateTestRun set.
    /// </summary>
    void GenerateRunCourse()
    {
        lineL = gameObject.transform.GetChild(0).gameObject.GetComponent<LineRenderer>();
        lineR = gameObject.transform.GetChild(1).gameObject.GetComponent<LineRenderer>();

        if (m_runCourse != RunCourse.PracticalRun)
        {
            practiceRunObj.SetActive(false);
            guides.SetActive(false);

            planeObj.GetComponent<Renderer>().enabled = false;
        }

        switch (m_runCourse)
        {
            // 汎用テストコースの表示
            case RunCourse.PracticalRun:
                practiceRunObj.SetActive(true);
                guides.SetActive(true);
                planeObj.GetComponent<Renderer>().enabled = true;

                lineL.enabled = false;
                lineR.enabled = false;
                break;

            // 板の表示
            case RunCourse.OnlyPlane:
                planeObj.GetComponent<Renderer>().enabled = true;
                lineL.enabled = false;
                lineR.enabled = false;
                break;

            // 真っ直ぐテストコースの表示
            case RunCourse.StraightRun:
                lineL.enabled = true;
                lineR.enabled = true;
                // Same two-point edges as GenerateStraightRun, running from just behind the start
                // (z -10) to z 2000.
                Vector3[] points = new Vector3[2];
                points[0] = new Vector3(width / 2, 0, -10);
                points[1] = new Vector3(width / 2, 0, 2000);
                lineL.positionCount = points.Length;
                lineL.SetPositions(points);

                points[0] = new Vector3(-width / 2, 0, -10);
                points[1] = new Vector3(-width / 2, 0, 2000);
                lineR.positionCount = points.Length;
                lineR.SetPositions(points);
                break;
        }
    }

    /// <summary>
    /// For PracticalRun, shows the practice objects and the plane and hides both edge lines; for
    /// other courses, only hides the practice objects.
    /// </summary>
    void GeneratePracticalRun()
    {
        bool isAppeared = m_runCourse == RunCourse.PracticalRun;
        practiceRunObj.SetActive(isAppeared);
        guides.SetActive(isAppeared);

        if (m_runCourse != RunCourse.PracticalRun) return;

        planeObj.GetComponent<Renderer>().enabled = true;

        lineL = gameObject.transform.GetChild(0).gameObject.GetComponent<LineRenderer>();
        lineR = gameObject.transform.GetChild(1).gameObject.GetComponent<LineRenderer>();

        lineL.enabled = false;
        lineR.enabled = false;
    }

    /// <summary>
    /// Deactivates the edge-line objects for OnlyPlane; it reads lineL and lineR, so a generator
    /// must have assigned them first.
    /// </summary>
    void OnlyTexture()
    {
        lineL.gameObject.SetActive(m_runCourse != RunCourse.OnlyPlane);
        lineR.gameObject.SetActive(m_runCourse != RunCourse.OnlyPlane);
    }
    /// <summary>
    /// Each edge is a start point, then dotNum points for each of the positionsCount-2 corners,
    /// then an end point: with positionsCount 10 and dotNum 5 that is 8*5+2 = 42 points. pointsL is
    /// refilled for the right edge once SetPositions has taken the left one.
    /// </summary>
    void GenerateTestRun()
    {
        if (m_runCourse != RunCourse.TestRun) return;
        radiusLength = radiusLengthTemp;
        lineL = gameObject.transform.GetChild(0).gameObject.GetComponent<LineRenderer>();
        lineR = gameObject.transform.GetChild(1).gameObject.GetComponent<LineRenderer>();
        lineL.enabled = true;
        lineR.enabled = true;

        int iL, iR;
        iL = iR = positionsCount;
        lineL.positionCount = (iL - 2) * dotNum + 2;
        lineR.positionCount = (iR - 2) * dotNum + 2;
        Vector3[] pointsL = new Vector3[(iL - 2) * dotNum + 2];
        Vector3[] postionsCenterL = new Vector3[iL];

        for (int i = 0; i < iL; i++)
        {
            if (i == 0)
            {
                pointsL[0] = new Vector3(-width / 2 * 1.0f, 0, -10);//視界から始まるように調節
                continue;
            }
            else if (i == iL - 1)
            {
                pointsL[(iL - 2) * dotNum + 1] = new Vector3(-width / 2 - i / 2 * length, 0, (i + 1) / 2 * length - width / 2);
            }
            else
            {
                // Odd i are left corners and even i right corners; the left edge is the inner side
                // of a left corner, so it gets radiusLength there and radiusLength + width on
                // right corners.
                float r = i % 2 == 0 ? radiusLength + width : radiusLength;

                // Corner reference point on this edge, using integer i/2 and (i+1)/2: i = 1 gives
                // (-width/2, 0, length - width/2), and i = 2 gives (-width/2 - length, 0, length -
                // width/2).
                postionsCenterL[i] = new Vector3(-width / 2 - i / 2 * length, 0, (i + 1) / 2 * length - width / 2);
                for (int j = 0; j < dotNum; j++)
                {
                    // Odd i sweep 0 to 90 degrees around a center offset by -(r,0,r); even i sweep
                    // -90 to -180 around a center offset by +(r,0,r). For i = 1, j = 0 lands on
                    // (-width/2, 0, length - width/2 - r), continuing the first straight.
                    float deg2Rad = Mathf.Deg2Rad * (Mathf.Pow(-1, i % 2 + 1) * (j) * 90 / (dotNum - 1) - 90 * ((i + 1) % 2));
                    pointsL[j + 1 + (i - 1) * dotNum] = postionsCenterL[i] + Mathf.Pow(-1, i % 2) * new Vector3(1, 0, 1) * r + new Vector3(Mathf.Cos(deg2Rad), 0, Mathf.Sin(deg2Rad)) * r;
                }
            }
        }

        lineL.SetPositions(pointsL);

        for (int i = 0; i < iR; i++)
        {
            if (i == 0)
            {
                pointsL[0] = new Vector3(1 * width / 2, 0, -10);//視界から始まるように調節
                continue;
            }
            else if (i == iR - 1)
            {
                pointsL[(iR - 2) * dotNum + 1] = new Vector3(width / 2 - i / 2 * length, 0, (i + 1) / 2 * length + width / 2);
            }
            else
            {
                // On the right edge the roles swap, because it is the outer side of left corners.
                float r = i % 2 == 0 ? radiusLength : radiusLength + width;

                // Right-edge reference points sit width further along both x and z than the left
                // ones.
                postionsCenterL[i] = new Vector3(width / 2 - i / 2 * length, 0, (i + 1) / 2 * length + width / 2);
                for (int j = 0; j < dotNum; j++)
                {
                    float deg2Rad = Mathf.Deg2Rad * (Mathf.Pow(-1, i % 2 + 1) * (j) * 90 / (dotNum - 1) - 90 * ((i + 1) % 2));
                    pointsL[j + 1 + (i - 1) * dotNum] = postionsCenterL[i] + Mathf.Pow(-1, i % 2) * new Vector3(1, 0, 1) * r + new Vector3(Mathf.Cos(deg2Rad), 0, Mathf.Sin(deg2Rad)) * r;
                }
            }

        }
        lineR.SetPositions(pointsL);
    }

    /// <summary>
    /// Draws two parallel edges at x = ±width/2, and acts only for StraightRun.
    /// </summary>
    public void GenerateStraightRun()
    {
        if (m_runCourse != RunCourse.StraightRun) return;

        // 描画するものをアサインする
        lineL = gameObject.transform.GetChild(0).gameObject.GetComponent<LineRenderer>();
        lineR = gameObject.transform.GetChild(1).gameObject.GetComponent<LineRenderer>();
        // 表示する
        lineL.enabled = true;
        lineR.enabled = true;
        // ラインの始点と終点を作る（ポイントは２つ固定）
        Vector3[] points = new Vector3[2];
        points[0] = new Vector3(width / 2, 0, -10);
        points[1] = new Vector3(width / 2, 0, 2000);

        // 始点終点の数はリストに何点入ってるか調べて求める
        lineL.positionCount = points.Length;
        // ラインをつなぐ
        lineL.SetPositions(points);

        // もう片方は右側なのでｘを－１倍する
        points[0] = new Vector3(-width / 2, 0, -10);
        points[1] = new Vector3(-width / 2, 0, 2000);

        lineR.positionCount = points.Length;
        lineR.SetPositions(points);
    }

    /// <summary>
    /// Returns the center-line point matching carPos and advances the test-course state as the car
    /// passes each segment end; the state only moves forward. PracticalRun and OnlyPlane return the
    /// origin.
    /// </summary>
    public static Vector3 LineMidPosition(Vector3 carPos)
    {
        Vector3 line_pos = new Vector3(0, 0, 0);
        switch (m_runCourse)
        {
            case RunCourse.TestRun:
                switch (moveType)
                {
                    case MoveType.Forward:
                        // Forward straights run along +z at x = -length*switchNum. With length
                        // 300, radiusLength 50 and width 10, the first turn starts once carPos.z
                        // passes 300 - 55 = 245.
                        line_pos = new Vector3(-length * switchNum, 0, carPos.z);
                        // The course has (positionsCount - 1) / 2 left corners; after the last one the
                        // tracker stays on the last straight.
                        if (carPos.z > length * (switchNum + 1) - radiusLength - width / 2 && switchNum < (positionsCount - 1) / 2) moveType = MoveType.TurnLeft;
                        break;
                    case MoveType.TurnLeft:
                        // The car is on the +x side of this center, so Atan's range of -90 to 90
                        // degrees is enough, and Abs keeps the point on the +z half.
                        Vector3 LeftCenterPos = new Vector3(-(radiusLength + width / 2) - length * switchNum, 0, length * (switchNum + 1) - (radiusLength + width / 2));
                        float deg1 = Mathf.Atan((carPos - LeftCenterPos).z / (carPos - LeftCenterPos).x);
                        line_pos = (radiusLength + width / 2) * new Vector3(Mathf.Cos(deg1), 0, Mathf.Abs(Mathf.Sin(deg1))) + LeftCenterPos;

                        // The corner ends when the car passes the center's x, where the road heads
                        // along -x.
                        if (carPos.x < -radiusLength - width / 2 - length * switchNum) moveType = MoveType.Left;
                        break;
                    case MoveType.Left:
                        // Leftward straight at z = length*(switchNum+1); the next corner starts
                        // radiusLength + width/2 before x = -length*(switchNum+1).
                        line_pos = new Vector3(carPos.x, 0, length * (switchNum + 1));
                        if (carPos.x < -(length * (switchNum + 1) - radiusLength - width / 2)) moveType = MoveType.TurnRight;
                        break;
                    case MoveType.TurnRight:
                        Vector3 RightCenterPos = new Vector3(-length * (1 + switchNum) + (radiusLength + width / 2), 0, length * (1 + switchNum) + (radiusLength + width / 2));
                        // The car is on the -x side of this center, so adding PI puts Atan's angle
                        // in the correct half-plane.
                        float deg2 = Mathf.Atan((carPos - RightCenterPos).z / (carPos - RightCenterPos).x) + Mathf.PI;
                        line_pos = (radiusLength + width / 2) * new Vector3(Mathf.Cos(deg2), 0, Mathf.Sin(deg2)) + RightCenterPos;
                        // Passing the center's z means the car heads along +z again; the increment
                        // moves the next Forward straight to x = -length*switchNum, for example
                        // -300 after the first pair.
                        if (carPos.z > length * (1 + switchNum) + radiusLength + width / 2)
                        {
                            moveType = MoveType.Forward;
                            switchNum++;
                        }
                        break;
                }
                break;
            case RunCourse.StraightRun:
                // The straight course is centered on x = 0.
                line_pos = new Vector3(0, 0, carPos.z);
                break;
        }

        return line_pos;
    }

    public enum RunCourse
    {
        TestRun,
        PracticalRun,
        StraightRun,
        OnlyPlane
    }
}
