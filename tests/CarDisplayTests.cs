/*
 * Checks how ObjectDirector shows a small car model in each display mode, and how SelectMaterial
 * repaints body parts. Model builds the scene, hands the private settings to Engine.Set by name
 * and runs one zero-length frame. Each test then changes settings and steps again, so the
 * director's work is seen only through layers, active flags, line and square placement, and
 * material colours. The fields keep the built objects so the tests can read them after each frame.
 */
using UnityEngine;
using System.Linq;
using Xunit;

public class CarDisplayTests : SceneTest
{
    ObjectDirector m_director;
    GameObject m_parentLines, m_front, m_panel, m_body, m_glass, m_seat, m_wheel;
    LineRenderer m_line;
    Transform[] m_squares;
    Material m_material;

    /// <summary>
    /// Returns a new named object under parent; the names and nesting built with it form the car
    /// model the tests expect.
    /// </summary>
    GameObject Child(string name, Transform parent)
    {
        var obj = new GameObject(name);
        obj.transform.parent = parent;
        return obj;
    }

    /// <summary>
    /// Every part carries an ObjectManager and a Renderer holding the one m_material, so a change
    /// to that material's alpha shows on all parts. The outline flag decides which parts
    /// OutlineMesh moves to layer 10.
    /// </summary>
    ObjectManager Part(string name, bool isOutlineOn)
    {
        ObjectManager part = Child(name, m_director.transform).AddComponent<ObjectManager>();
        part.gameObject.AddComponent<Renderer>().sharedMaterial = m_material;
        Engine.Set(part, "isOutlineOn", isOutlineOn);
        return part;
    }

    // The car model in edit mode: ParentLines beside the director, the parts below it.
    void Model(string mode)
    {
        // Car holds ParentLines and Director as siblings, and the line runs from the origin to z
        // 3, so the asserted line and square values come from the director alone.
        var car = new GameObject("Car");
        m_parentLines = Child("ParentLines", car.transform);
        m_line = Child("Line", m_parentLines.transform).AddComponent<LineRenderer>();
        m_line.SetPositions(new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 3) });
        m_squares = Enumerable.Range(1, 4).Select(i => Child("Square" + i, m_parentLines.transform).transform).ToArray();
        m_director = Child("Director", car.transform).AddComponent<ObjectDirector>();
        m_material = new Material(Shader.Find("Standard"));
        m_front = Child("front", m_director.transform);
        m_panel = Child("interior_panel", m_director.transform);
        m_body = Part("Body", true).gameObject;
        m_glass = Part("Glass", false).gameObject;
        m_seat = Child("Seat", m_glass.transform);
        // Seat sits under Glass and Wheel under Body, each with a tag, so the visibility checks
        // cover tagged grandchildren of the director as well as its direct children.
        m_seat.tag = "ActiveSetting";
        m_wheel = Child("Wheel", m_body.transform);
        m_wheel.tag = "Wheel";
        Engine.Set(m_director, "m_model", mode);
        // 0.3 is the alpha that TransParent must write into the shared material.
        Engine.Set(m_director, "m_colorTp", 0.3f);
        Engine.Step(0);
    }

    [Fact]
    public void OutlineMeshPutsOutlinedPartsOnTheOutlineLayerAndHidesTheRest()
    {
        Model("OutlineMesh");

        // Only the outlined part moves to layer 10; the guide lines and the tagged or interior
        // objects are hidden while front stays shown.
        Assert.Equal(10, m_body.layer);
        Assert.Equal(0, m_glass.layer);
        Assert.False(m_parentLines.activeSelf);
        Assert.True(m_front.activeSelf);
        Assert.False(m_panel.activeSelf || m_seat.activeSelf || m_wheel.activeSelf);
    }

    [Fact]
    public void OutlineBoxShowsTheLongOrShortBoxWithItsMasks()
    {
        Model("OutlineBox");
        // The long box and the masks take effect on the next frame, not when they are set.
        Engine.Set(m_director, "m_isLongBox", true);
        Engine.Set(m_director, "m_isMaskOn", new[] { true, false, true, false });
        Engine.Step(0);

        Assert.True(m_parentLines.activeSelf);
        AssertNear(new Vector3(0, 0, 0), m_line.GetPosition(0));
        // The long box moves the line end from z 3 to 6; the short box further down moves it to 1.
        AssertNear(new Vector3(0, 0, 6), m_line.GetPosition(1));
        // Each mask flag switches the square with the same index.
        Assert.Equal(new[] { true, false, true, false }, m_squares.Select(s => s.gameObject.activeSelf));
        AssertNear(new Vector3(0, 0, 4.5f), m_squares[0].position);
        AssertNear(new Vector3(0.2f, 1, 0.6f), m_squares[0].localScale);
        AssertNear(new Vector3(0, 0.4f, 7.5f), m_squares[3].position);
        // OutlineBox leaves Body on layer 0 even though its outline flag is on.
        Assert.Equal(0, m_body.layer);

        Engine.Set(m_director, "m_isLongBox", false);
        Engine.Step(0);
        AssertNear(new Vector3(0, 0, 1), m_line.GetPosition(1));
        AssertNear(new Vector3(-1, 0.4f, 2), m_squares[2].position);
        // The short box moves and shrinks the squares as well as the line.
        AssertNear(new Vector3(0.08f, 1, 0.1f), m_squares[2].localScale);
    }

    [Fact]
    public void TransparentFadesTheSharedMaterialAndDefaultShowsEverything()
    {
        Model("TransParent");
        // The glass renderer's material reads 0.3 too, because it holds the same Material object
        // as m_material.
        Assert.Equal(0.3f, m_material.color.a);
        Assert.Equal(0.3f, m_glass.GetComponent<Renderer>().sharedMaterial.color.a);
        Assert.False(m_seat.activeSelf || m_panel.activeSelf);

        Engine.Set(m_director, "m_model", "Default");
        // The wheel is asserted visible only with m_isWheelObjActive also switched on.
        Engine.Set(m_director, "m_isWheelObjActive", true);
        Engine.Step(0);
        Assert.Equal(1f, m_material.color.a);
        Assert.True(m_seat.activeSelf && m_panel.activeSelf && m_front.activeSelf && m_wheel.activeSelf);
    }

    [Fact]
    public void CarBodyGrandchildrenGetTheirOwnCopyOfTheChosenMaterial()
    {
        // SelectMaterial gets the array [old, red] and index 1, so red is the chosen material.
        var red = new Material(Shader.Find("Standard")) { color = new Color(1, 0, 0, 1) };
        var old = new Material(Shader.Find("Standard"));
        var car = Add<SelectMaterial>("Car");
        Engine.Set(car, "materials", new[] { old, red });
        Engine.Set(car, "materialNum", 1);
        // Each painted renderer starts with old on a given layer, so a changed material shows that
        // SelectMaterial reached it.
        Renderer Painted(string name, Transform parent, int layer)
        {
            var renderer = Add<Renderer>(name);
            renderer.transform.parent = parent;
            renderer.gameObject.layer = layer;
            renderer.sharedMaterial = old;
            return renderer;
        }
        Renderer shell = Painted("Shell", car.transform, 11);
        Renderer body = Painted("Body", shell.transform, 11);
        // Shell is a direct child of Car, Body and Trim are grandchildren, and only Shell and Body
        // are on layer 11.
        Renderer trim = Painted("Trim", shell.transform, 0);
        Application.isPlaying = true;
        Engine.Step(0.02f);

        // Only the layer 11 grandchild is repainted, and with a red copy rather than red itself;
        // the layer 0 grandchild and the direct child keep old.
        Assert.Equal(new Color(1, 0, 0, 1), body.sharedMaterial.color);
        Assert.NotSame(red, body.sharedMaterial);
        Assert.Same(old, trim.sharedMaterial);
        Assert.Same(old, shell.sharedMaterial);
    }
}
