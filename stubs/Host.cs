// Stand-in for the host program (the Unity player and Editor): runs the frames, makes prefabs,
// holds the player's input, runs an Editor context-menu item and empties the scene.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal const float step = 0.02f;
        internal static int frame;
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invoke> invokes = new List<Invoke>();
        internal static List<(Object obj, float due)> destroys = new List<(Object, float)>();

        /// <summary>Whether the screen is held (mouse button 0), and the device's tilt.</summary>
        public static bool touch;
        public static Vector3 tilt;

        internal class Invoke
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float next, rate;
        }

        /// <summary>Runs frames of a fixed 0.02 s step for the given seconds.</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)System.Math.Round(seconds / step); n > 0; n--) Frame();
        }

        static void Frame()
        {
            frame++;
            Time.time = frame * step;
            Tick("FixedUpdate");
            Resume(true);
            Tick("Update");
            Resume(false);
            foreach (Invoke i in invokes.ToList())
            {
                if (i.owner.destroyed) invokes.Remove(i);
                else if (Time.time >= i.next)
                {
                    i.next += i.rate;
                    i.owner.Send(i.method);
                }
            }
            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(d);
                Object.DestroyImmediate(d.obj);
            }
        }

        static void Tick(string message)
        {
            foreach (Behaviour b in GameObject.all.ToList().SelectMany(g => g.components.ToList()).OfType<Behaviour>())
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    b.Send("Start");
                }
                if (b.live) b.Send(message);
            }
        }

        /// <summary>Coroutines stop with their object; each waits at least one frame.</summary>
        static void Resume(bool fixedStep)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.owner.Active) coroutines.Remove(c);
                else if (coroutines.Contains(c) && c.frame < frame && c.ForFixedUpdate == fixedStep && Time.time >= c.due && !c.Step())
                    coroutines.Remove(c);
            }
        }

        /// <summary>An object outside the scene: it gets no messages until Instantiate copies it in.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        public static void RunContextMenu(MonoBehaviour target, string item) =>
            target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == item).Invoke(target, null);

        /// <summary>Destroys every object, as when a scene is closed, and sets the clock and input back.</summary>
        public static void Reset()
        {
            foreach (GameObject g in GameObject.all.Where(g => g.transform.parentT is null).ToList()) Object.DestroyImmediate(g);
            GameObject.all.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            frame = 0;
            Time.time = 0;
            touch = false;
            tilt = Vector3.zero;
        }
    }
}
