// Plain stand-in for the Unity engine: the UI text, scene loading and event-system types that src/ uses.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }

        public static Scene GetSceneAt(int index)
        {
            return new Scene { name = Engine.loadedScene };
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public class EventSystem : MonoBehaviour
    {
    }
}

namespace UnityEngine.Rendering
{
    // Only here so that the namespace exists for the scripts' using directives.
    public enum ShadowCastingMode
    {
        Off,
        On
    }
}
