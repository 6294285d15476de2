// A stand-in for the Unity engine: time, input, saved prefs, resources and the built-in components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        // The frame's length; the host's part may set it to play at another frame rate.
        public static float deltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Fixed at 0.02 and read-only here, while Unity lets scripts set it.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float time { get; internal set; }
    }

    public static class Input
    {
        internal static bool clicked;
        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only button 0 ever reports a press here, while Unity reports the other buttons as well.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && clicked; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 800 by 600 screen, where Unity gives the real window size.
        /// </summary>
        public static int width { get { return 800; } }
        public static int height { get { return 600; } }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Held in memory only, so prefs last until the process ends or Host.Reset runs, while
        /// Unity saves them between runs.
        /// </summary>
        private static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }

        public static void SetInt(string key, int value) { prefs[key] = value; }

        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

        public static void SetString(string key, string value) { prefs[key] = value; }

        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return Host.resources.TryGetValue(path, out Object o) ? o as T : null; }
    }

    public class YieldInstruction { }

    public class Coroutine : YieldInstruction { }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class TextAreaAttribute : Attribute { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Canvas : Behaviour { }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public struct LayerMask
    {
        private static readonly List<string> names = new List<string> { "Default" };

        public static int NameToLayer(string layerName)
        {
            // An unknown name is added here as a new layer, whereas Unity returns -1 for a layer
            // that is not defined.
            if (!names.Contains(layerName))
            {
                names.Add(layerName);
            }
            return names.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) { return layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n)); }
    }

    // Orthographic: a screen's height spans twice orthographicSize.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main { get { return Host.Live<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float unit = orthographicSize * 2 / Screen.height;
            Vector3 offset = new Vector3((position.x - Screen.width / 2f) * unit, (position.y - Screen.height / 2f) * unit, 0);
            return new Ray(transform.position + transform.rotation * offset, transform.forward);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float height = orthographicSize * 2, width = height * Screen.width / Screen.height;
            return new Vector3(local.x / width + 0.5f, local.y / height + 0.5f, local.z);
        }
    }

    public static class Physics
    {
        // The nearest hit on the active box colliders of the mask's layers.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (BoxCollider collider in Host.Live<BoxCollider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                Bounds box = collider.bounds;
                float enter = 0, exit = maxDistance;
                for (int i = 0; i < 3; i++)
                {
                    float near = (box.min[i] - ray.origin[i]) / ray.direction[i], far = (box.max[i] - ray.origin[i]) / ray.direction[i];
                    if (float.IsNaN(near) || float.IsNaN(far))
                    {
                        continue;
                    }
                    enter = Math.Max(enter, Math.Min(near, far));
                    exit = Math.Min(exit, Math.Max(near, far));
                }
                if (enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hitInfo.point = ray.origin + ray.direction * enter;
                }
            }
            return nearest != float.MaxValue;
        }
    }

    public enum RigidbodyConstraints { None = 0, FreezePositionY = 4 }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public RigidbodyConstraints constraints;
    }

    public class Collider : Component
    {
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Centred on the transform, with no center offset, rotation or scale, unlike Unity's
        /// bounds for a box collider.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.position, size); } }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts = new ContactPoint[0];
        public Transform transform { get { return gameObject.transform; } }
    }

    public class Renderer : Component
    {
        public Bounds bounds;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, while in Unity it turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public struct AnimatorStateInfo
    {
        private readonly string state;

        internal AnimatorStateInfo(string state) { this.state = state; }

        public bool IsName(string name) { return state == name; }
    }

    // The host plays the controller's part: it sets the state, and reads the triggers that were set.
    public class Animator : Behaviour
    {
        private string state = "";
        private readonly HashSet<string> triggers = new HashSet<string>();

        public void Play(string stateName) { state = stateName; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }

        public void SetTrigger(string name) { triggers.Add(name); }

        public void ResetTrigger(string name) { triggers.Remove(name); }

        /// <summary>
        /// Reports a set trigger, not a bool parameter as in Unity. Triggers stay set until
        /// ResetTrigger, whereas Unity's transitions consume them.
        /// </summary>
        public bool GetBool(string name) { return triggers.Contains(name); }
    }

    public struct ParticleCollisionEvent
    {
        public Component colliderComponent;
    }

    public class ParticleSystem : Component
    {
        private readonly Dictionary<GameObject, List<ParticleCollisionEvent>> collisions = new Dictionary<GameObject, List<ParticleCollisionEvent>>();
        public bool isPlaying { get; private set; } = true;

        public void Stop() { isPlaying = false; }

        // The host records that a particle hit this collider of the other object.
        public void AddCollisionEvent(GameObject other, Component collider)
        {
            if (!collisions.ContainsKey(other))
            {
                collisions[other] = new List<ParticleCollisionEvent>();
            }
            collisions[other].Add(new ParticleCollisionEvent { colliderComponent = collider });
        }

        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            if (collisions.TryGetValue(go, out List<ParticleCollisionEvent> recorded))
            {
                collisionEvents.AddRange(recorded);
            }
            return collisionEvents.Count;
        }
    }
}
