// Stand-in for Unity's player loop. Engine is not Unity API: it is what a host (the Player, the tests)
// calls to step frames and feed input; the rest of this file is the loop's own bookkeeping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double next;
            internal float rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame;
        static bool stepping, endOfFrame;
        internal static Vector2? click;
        internal static bool mouseHeld;
        internal static float mouseX;
        internal static Texture2D screen;

        /// <summary>The folder that Resources.Load reads from.</summary>
        public static string resourcesFolder;

        /// <summary>Every GameObject in the scene, in the order they were made.</summary>
        public static IEnumerable<GameObject> sceneObjects { get { return objects.ToArray(); } }

        [ModuleInitializer]
        internal static void RegisterEncodings() { Encoding.RegisterProvider(CodePagesEncodingProvider.Instance); }

        /// <summary>Empties the scene and starts game time again.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) Object.DestroyImmediate(go);
            routines.Clear();
            invokes.Clear();
            frame = 0;
            click = null;
            mouseHeld = false;
            mouseX = 0;
            screen = null;
            Screen.width = 1280;
            Screen.height = 720;
        }

        /// <summary>Puts a picture on the screen: what the camera shows from now on.</summary>
        public static void SetScreen(byte[] image) { screen = Texture2D.Decode(image); }

        /// <summary>Runs one frame in which the mouse clicks at a GUI point (origin top-left).</summary>
        public static void Click(float x, float y)
        {
            click = new Vector2(x, y);
            Step();
            click = null;
        }

        /// <summary>Runs one frame with the left button held while the mouse moves dx along x.</summary>
        public static void Drag(float dx)
        {
            mouseHeld = true;
            mouseX = dx;
            Step();
            mouseHeld = false;
            mouseX = 0;
        }

        public static void Step(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Step();
        }

        /// <summary>
        /// Runs Start, Update, invokes, coroutines, LateUpdate and OnGUI in that order; there is no
        /// FixedUpdate, physics or rendering step, all of which Unity's frame also runs.
        /// </summary>
        public static void Step()
        {
            frame++;
            stepping = true;
            foreach (var c in Live())
            {
                if (c.started) continue;
                c.started = true;
                Send(c, "Start");
            }
            foreach (var c in Live()) Send(c, "Update");
            foreach (var i in invokes.ToArray())
            {
                if (i.owner.destroyed) invokes.Remove(i);
                else if (Time.time + 1e-6 >= i.next)
                {
                    i.next += i.rate;
                    Send(i.owner, i.method);
                }
            }
            Resume(false);
            foreach (var c in Live()) Send(c, "LateUpdate");
            // OnGUI is sent once a frame here, while Unity can call it several times a frame, once
            // for each GUI event.
            foreach (var c in Live()) Send(c, "OnGUI");
            endOfFrame = true;
            Resume(true);
            endOfFrame = stepping = false;
        }

        static IEnumerable<Behaviour> Live()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>()
                .Where(b => b.enabled).ToArray().Where(b => !b.destroyed);
        }

        internal static void Wake(GameObject go)
        {
            if (!go.inScene || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
            {
                if (c.awoken || c.destroyed) continue;
                c.awoken = true;
                Send(c, "Awake");
            }
            foreach (var child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            }
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message as Unity does: an exception is logged and ends that call only.</summary>
        internal static object Call(Component c, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void Send(Component c, string name)
        {
            var m = Method(c.GetType(), name);
            // A message that returns IEnumerator, such as a coroutine Start, only builds the
            // iterator here and is never run, unlike Unity, which starts it as a coroutine.
            if (m != null && m.GetParameters().Length == 0) Call(c, m, new object[0]);
        }

        /// <summary>Points a clone's references to objects inside the cloned hierarchy at their copies.</summary>
        internal static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out var copy)) f.SetValue(c, copy);
                    else if (value is Object[] array)
                    {
                        var mapped = (Object[])array.Clone();
                        for (int i = 0; i < mapped.Length; i++)
                        {
                            if (mapped[i] is Object e && map.TryGetValue(e, out var ec)) mapped[i] = ec;
                        }
                        f.SetValue(c, mapped);
                    }
                }
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            routines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                co.done = true;
                return;
            }
            co.wait = co.routine.Current;
            co.readyFrame = co.wait is WaitForEndOfFrame && stepping && !endOfFrame ? frame : frame + 1;
            if (co.wait is WaitForSeconds w) co.readyTime = Time.time + w.seconds;
        }

        static void Resume(bool atEndOfFrame)
        {
            foreach (var co in routines.ToArray())
            {
                // Only a destroyed owner ends its coroutines here; Unity also stops a behaviour's
                // coroutines when its GameObject is deactivated, which this loop does not check.
                if (co.owner.destroyed) co.done = true;
                if (co.done || (co.wait is WaitForEndOfFrame) != atEndOfFrame || frame < co.readyFrame) continue;
                bool ready = co.wait is WaitForSeconds ? Time.time + 1e-6 >= co.readyTime
                    : co.wait is Coroutine inner ? inner.done
                    : co.wait is WWW www ? www.isDone
                    : true;
                if (ready) Advance(co);
            }
            routines.RemoveAll(co => co.done);
        }
    }
}
