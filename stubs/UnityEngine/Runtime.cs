// Plain stand-in for the Unity engine: input, time, play mode, layers and script attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode
    {
        D = 100
    }

    public static class Input
    {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static HashSet<int> buttons = new HashSet<int>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return buttons.Contains(button);
        }

        public static float GetAxis(string axisName)
        {
            // An axis that was never set gives 0 in this stub, unlike Unity, which throws an
            // ArgumentException for an axis name not set up in the input manager.
            return axes.GetValueOrDefault(axisName);
        }

        internal static void Reset()
        {
            keys.Clear();
            buttons.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Application
    {
        // Set by the host only: false in edit mode, true in play mode.
        public static bool isPlaying { get; set; }
    }

    public static class LayerMask
    {
        static List<string> s_layers;

        // Reads the layer names from ProjectSettings/TagManager.asset beside the program.
        public static string LayerToName(int layer)
        {
            if (s_layers == null)
            {
                s_layers = new List<string>();
                bool inLayers = false;
                foreach (string line in File.ReadLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset")))
                {
                    if (inLayers && !line.StartsWith("  -")) break;
                    if (inLayers) s_layers.Add(line.Substring(3).Trim());
                    inLayers |= line.Trim() == "layers:";
                }
            }
            return layer >= 0 && layer < s_layers.Count ? s_layers[layer] : "";
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped in this stub, unlike Unity, whose RangeAttribute keeps them in
        /// public min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteAlways : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }
}
