// A stand-in for the Unity engine: the player loop that the host's part drives, frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        // What Resources.Load finds, by path.
        public static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        private static bool clickPending;
        internal static string sceneToLoad;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
        }

        // Forgets every object, saved pref, resource and pending call; the active scene gets this name.
        public static void Reset(string sceneName = "")
        {
            foreach (GameObject g in GameObject.all.ToArray())
            {
                Kill(g);
            }
            routines.Clear();
            doomed.Clear();
            resources.Clear();
            PlayerPrefs.DeleteAll();
            SceneManager.Reset(sceneName);
            Time.time = 0;
            Time.deltaTime = Time.fixedDeltaTime;
            clickPending = false;
            sceneToLoad = null;
        }

        // An object kept out of the scene, with no messages, until it is instantiated.
        public static GameObject Prefab(string name, params Type[] components)
        {
            GameObject prefab = new GameObject(name, components.Where(t => t == typeof(RectTransform)).ToArray()) { prefab = true };
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
            {
                prefab.AddComponent(type);
            }
            return prefab;
        }

        // A click of the left button at this screen point, seen in the next frame.
        public static void Click(Vector2 screenPoint)
        {
            Input.mousePosition = screenPoint;
            clickPending = true;
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Input.clicked = clickPending;
            clickPending = false;
            MonoBehaviour[] starting;
            while ((starting = Scripts().Where(s => !s.started).ToArray()).Length > 0)
            {
                foreach (MonoBehaviour script in starting)
                {
                    script.started = true;
                    if (Call(script, "Start") is IEnumerator body)
                    {
                        script.StartCoroutine(body);
                    }
                }
            }
            // FixedUpdate runs exactly once per frame, while Unity runs it as many times as the
            // elapsed time calls for.
            foreach (MonoBehaviour script in Scripts().Where(s => s.started).ToArray())
            {
                Call(script, "FixedUpdate");
            }
            // Bodies move by velocity alone, without gravity or collisions, unlike Unity's
            // physics.
            foreach (Rigidbody body in Live<Rigidbody>())
            {
                Vector3 step = body.velocity * Time.fixedDeltaTime;
                body.transform.position += body.constraints == RigidbodyConstraints.FreezePositionY ? new Vector3(step.x, 0, step.z) : step;
            }
            foreach (MonoBehaviour script in Scripts().Where(s => s.started).ToArray())
            {
                Call(script, "Update");
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.owner.destroyed)
                {
                    routines.Remove(routine);
                }
                else if (routine.owner.gameObject.activeInHierarchy && Time.time >= routine.resumeAt - 1e-4f && !Advance(routine))
                {
                    routines.Remove(routine);
                }
            }
            foreach (KeyValuePair<Object, float> due in doomed.Where(d => Time.time >= d.Value - 1e-4f).ToArray())
            {
                doomed.Remove(due);
                // Only GameObjects are removed; a component passed to Destroy stays, unlike in
                // Unity.
                if (due.Key is GameObject g)
                {
                    Kill(g);
                }
            }
            Input.clicked = false;
            if (sceneToLoad != null)
            {
                string sceneName = sceneToLoad;
                sceneToLoad = null;
                foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null && !g.kept && !g.prefab).ToArray())
                {
                    Kill(g);
                }
                SceneManager.Activate(sceneName);
            }
        }

        internal static IEnumerable<T> Live<T>()
        {
            return GameObject.all.Where(g => g.inScene && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        private static IEnumerable<MonoBehaviour> Scripts() { return Live<MonoBehaviour>(); }

        internal static object Call(MonoBehaviour script, string methodName, object value = null)
        {
            MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object[] arguments = method == null || method.GetParameters().Length == 0 ? null : new[] { value };
            return method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        // Awake for the scripts of an active scene object and its children that have not had it.
        internal static void Wake(GameObject g)
        {
            if (!g.inScene || !g.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour script in g.components.OfType<MonoBehaviour>().Where(s => !s.awoken).ToArray())
            {
                script.awoken = true;
                Call(script, "Awake");
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            if (Advance(routine))
            {
                routines.Add(routine);
            }
            return new Coroutine();
        }

        private static bool Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                return false;
            }
            // A yielded Coroutine or WaitForEndOfFrame just resumes next frame. Unity instead
            // waits for the inner coroutine to finish, or resumes at the end of the same frame.
            routine.resumeAt = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj != null)
            {
                doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }
        }

        private static void Kill(GameObject g)
        {
            g.transform.parent?.children.Remove(g.transform);
            // No OnDisable or OnDestroy message is sent, unlike Unity.
            g.destroyed = true;
            GameObject.all.Remove(g);
            g.components.ForEach(c => c.destroyed = true);
            foreach (Transform child in g.transform.children.ToArray())
            {
                Kill(child.gameObject);
            }
        }

        // Copies the object with its children and components; references inside it point inside the copy.
        internal static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, copies);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    // Only public fields are copied, not private fields marked for serialisation
                    // as in Unity. UnityEvent fields are not copied at all, so persistent
                    // listeners, which Unity copies, do not carry over.
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        if (!(value is Events.UnityEvent))
                        {
                            field.SetValue(pair.Value, value is Object o && copies.ContainsKey(o) ? copies[o] : value);
                        }
                    }
                }
            }
            copy.transform.SetParent(parent, worldPositionStays);
            Wake(copy);
            return (T)copies[original];
        }

        private static GameObject Copy(GameObject source, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            if (source.transform is RectTransform rect)
            {
                ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
            }
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
                componentCopy.gameObject = copy;
                copy.components.Add(componentCopy);
                copies[component] = componentCopy;
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, copies).transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }
}
