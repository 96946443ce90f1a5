// A plain stand-in for the Unity engine: scripts, coroutines, time, scenes and the host's frame
// loop, as src/, example/ and tests/ call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        readonly List<Coroutine> coroutines = new List<Coroutine>();

        class Coroutine
        {
            public IEnumerator routine;
            public int frame;
            public float time;
            public bool stopped;
        }

        /// <summary>
        /// Runs the named IEnumerator method of this script up to its first yield at once.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            var coroutine = new Coroutine { routine = (IEnumerator)Host.Call(this, methodName) };
            coroutines.Add(coroutine);
            Run(coroutine);
        }

        public void StopAllCoroutines()
        {
            coroutines.ForEach(c => c.stopped = true);
            coroutines.Clear();
        }

        internal void ResumeCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                // A little slack keeps summed frame times from missing a wait by one frame.
                if (!coroutine.stopped && Host.frame >= coroutine.frame && Time.time >= coroutine.time - 0.0001f)
                {
                    Run(coroutine);
                }
            }
        }

        void Run(Coroutine coroutine)
        {
            bool more = false;
            try
            {
                more = coroutine.routine != null && coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            if (!more || coroutine.stopped)
            {
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.frame = Host.frame + 1;
            coroutine.time = coroutine.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime => 0.02f * timeScale;
        public static float time => (float)Host.time;
    }

    public static class Application
    {
        public static void Quit()
        {
            Host.quitRequested = true;
        }
    }

    /// <summary>
    /// What Unity keeps inside and the host needs: scenes, templates, the frame, a fresh start.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame;
        internal static double time, realTime;
        public static bool quitRequested;

        /// <summary>
        /// The objects in play: in the scene and active in the hierarchy, in creation order.
        /// </summary>
        public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeInHierarchy);

        public static void RegisterScene(int buildIndex, Action build)
        {
            scenes[buildIndex] = build;
        }

        /// <summary>
        /// Takes an object and its children out of the scene: it gets no messages and no Find
        /// returns it; only its clones play.
        /// </summary>
        public static void MakeTemplate(GameObject template)
        {
            objects.Remove(template);
            foreach (Transform child in template.transform.children)
            {
                MakeTemplate(child.gameObject);
            }
        }

        /// <summary>
        /// Empties the scene and sets time, input, preferences and sound back to their start.
        /// </summary>
        public static void Reset()
        {
            objects.ToList().ForEach(Remove);
            doomed.Clear();
            frame = 0;
            time = realTime = 0;
            Time.timeScale = 1;
            Cursor.visible = true;
            AudioListener.volume = 1;
            quitRequested = false;
            PlayerPrefs.values.Clear();
            Input.Reset();
        }

        /// <summary>
        /// One frame of 0.02 s: Awake and Start, a physics step unless time is stopped, Update,
        /// coroutines and agents, LateUpdate, then destroyed objects leave and key presses end.
        /// </summary>
        public static void RunFrame()
        {
            frame++;
            time += Time.deltaTime;
            realTime += 0.02;
            MonoBehaviour[] scripts = Scripts();
            foreach (MonoBehaviour script in scripts.Where(s => s && s.gameObject.activeInHierarchy && !s.awoken))
            {
                script.awoken = true;
                Call(script, "Awake");
            }
            foreach (MonoBehaviour script in scripts)
            {
                Ready(script);
            }
            if (Time.timeScale > 0)
            {
                Send("FixedUpdate");
                Physics.Step();
            }
            Send("Update");
            foreach (MonoBehaviour script in Scripts())
            {
                if (Ready(script))
                {
                    script.ResumeCoroutines();
                }
                else
                {
                    script.StopAllCoroutines();
                }
            }
            foreach (AI.NavMeshAgent agent in Objects.SelectMany(o => o.components.OfType<AI.NavMeshAgent>()).ToArray())
            {
                agent.Move();
            }
            Send("LateUpdate");
            doomed.ForEach(Remove);
            doomed.Clear();
            Input.pressed.Clear();
        }

        internal static void Remove(GameObject gameObject)
        {
            if (gameObject.destroyed)
            {
                return;
            }
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            gameObject.transform.children.ToList().ForEach(c => Remove(c.gameObject));
            gameObject.transform.parent = null;
        }

        static MonoBehaviour[] Scripts()
        {
            return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                if (Ready(script))
                {
                    Call(script, message);
                }
            }
        }

        internal static void Send(GameObject gameObject, string message, object argument)
        {
            foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (Ready(script))
                {
                    Call(script, message, argument);
                }
            }
        }

        /// <summary>
        /// A script in play gets Awake and Start before its first other message.
        /// </summary>
        static bool Ready(MonoBehaviour script)
        {
            if (!script || !script.gameObject.activeInHierarchy || script.gameObject.leaving)
            {
                return false;
            }
            if (!script.awoken)
            {
                script.awoken = true;
                Call(script, "Awake");
            }
            if (!script.started && script)
            {
                script.started = true;
                Call(script, "Start");
            }
            return script;
        }

        /// <summary>
        /// Calls a message found by name on the script's class or its bases, whatever its
        /// visibility; an exception is printed, as Unity's console would, and play goes on.
        /// </summary>
        internal static object Call(MonoBehaviour script, string name, params object[] arguments)
        {
            Type type = script.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public |
                        BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                }
                methods[(type, name)] = method;
            }
            try
            {
                return method?.Invoke(script, arguments.Take(method.GetParameters().Length).ToArray());
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
                return null;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, then builds the registered scene.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject gameObject in Host.objects.ToList())
            {
                Transform root = gameObject.transform;
                while (root.parent != null)
                {
                    root = root.parent;
                }
                if (!root.gameObject.kept)
                {
                    Host.Remove(gameObject);
                }
            }
            Host.scenes[sceneBuildIndex]();
        }
    }
}
