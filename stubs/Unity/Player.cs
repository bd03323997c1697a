// Stand-in for the Unity player, the host's part: runs frames (Awake, Start, FixedUpdate, Update,
// tweens, coroutines), sends the scripts their messages by reflection, and reads typed commands in
// place of touches and keys. A plain stand-in, not the engine.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Holoville.HOTween;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly HashSet<MonoBehaviour> Awoken = new HashSet<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> Started = new HashSet<MonoBehaviour>();
        private static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> Routines =
            new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        private static readonly List<KeyValuePair<float, Action>> Delayed = new List<KeyValuePair<float, Action>>();
        private static List<Action> _nextFrame = new List<Action>();
        private static bool _loaded;

        public static bool Quitting { get; private set; }

        /// <summary>Takes a built object and its children out of the scene, to be copied as a prefab.</summary>
        public static void Prefab(GameObject go)
        {
            Objects.Remove(go);
            foreach (var child in go.transform.Children)
                Prefab(child.gameObject);
        }

        /// <summary>Runs one frame.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            _loaded = true;
            Input.Down = Input.Pressed;
            Input.Pressed = KeyCode.None;
            var due = _nextFrame;
            _nextFrame = new List<Action>();
            foreach (var action in due)
                Guard(action);
            foreach (var b in Live())
                if (Awoken.Add(b))
                    Call(b, "Awake");
            foreach (var b in Live())
                if (b.enabled && Started.Add(b))
                    Call(b, "Start");
            // FixedUpdate runs exactly once per frame here, whatever the frame's length; Unity
            // runs it on a fixed timestep, so zero, one or several times in a frame.
            foreach (var b in Live())
                if (b.enabled)
                    Call(b, "FixedUpdate");
            foreach (var b in Live())
                if (b.enabled)
                    Call(b, "Update");
            HOTween.Step(deltaTime);
            foreach (var routine in Routines.ToArray())
            {
                var owner = routine.Key;
                if (owner.Destroyed || !owner.gameObject.activeInHierarchy)
                    Routines.Remove(routine);
                else if (Ready(routine.Value.Current) && !Advance(routine.Value))
                    Routines.Remove(routine);
            }
            foreach (var delayed in Delayed.Where(d => d.Key <= Time.time).ToList())
            {
                Delayed.Remove(delayed);
                Guard(delayed.Value);
            }
        }

        /// <summary>Plays the scene, reading commands from the reader, until quit or its end.</summary>
        public static void Run(TextReader reader)
        {
            var commands = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                    commands.Add(line);
                commands.CompleteAdding();
            }) { IsBackground = true }.Start();
            Step(0f);
            var clock = Stopwatch.StartNew();
            double last = 0, waitUntil = 0;
            while (!Quitting)
            {
                string command;
                if (clock.Elapsed.TotalSeconds >= waitUntil && commands.TryTake(out command))
                {
                    var wait = 0f;
                    Guard(() => wait = Command(command));
                    waitUntil = clock.Elapsed.TotalSeconds + wait;
                }
                else if (commands.IsCompleted)
                    Application.Quit();
                var now = clock.Elapsed.TotalSeconds;
                Step((float) (now - last));
                last = now;
                Thread.Sleep(15);
            }
        }

        /// <summary>Quits the running scene and clears it, so another can be built.</summary>
        public static void Reset()
        {
            Quit();
            foreach (var go in Objects.Where(o => o.transform.parent == null).ToList())
                Object.DestroyImmediate(go);
            Objects.Clear();
            Routines.Clear();
            Delayed.Clear();
            _nextFrame.Clear();
            HOTween.Clear();
            FB.Logout();
            Time.time = 0;
            _loaded = Quitting = false;
        }

        internal static void Quit()
        {
            foreach (var b in Live())
                Call(b, "OnApplicationQuit");
            Quitting = true;
        }

        /// <summary>Runs one typed command; for "wait", answers the seconds to wait.</summary>
        public static float Command(string line)
        {
            var words = line.Trim().Split(new[] { ' ' }, 3);
            var verb = words[0];
            if (verb == "quit")
                Application.Quit();
            if (words.Length < 2)
                return 0;
            if (verb == "wait")
                return float.Parse(words[1], CultureInfo.InvariantCulture);
            if (verb == "key")
            {
                Input.Pressed = (KeyCode) Enum.Parse(typeof(KeyCode), words[1]);
                return 0;
            }
            var go = GameObject.Find(words[1]);
            if (go == null)
                Console.WriteLine("No active object named " + words[1]);
            else if (verb == "click")
                go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
            else if (verb == "type")
                go.GetComponent<UIInput>().value = words.Length > 2 ? words[2] : string.Empty;
            else if (verb == "show")
                Show(go, string.Empty);
            return 0;
        }

        private static void Show(GameObject go, string indent)
        {
            if (!go.activeInHierarchy)
                return;
            var parts = go.Components.Select(c => c.Describe()).Where(d => d != null);
            Console.WriteLine(indent + string.Join("  ", new[] { go.name }.Concat(parts)));
            foreach (var child in go.transform.Children)
                Show(child.gameObject, indent + "  ");
        }

        private static List<MonoBehaviour> Live()
        {
            return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Components.OfType<MonoBehaviour>()).ToList();
        }

        /// <summary>Awake for the object's behaviours, at once once the scene runs.</summary>
        internal static void Wake(GameObject go)
        {
            if (!_loaded || !go.activeInHierarchy)
                return;
            foreach (var b in go.GetComponentsInChildren<MonoBehaviour>())
                if (Awoken.Add(b))
                    Call(b, "Awake");
        }

        internal static void Destroyed(Component component)
        {
            var b = component as MonoBehaviour;
            if (b != null && Awoken.Remove(b))
                Call(b, "OnDestroy");
            Started.Remove(b);
        }

        internal static void Delay(float seconds, Action action)
        {
            Delayed.Add(new KeyValuePair<float, Action>(Time.time + seconds, action));
        }

        internal static void NextFrame(Action action)
        {
            _nextFrame.Add(action);
        }

        /// <summary>Calls the behaviour's instance method of that name, if it has one; true if it had.</summary>
        internal static bool Call(MonoBehaviour b, string methodName, object value = null)
        {
            var method = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
            if (method == null)
                return false;
            Guard(() => method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { value }));
            return true;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return;
            }
            if (Advance(routine))
                Routines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            Routines.RemoveAll(r => r.Key == owner);
        }

        private static bool Advance(IEnumerator routine)
        {
            var more = false;
            Guard(() => more = routine.MoveNext());
            return more;
        }

        private static bool Ready(object instruction)
        {
            var wait = instruction as WaitForSeconds;
            var www = instruction as WWW;
            // Any yielded value other than WaitForSeconds or WWW, a nested coroutine included,
            // resumes the routine on the next frame here; Unity waits until a yielded Coroutine
            // has finished.
            return wait != null ? Time.time >= wait.Until : www == null || www.isDone;
        }

        /// <summary>An exception in a script is logged and the frame goes on, as in Unity.</summary>
        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError((e is TargetInvocationException ? e.InnerException : e).ToString());
            }
        }
    }
}
