using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host's part: builds the driving scene, draws the course in one edit-mode frame, then plays.
Engine.AddScene("Drive", () =>
{
    new GameObject("Obstacles");
    var course = new GameObject("Course").AddComponent<LineWidthController>();
    Engine.Set(course, "m_runCourseTemp", LineWidthController.RunCourse.StraightRun);
    Engine.Set(course, "widthTemp", 4f);
    Engine.Set(course, "practiceRunObj", new GameObject("PracticeRun"));
    Engine.Set(course, "guides", new GameObject("Guides"));
    var plane = new GameObject("Plane");
    plane.AddComponent<Renderer>();
    Engine.Set(course, "planeObj", plane);
    for (int i = 0; i < 2; i++)
    {
        var edge = new GameObject(i == 0 ? "LineL" : "LineR");
        edge.AddComponent<LineRenderer>();
        edge.transform.parent = course.transform;
    }

    var car = new GameObject("Car");
    car.AddComponent<Rigidbody>();
    car.AddComponent<Collider>();
    car.AddComponent<CarController>();
    car.AddComponent<CarUserControl>();

    var flowOriginal = new GameObject("Flow");
    flowOriginal.AddComponent<LineRenderer>();
    var flow = new GameObject("FlowWriter").AddComponent<FlowWriter>();
    Engine.Set(flow, "flowOriginal", flowOriginal);
    Engine.Set(flow, "isFlow1Active", true);
    Engine.Set(flow, "width", 4f);

    var meter = new GameObject("Meter").AddComponent<MeterController>();
    Engine.Set(meter, "spere", new GameObject("Needle").AddComponent<RectTransform>());
    Engine.Set(meter, "velocityText", new GameObject("Speed").AddComponent<Text>());
    new GameObject("Distance").AddComponent<Text>().gameObject.AddComponent<FarController>();

    var camera = new GameObject("Main Camera") { tag = "MainCamera" };
    camera.AddComponent<Camera>();
    camera.AddComponent<ForwardController>();
    camera.transform.position = new Vector3(0, 2, -6);
});

SceneManager.LoadScene("Drive");
Engine.Step(0);
Application.isPlaying = true;
Engine.SetAxis("Vertical", 1);
Transform carTransform = GameObject.Find("Car").transform;
Text speed = GameObject.Find("Speed").GetComponent<Text>();
Text distance = GameObject.Find("Distance").GetComponent<Text>();
for (int frame = 1; frame <= 300; frame++)
{
    if (frame == 251) Engine.SetAxis("Horizontal", 0.3f);
    Engine.Step(0.02f);
    if (frame % 50 == 0)
        System.Console.WriteLine("{0,2} s  {1,-9} {2,-6} car at {3}", frame / 50, speed.text, distance.text, carTransform.position);
}
