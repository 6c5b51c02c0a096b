/*
 * Builds and animates guide markers that follow a car along the z axis. Start lets each enabled
 * style clone its prefab twenty times at 5-unit spacing and sorts the clones into per-side lists.
 * Update then runs FlowControl every frame, which keeps markers on the lane by projecting the
 * car's heading forward to each marker's depth, offsetting by half of width and clamping to the
 * lane edges. A marker that falls behind the car jumps 100 units ahead, so the same clones keep
 * recycling. ColorControl optionally fades markers, and RoadLineSetUp optionally strings spheres
 * along two road lines found in the scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlowWriter : MonoBehaviour
{
    /// <summary>
    /// Prefab cloned for every line marker; the code reads its LineRenderer, and also its Renderer
    /// when color fading is on.
    /// </summary>
    [SerializeField] GameObject flowOriginal;
    /// <summary>
    /// Cloned by Sphere1SetUp and RoadLineSetUp; RoadLineSetUp changes its layer, which affects
    /// only clones made after that.
    /// </summary>
    [SerializeField] GameObject sphereOriginal;
    [SerializeField] GameObject cylinderOriginal;
    /// <summary>
    /// Inspector toggles; a style whose flag is off returns early from its SetUp, so its lists stay
    /// empty and FlowControl's loops over them do nothing.
    /// </summary>
    [SerializeField] bool isFlow1Active = false;
    List<GameObject> flowObjList = new List<GameObject>();
    [SerializeField] bool isFlow2Active = false;
    List<GameObject> rightFlowObjList = new List<GameObject>();
    List<GameObject> leftFlowObjList = new List<GameObject>();
    [SerializeField] bool isFlow3Active = false;
    List<GameObject> rightFlow3ObjList = new List<GameObject>();
    List<GameObject> leftFlow3ObjList = new List<GameObject>();
    [SerializeField] bool isSphere1Active = false;
    List<GameObject> rightSphereObjList = new List<GameObject>();
    List<GameObject> leftSphereObjList = new List<GameObject>();
    [SerializeField] bool isFlow4Active = false;
    List<GameObject> rightFlow4ObjList = new List<GameObject>();
    List<GameObject> leftFlow4ObjList = new List<GameObject>();
    [SerializeField] bool isFlow5Active = false;
    List<GameObject> rightFlow5ObjList = new List<GameObject>();
    List<GameObject> leftFlow5ObjList = new List<GameObject>();
    [SerializeField] bool isColorChanged = false;

    /// <summary>
    /// Spacing between the left and right marker before clamping; each side sits width / 2 from the
    /// projected car path.
    /// </summary>
    [SerializeField] float width;
    /// <summary>
    /// Lane edges, set in Start to plus and minus half of LineWidthController.width; every
    /// projected x is clamped into this range.
    /// </summary>
    float rightLinePos;
    float leftLinePos;
    /// <summary>
    /// flowLengthY is the height of the vertical Flow3 bars, flowLengthZ the length of the Flow4
    /// segments along z.
    /// </summary>
    float flowLengthY;
    float flowLengthZ;
    float height;
    [SerializeField] bool isLineOverDot = false;
    CarUserControl carUserControl;

    GameObject roadLineObj;
    string roadLine = "RoadLine";
    LineRenderer lineL, lineR;

    /// <summary>
    /// Recycling jump; twenty markers 5 units apart span 100 units, so a jumped marker lands one
    /// step past the farthest one and spacing is kept.
    /// </summary>
    int loopFlowDis;

    int lineLCount, lineRCount;

    void Start()
    {
        height = 0.0f;
        loopFlowDis = 100;
        // Read once, so later changes to LineWidthController.width do not move the clamp limits.
        rightLinePos = LineWidthController.width / 2.0f;
        leftLinePos = -LineWidthController.width / 2.0f;

        flowLengthY = 2.0f;
        flowLengthZ = 2.0f;

        // FlowControl and ColorControl read this every frame; a scene without a CarUserControl
        // leaves it null.
        carUserControl = FindObjectOfType<CarUserControl>();

        // Each pass creates marker i for every enabled style, giving twenty per list.
        for (int i = 0; i < 20; i++)
        {
            Flow1SetUp(i);
            Flow2SetUp(i);    
            Flow3SetUp(i);
            Flow4SetUp(i);
            Sphere1SetUp(i);
        }

        RoadLineSetUp();
    }

    // Update is called once per frame
    void Update()
    {
        FlowControl();
    }   

    /// <summary>
    /// Places one full-width line at z = 2.5 + 5(i + 1), so 7.5 to 102.5, half a step ahead of the
    /// styles spawned at 5 to 100.
    /// </summary>
    void Flow1SetUp(int i)
    {
        // Instantiate Objects
        if (!isFlow1Active) 
            return;

        GameObject flowObj = Instantiate(flowOriginal, new Vector3(0.0f, 0.0f, 2.5f + 5 * (i + 1)), new Quaternion(0f, 0f, 0f, 0f));
        LineRenderer lineRenderer = flowObj.GetComponent<LineRenderer>();
        Vector3[] linePos = new Vector3[2] {
        new Vector3(-width / 2.0f, 0.0f, 0.0f), 
        new Vector3(width / 2.0f, 0.0f, 0.0f)
        };
        lineRenderer.SetPositions(linePos);
        flowObjList.Add(flowObj);        
    }

    /// <summary>
    /// Every marker x uses dz * forward.x / forward.z + car.x ± width / 2, the point on the car's
    /// heading line at the marker's depth, shifted by half of width. Example: car at x 0, forward.x
    /// / forward.z = 0.1, dz = 10, width = 3 gives 1 + 1.5 = 2.5 on the right and 1 - 1.5 = -0.5 on
    /// the left; with lane edges at ±2 the right one clamps to 2.
    /// </summary>
    void FlowControl()
    {
        // 물결치는 듯한 움직임 구현
        foreach (GameObject flowObj in flowObjList)
        {
            // Flow1 recycles before drawing, so a jumped line is shaped for its new depth in the
            // same frame.
            if (flowObj.transform.position.z - carUserControl.transform.position.z < 0.0f)
                flowObj.transform.position += new Vector3(0.0f, 0.0f, loopFlowDis);
            
            Vector3 flowDisVec = flowObj.transform.position - carUserControl.transform.position;
            Vector3 carForward = carUserControl.transform.forward;
            LineRenderer lineRenderer = flowObj.GetComponent<LineRenderer>();

            // y = ±width / 2 + x 적용
            float rightLinePoint = Mathf.Clamp(flowDisVec.z * carForward.x / carForward.z 
                + width / 2.0f + carUserControl.transform.position.x, leftLinePos, rightLinePos);
            float leftLinePoint = Mathf.Clamp(flowDisVec.z * carForward.x / carForward.z
                - width / 2.0f + carUserControl.transform.position.x, leftLinePos, rightLinePos);

            // Only x changes; both ends stay at local y and z 0, spanning the projected right to
            // left edge.
            Vector3[] linePos = new Vector3[2] {
            new Vector3(rightLinePoint, 0.0f, 0.0f),
            new Vector3(leftLinePoint, 0.0f, 0.0f)
            };

            lineRenderer.SetPositions(linePos);
            ColorControl(flowObj);
        }

        // Flow2 right side: draws from the fixed right lane edge to the projected right point, so
        // the line shrinks as the car's path nears the edge.
        foreach (GameObject flowObj in rightFlowObjList)
        {
            Vector3 flowDisVec = flowObj.transform.position - carUserControl.transform.position;
            Vector3 carForward = carUserControl.transform.forward;
            var lineRenderer = flowObj.GetComponent<LineRenderer>();

            // y = ±width / 2 + x 적용
            float rightLinePoint = Mathf.Clamp(flowDisVec.z * carForward.x / carForward.z
                + width / 2.0f + carUserControl.transform.position.x, leftLinePos, rightLinePos);

            Vector3[] linePos = new Vector3[2] {
            new Vector3(rightLinePos, 0.0f, 0.0f),
            new Vector3(rightLinePoint, 0.0f, 0.0f)
            };
            lineRenderer.SetPositions(linePos);

            // Other styles recycle after drawing, so a jumped marker keeps the old shape until the
            // next frame.
            if (flowDisVec.z < 0.0f)
                flowObj.transform.position += new Vector3(0.0f, 0.0f, loopFlowDis);
            ColorControl(flowObj);
        }

        // Mirror of the right side, running from the left lane edge to the projected left point.
        foreach (GameObject flowObj in leftFlowObjList)
        {
            Vector3 flowDisVec = flowObj.transform.position - carUserControl.transform.position;
            Vector3 carForward = carUserControl.transform.forward;
            var lineRenderer = flowObj.GetComponent<LineRenderer>();

            // y = ±width / 2 + x 적용
            float leftLinePoint = Mathf.Clamp(flowDisVec.z * carForward.x / carForward.z
                - width / 2.0f + carUserControl.transform.position.x, leftLinePos, rightLinePos);

            Vector3[] linePos = new Vector3[2] {
            new Vector3(leftLinePos, 0.0f, 0.0f),
            new Vector3(leftLinePoint, 0.0f, 0.0f)
            };
            lineRenderer.SetPositions(linePos);

            if (flowDisVec.z < 0.0f)
                flowObj.transform.position += new Vector3(0.0f, 0.0f, loopFlowDis);
            ColorControl(flowObj);
        }

        // Flow3: a vertical bar of flowLengthY at the projected point; this loop does not call
        // ColorControl, Flow3SetUp applies it once at creation.
        foreach (GameObject flowObj in rightFlow3ObjList)
        {
            Vector3 flowDisVec = flowObj.transform.position - carUserControl.transform.position;
            Vector3 carForward = carUserControl.transform.forward;
            var lineRenderer = flowObj.GetComponent<LineRenderer>();


            // y = ±width / 2 + x 적용
            float rightLinePoint = Mathf.Clamp(flowDisVec.z * carForward.x / carForward.z 
                + width / 2.0f + carUserControl.transform.position.x, leftLinePos, rightLinePos);

            Vector3[] linePos = new Vector3[2] {
            new Vector3(rightLinePoint, 0.0f, 0.0f),
            new Vector3(rightLinePoint, flowLengthY, 0.0f)
            };
            lineRenderer.SetPositions(linePos);

            if (flowDisVec.z < 0.0f)
                flowObj.transform.position += new Vector3(0.0f, 0.0f, loopFlowDis);
        }
        
        foreach (GameObject flowObj in leftFlow3ObjList)
        {
            Vector3 flowDisVec = flowObj.transform.position - carUserControl.transform.position;
            Vector3 carForward = carUserControl.transform.forward;
            var lineRenderer = flowObj.GetComponent<LineRenderer>();

            // y = x - width / 2 적용
            float leftLinePoint = Mathf.Clamp(flowDisVec.z * carForward.x / carForward.z
                - width / 2.0f + carUserControl.transform.position.x, leftLinePos, rightLinePos);

            Vector3[] linePos = new Vector3[2] {
            new Vector3(leftLinePoint, 0.0f, 0.0f),
            new Vector3(leftLinePoint, flowLengthY, 0.0f)
            };
            lineRenderer.SetPositions(linePos);

            if (flowDisVec.z < 0.0f)
                flowObj.transform.position += new Vector3(0.0f, 0.0f, loopFlowDis);
        }
        
        // Spheres have no LineRenderer, so the object itself is moved in world x while its y and z
        // are kept.
        foreach (GameObject flowObj in leftSphereObjList)
        {
            Vector3 flowDisVec = flowObj.transform.position - carUserControl.transform.position;
            Vector3 carForward = carUserControl.transform.forward;

            // y = x - width / 2 적용
            float leftLinePoint = Mathf.Clamp(flowDisVec.z * carForward.x / carForward.z
                - width / 2.0f + carUserControl.transform.position.x, leftLinePos, rightLinePos);

            flowObj.transform.position = new Vector3(leftLinePoint, flowObj.transform.position.y, flowObj.transform.position.z);

            if (flowDisVec.z < 0.0f)
                flowObj.transform.position += new Vector3(0.0f, 0.0f, loopFlowDis);
        }

        
        foreach (GameObject flowObj in rightSphereObjList)
        {
            Vector3 flowDisVec = flowObj.transform.position - carUserControl.transform.position;
            Vector3 carForward = carUserControl.transform.forward;

            // y = x + width / 2 적용
            float rightLinePoint = Mathf.Clamp(flowDisVec.z * carForward.x / carForward.z
                + width / 2.0f + carUserControl.transform.position.x, leftLinePos, rightLinePos);

            flowObj.transform.position = new Vector3(rightLinePoint, flowObj.transform.position.y, flowObj.transform.position.z);

            if (flowDisVec.z < 0.0f)
                flowObj.transform.position += new Vector3(0.0f, 0.0f, loopFlowDis);
        }

        // Flow4: a segment of length flowLengthZ along z whose ends shift by ±(flowLengthZ / 2) *
        // forward.x / forward.z in x, tilting it to the car's heading. Example: flowLengthZ 2,
        // ratio 0.1 gives ends at x - 0.1, z -1 and x + 0.1, z +1.
        foreach (GameObject flowObj in rightFlow4ObjList)
        {
            Vector3 flowDisVec = flowObj.transform.position - carUserControl.transform.position;
            Vector3 carForward = carUserControl.transform.forward;
            var lineRenderer = flowObj.GetComponent<LineRenderer>();

            // y = x + width / 2 적용
            float rightLinePoint = Mathf.Clamp(flowDisVec.z * carForward.x / carForward.z
                + width / 2.0f + carUserControl.transform.position.x, leftLinePos, rightLinePos);

            Vector3[] linePos = new Vector3[2] {
            new Vector3(rightLinePoint - flowLengthZ / 2.0f * carForward.x / carForward.z, 0.0f, -flowLengthZ / 2.0f),
            new Vector3(rightLinePoint + flowLengthZ / 2.0f * carForward.x / carForward.z, 0.0f, flowLengthZ / 2.0f)
            };
            lineRenderer.SetPositions(linePos);

            if (flowDisVec.z < 0.0f)
                flowObj.transform.position += new Vector3(0.0f, 0.0f, loopFlowDis);
        }

        foreach (GameObject flowObj in leftFlow4ObjList)
        {
            Vector3 flowDisVec = flowObj.transform.position - carUserControl.transform.position;
            Vector3 carForward = carUserControl.transform.forward;
            var lineRenderer = flowObj.GetComponent<LineRenderer>();

            // y = x - width / 2 적용
            float leftLinePoint = Mathf.Clamp(flowDisVec.z * carForward.x / carForward.z
                - width / 2.0f + carUserControl.transform.position.x, leftLinePos, rightLinePos);

            Vector3[] linePos = new Vector3[2] {
            new Vector3(leftLinePoint - flowLengthZ / 2.0f * carForward.x / carForward.z, 0.0f, -flowLengthZ / 2.0f),
            new Vector3(leftLinePoint + flowLengthZ / 2.0f * carForward.x / carForward.z, 0.0f, flowLengthZ / 2.0f)
            };
            lineRenderer.SetPositions(linePos);

            if (flowDisVec.z < 0.0f)
                flowObj.transform.position += new Vector3(0.0f, 0.0f, loopFlowDis);
        }
    }

    /// <summary>
    /// Mathf.Pow(-1, j) picks the side: j 0 gives ends at -2.75 and -1 for the left list, j 1 gives
    /// 2.75 and 1 for the right list; FlowControl overwrites both ends on its first frame.
    /// </summary>
    void Flow2SetUp(int i)
    {
        // Instantiate Objects
        if (!isFlow2Active)
            return;

        for (int j = 0; j < 2; j++)
        {
            GameObject flowObj = Instantiate(flowOriginal, new Vector3(0.0f, height, 5 * (i + 1)), new Quaternion(0f, 0f, 0f, 0f));
            LineRenderer lineRenderer = flowObj.GetComponent<LineRenderer>();
            Vector3[] linePos = new Vector3[2] {
            new Vector3(-2.75f * Mathf.Pow(-1, j), 0.0f, 0.0f),
            new Vector3(-1 * Mathf.Pow(-1, j), 0.0f, 0.0f)
            };
            lineRenderer.SetPositions(linePos);

            if (j == 0)
                leftFlowObjList.Add(flowObj);
            else
                rightFlowObjList.Add(flowObj);
        }
    }

    void Flow3SetUp(int i)
    {
        // Instantiate Objects
        if (!isFlow3Active)
            return;

        // j 0 puts the bar at -width / 2 in the left list, j 1 at +width / 2 in the right list.
        for (int j = 0; j < 2; j++)
        {
            GameObject flowObj = Instantiate(flowOriginal, new Vector3(0.0f, 0.0f, 5 * (i + 1)), new Quaternion(0f, 0f, 0f, 0f));
            LineRenderer lineRenderer = flowObj.GetComponent<LineRenderer>();
            Vector3[] linePos = new Vector3[2] {
            new Vector3(-width / 2.0f * Mathf.Pow(-1, j), 0.0f, 0.0f),
            new Vector3(-width / 2.0f * Mathf.Pow(-1, j), flowLengthY, 0.0f)
            };
            lineRenderer.SetPositions(linePos);

            if (j == 0)
                leftFlow3ObjList.Add(flowObj);
            else
                rightFlow3ObjList.Add(flowObj);

            // Only place Flow3 markers get colored; their alpha is fixed at spawn-time distances.
            ColorControl(flowObj);
        }
    }

    void Flow4SetUp(int i)
    {
        // Instantiate Objects
        if (!isFlow4Active)
            return;

        // Same side choice as Flow3; the segment runs from +flowLengthZ / 2 to -flowLengthZ / 2
        // until FlowControl redraws it tilted.
        for (int j = 0; j < 2; j++)
        {
            GameObject flowObj = Instantiate(flowOriginal, new Vector3(0.0f, 0.0f, 5 * (i + 1)), new Quaternion(0f, 0f, 0f, 0f));
            LineRenderer lineRenderer = flowObj.GetComponent<LineRenderer>();
            Vector3[] linePos = new Vector3[2] {
            new Vector3(-width / 2.0f * Mathf.Pow(-1, j), 0.0f, flowLengthZ / 2.0f),
            new Vector3(-width / 2.0f * Mathf.Pow(-1, j), 0.0f, -flowLengthZ / 2.0f)
            };
            lineRenderer.SetPositions(linePos);

            if (j == 0)
                leftFlow4ObjList.Add(flowObj);
            else
                rightFlow4ObjList.Add(flowObj);
        }
    }

    void Sphere1SetUp(int i)
    {
        // Instantiate Objects
        if (!isSphere1Active)
            return;

        // Unlike the line styles, j 0 gives +width / 2 and goes to the right list, j 1 to the left
        // list.
        for (int j = 0; j < 2; j++)
        {
            GameObject flowObj = Instantiate(sphereOriginal, new Vector3(width / 2.0f * Mathf.Pow(-1, j), 0.0f, 5 * (i + 1)), new Quaternion(0f, 0f, 0f, 0f));
            if (j == 1)
                leftSphereObjList.Add(flowObj);
            else
                rightSphereObjList.Add(flowObj);
        }
    }

    /// <summary>
    /// Alpha is heightAlpha * distanceAlpha, written back into the renderer's material color with
    /// rgb kept. Markers nearer than 30 units fade by (dz / 30)^4: dz 15 gives 0.0625, dz 30 or
    /// more gives 1. While the car's own |x| is inside the lane edge, heightAlpha is 0.1 + (|x| /
    /// edge)^0.7: at the center 0.1, with edge 2 and x 1 about 0.72; outside it stays 1.
    /// </summary>
    void ColorControl(GameObject obj)
    {
        if (!isColorChanged)
            return;

        float distanceAlpha = 1.0f;
        float heightAlpha = 1.0f;

        float maxLenFade = 30.0f;

        Color color = obj.GetComponent<Renderer>().material.color;

        Vector3 position = carUserControl.transform.position;
        Vector3 distance = obj.transform.position - position;

        if (distance.z < maxLenFade)
            distanceAlpha = Mathf.Pow(distance.z / maxLenFade, 4); // Alpha: 0.0f ~ 1.0f based on distance.z
        else
            distanceAlpha = 1.0f;

        // Uses the car's x, not the marker's, so all markers share this factor in a frame.
        if (Mathf.Abs(position.x) < rightLinePos)
            heightAlpha = 0.1f + Mathf.Pow(Mathf.Abs(position.x) / rightLinePos, 0.7f);

        Color applyColor = new Color(color.r, color.g, color.b, heightAlpha * distanceAlpha);

        obj.GetComponent<Renderer>().material.color = applyColor;
    }

    /// <summary>
    /// Finds the object named by roadLine and takes its first child as lineL and its second as
    /// lineR; it must have both children with LineRenderers.
    /// </summary>
    void RoadLineSetUp()
    {
        // Instantiate Objects
        if (!isLineOverDot)
            return;

        roadLineObj = GameObject.Find(roadLine);
        lineL = roadLineObj.transform.GetChild(0).gameObject.GetComponent<LineRenderer>();
        lineR = roadLineObj.transform.GetChild(1).gameObject.GetComponent<LineRenderer>();
        
        // Segments run from point i to i + 1, so a line with fewer than two points gets no
        // spheres.
        lineRCount = lineR.positionCount;
        lineLCount = lineL.positionCount;

        // Set before the loops so every sphere cloned below is on layer 8; Sphere1 spheres,
        // already created in Start, are not changed here.
        sphereOriginal.layer = 8;

        float amount = 1.0f;
        Vector3 pos = new Vector3(0, 0, 0);

        // LineL Trans
        for (int i = 0; i < lineLCount - 1; i++)
        {
            //Direction of Vector from point1 to point2
            Vector3 dir = lineL.GetPosition(i + 1) - lineL.GetPosition(i);

            // Restarts at each segment's first point; with a step of 1, a segment 3.5 long gets
            // spheres at 0, 1, 2 and 3, and at 4 the dot test turns positive and ends the loop.
            pos = lineL.GetPosition(i);

            // Loops while pos is between the two points (dot ≤ 0), placing a sphere every 1 unit
            // and 1 unit above the line; coincident points give a zero direction and place none.
            while(dir.magnitude > 0 && Vector3.Dot(lineL.GetPosition(i) - pos, lineL.GetPosition(i + 1) - pos) <= 0)
            {
                // Spheres are parented to this object and are never moved or recycled afterwards.
                Instantiate(sphereOriginal, pos + new Vector3(0, 1, 0), new Quaternion(0f, 0f, 0f, 0f), gameObject.transform);
                pos += dir.normalized * amount;
            }
        }

        // Same stepping for the second road line.
        for (int i = 0; i < lineRCount - 1; i++)
        {
            //Direction of Vector from point1 to point2
            Vector3 dir = lineR.GetPosition(i + 1) - lineR.GetPosition(i);

            pos = lineR.GetPosition(i);

            while (dir.magnitude > 0 && Vector3.Dot(lineR.GetPosition(i) - pos, lineR.GetPosition(i + 1) - pos) <= 0)
            {
                Instantiate(sphereOriginal, pos + new Vector3(0, 1, 0), new Quaternion(0f, 0f, 0f, 0f), gameObject.transform);
                pos += dir.normalized * amount;
            }
        }
    }
}
