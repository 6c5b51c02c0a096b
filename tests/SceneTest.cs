using UnityEngine;
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from an empty engine; the stand-in is static, so tests run one at a time.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Clear();
    }

    /// <summary>The player's car, as the driving scene has it.</summary>
    protected static GameObject Car()
    {
        var car = new GameObject("Car");
        car.AddComponent<Rigidbody>();
        car.AddComponent<CarController>();
        car.AddComponent<CarUserControl>();
        return car;
    }

    protected static T Add<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    protected static string Printed(Action run)
    {
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            run();
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    protected static void AssertNear(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);
    }
}
