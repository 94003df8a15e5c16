// Stand-in for the Unity player loop: what the engine does between the scripts. The host program builds
// the scene in LoadScene, registers prefab templates, presses keys and steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static int frameCount;

        /// <summary>
        /// Builds the scene, then wakes it as Unity does when it loads one: Awake and OnEnable once
        /// every object exists.
        /// </summary>
        public static void LoadScene(Action build)
        {
            loading = true;
            build();
            loading = false;
            foreach (GameObject root in roots.ToArray())
            {
                Activate(root);
            }
        }

        /// <summary>
        /// Takes the object out of the scene and serves it to Resources.Load under that path.
        /// </summary>
        public static void RegisterPrefab(string path, GameObject template)
        {
            roots.Remove(template);
            prefabs[path] = template;
        }

        /// <summary>
        /// Input.GetKeyDown answers true for this key during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            keysPressed.Add(key);
        }

        public static void Frame()
        {
            frameCount++;
            // Every frame moves Time.time on by exactly FrameTime, whatever real time has passed;
            // Unity's frames vary in length.
            Time.time = frameCount * FrameTime;
            keysDown.Clear();
            keysDown.UnionWith(keysPressed);
            keysPressed.Clear();

            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray())
            {
                foreach (Component component in root.transform.GetComponentsInChildren<Component>())
                {
                    if (component is AudioSource source && source.isPlaying)
                    {
                        source.time += FrameTime;
                    }
                    else if (component is MonoBehaviour behaviour)
                    {
                        behaviours.Add(behaviour);
                    }
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.isEnabled && !behaviour.started)
                {
                    behaviour.started = true;
                    if (Send(behaviour, "Start") is IEnumerator routine)
                    {
                        behaviour.StartCoroutine(routine);
                    }
                }
            }
            // Only Start and Update are sent each frame; Unity's FixedUpdate, LateUpdate and other
            // per-frame messages are never called here.
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.isEnabled && behaviour.started)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.stopped && !coroutine.atEndOfFrame && frameCount >= coroutine.resumeFrame && Time.time >= coroutine.resumeTime)
                {
                    Step(coroutine);
                }
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.stopped && coroutine.atEndOfFrame)
                {
                    Step(coroutine);
                }
            }
            Object[] destroyed = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object obj in destroyed)
            {
                DestroyNow(obj);
            }
            coroutines.RemoveAll(coroutine => coroutine.stopped);
        }

        internal static void AddRoot(GameObject gameObject)
        {
            roots.Add(gameObject);
        }

        static bool InScene(GameObject gameObject)
        {
            Transform node = gameObject.transform;
            while (node.parent != null)
            {
                node = node.parent;
            }
            return !loading && roots.Contains(node.gameObject);
        }

        internal static void Activate(GameObject gameObject)
        {
            if (!InScene(gameObject))
            {
                return;
            }
            foreach (Component component in gameObject.components.ToArray())
            {
                Activate(gameObject, component);
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Activate(GameObject gameObject, Component component)
        {
            if (!(component is MonoBehaviour behaviour) || !gameObject.activeInHierarchy || !InScene(gameObject))
            {
                return;
            }
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (!behaviour.isEnabled && gameObject.activeInHierarchy)
            {
                behaviour.isEnabled = true;
                Send(behaviour, "OnEnable");
            }
        }

        internal static void Deactivate(GameObject gameObject)
        {
            foreach (Component component in gameObject.components.ToArray())
            {
                Disable(component);
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Deactivate(child.gameObject);
            }
        }

        static void Disable(Component component)
        {
            if (component is MonoBehaviour behaviour && behaviour.isEnabled)
            {
                behaviour.isEnabled = false;
                StopCoroutines(behaviour, null);
                Send(behaviour, "OnDisable");
            }
        }

        static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is Component component)
            {
                Disable(component);
                MarkDestroyed(component);
                component.gameObject.components.Remove(component);
                return;
            }
            var gameObject = (GameObject)obj;
            Deactivate(gameObject);
            if (gameObject.transform.parent == null)
            {
                roots.Remove(gameObject);
            }
            else
            {
                gameObject.transform.parent.children.Remove(gameObject.transform);
            }
            MarkDestroyed(gameObject);
        }

        static void MarkDestroyed(Object obj)
        {
            obj.destroyed = true;
            if (obj is MonoBehaviour behaviour && behaviour.awoken)
            {
                Send(behaviour, "OnDestroy");
            }
            if (obj is GameObject gameObject)
            {
                foreach (Component component in gameObject.components)
                {
                    MarkDestroyed(component);
                }
                foreach (Transform child in gameObject.transform.children)
                {
                    MarkDestroyed(child.gameObject);
                }
            }
        }

        /// <summary>
        /// Calls a method by name on the most derived declaration, private ones of base classes too;
        /// an exception is logged, as Unity does, and the game goes on.
        /// </summary>
        internal static object Send(MonoBehaviour behaviour, string methodName, params object[] arguments)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, methodName), out MethodInfo method))
            {
                for (Type declaring = type; method == null && declaring != typeof(MonoBehaviour); declaring = declaring.BaseType)
                {
                    foreach (MethodInfo candidate in declaring.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (method == null && candidate.Name == methodName && candidate.GetParameters().Length <= 1)
                        {
                            method = candidate;
                        }
                    }
                }
                methods[(type, methodName)] = method;
            }
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { arguments.Length > 0 ? arguments[0] : null });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (coroutine.owner == owner && (methodName == null || coroutine.methodName == methodName))
                {
                    coroutine.stopped = true;
                }
            }
        }

        static void Step(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.routine.MoveNext())
                {
                    coroutine.stopped = true;
                    return;
                }
            }
            catch (Exception e)
            {
                coroutine.stopped = true;
                Debug.LogError(e.ToString());
                return;
            }
            // Any other yielded value, including a nested IEnumerator or a started Coroutine, just
            // waits one frame here; Unity waits for such a nested routine to finish.
            object current = coroutine.routine.Current;
            coroutine.atEndOfFrame = current is WaitForEndOfFrame;
            coroutine.resumeFrame = frameCount + 1;
            coroutine.resumeTime = current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }
    }
}
