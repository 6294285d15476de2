// A stand-in for the Unity engine: the UI, events, event system and scene management that the scripts use.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;

        /// <summary>
        /// Ignores eventData and checks only interactable, unlike Unity's Button, which also needs
        /// the button active and enabled and a left-button click in eventData.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class Scrollbar : Behaviour { }

    public class ScrollRect : Behaviour
    {
        public Scrollbar horizontalScrollbar;
    }

    public class GraphicRaycaster : Behaviour
    {
        // The active graphics under this canvas whose rectangle, in screen pixels, holds the pointer.
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            foreach (Graphic graphic in GetComponentsInChildren<Graphic>())
            {
                if (graphic.enabled && graphic.transform is RectTransform rect
                    && System.Math.Abs(eventData.position.x - rect.position.x) <= rect.sizeDelta.x / 2
                    && System.Math.Abs(eventData.position.y - rect.position.y) <= rect.sizeDelta.y / 2)
                {
                    resultAppendList.Add(new RaycastResult { gameObject = graphic.gameObject });
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }

        public static bool operator ==(Scene a, Scene b) { return a.name == b.name; }
        public static bool operator !=(Scene a, Scene b) { return a.name != b.name; }
        public override bool Equals(object other) { return other is Scene s && this == s; }
        public override int GetHashCode() { return name.GetHashCode(); }
    }

    public static class SceneManager
    {
        private static string activeScene = "";

        // Raised when a loaded scene becomes the active one: the host builds it then.
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { name = activeScene }; }

        /// <summary>
        /// Returns a scene with the given name whether or not it is loaded, whereas Unity's
        /// GetSceneByName searches only loaded scenes and otherwise gives an invalid one.
        /// </summary>
        public static Scene GetSceneByName(string name) { return new Scene { name = name }; }

        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) { Host.sceneToLoad = sceneName; }

        internal static void Activate(string sceneName)
        {
            activeScene = sceneName;
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Reset(string sceneName)
        {
            activeScene = sceneName;
            sceneLoaded = null;
        }
    }
}
