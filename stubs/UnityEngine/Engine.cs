// Stand-in for the Unity player's frame loop, and the host's handle on it: the scene, frames,
// key releases, pauses, and all that was printed (Debug.Log, print, and what the stand-ins record).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60;
        public static readonly List<string> Printed = new List<string>();
        public static bool quit;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double now;
        static int frame;
        internal static KeyCode? keyUp;
        static KeyCode? keyReleased;
        internal static System.Random random = new System.Random();

        // An empty scene at time 0; PlayerPrefs are kept.
        public static void Reset(int seed = 1)
        {
            objects.Clear(); behaviours.Clear(); invokes.Clear(); destroys.Clear(); Printed.Clear();
            now = frame = 0;
            quit = false;
            keyUp = keyReleased = null;
            random = new System.Random(seed);
        }

        public static void Log(string line)
        {
            Printed.Add(line);
            Console.WriteLine(line);
        }

        public static List<GameObject> FindAll(string name) => objects.Where(o => o.name == name && o.activeInHierarchy).ToList();
        public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null);

        // Keeps the object as a template for Instantiate, out of the running scene.
        public static void MakePrefab(GameObject go)
        {
            go.inScene = false;
            objects.Remove(go);
            behaviours.RemoveAll(b => ReferenceEquals(b.gameObject, go));
            foreach (Transform t in go.transform.children) MakePrefab(t.gameObject);
        }

        public static void ReleaseKey(KeyCode key) => keyReleased = key;

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToArray()) if (Runs(b)) Call(b, "OnApplicationPause", paused);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !quit; i--) Frame();
        }

        public static void Frame()
        {
            // Every frame advances game time by exactly 1/60 s, unlike Unity, where frame length
            // varies.
            now = frame * (double)FrameTime;
            keyUp = keyReleased;
            keyReleased = null;
            MonoBehaviour[] list = behaviours.ToArray();
            foreach (MonoBehaviour b in list) if (Runs(b) && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in list) if (Runs(b) && b.started) Call(b, "Update");
            foreach (var p in invokes.Where(p => p.due <= now + 1e-6).OrderBy(p => p.due).ToList())
                if (invokes.Remove(p)) Call(p.target, p.method);
            foreach (MonoBehaviour b in list) if (Runs(b) && b.started) Call(b, "LateUpdate");
            foreach (var d in destroys.Where(d => d.due <= now + 1e-6).ToList()) { destroys.Remove(d); Kill(d.obj); }
            keyUp = null;
            frame++;
        }

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        // Calls a message method by name as Unity does, the most derived one, public or not.
        internal static bool Call(Component c, string name, object value = null)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            if (m == null || c.destroyed) return false;
            m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            return true;
        }

        internal static void Destroy(Object obj, float t) => destroys.Add((obj, now + t));

        static void Kill(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform t in go.transform.children.ToArray()) Kill(t.gameObject);
                foreach (Component c in go.components.ToArray()) Kill(c);
                go.transform.parent = null;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour b) { behaviours.Remove(b); invokes.RemoveAll(p => ReferenceEquals(p.target, b)); }
            }
            obj.destroyed = true;
        }

        // Copies the hierarchy with every component's fields; references into the original point into the copy.
        internal static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = Clone(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map)
            {
                if (!(pair.Key is Component src) || src is Transform) continue;
                // Every field is copied here, private and unserialised ones too, whereas Unity's
                // Instantiate copies only serialised fields.
                for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(src);
                        f.SetValue(pair.Value, v != null && map.TryGetValue(v, out object mapped) ? mapped : v);
                    }
            }
            return copy;
        }

        static GameObject Clone(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { activeSelf = src.activeSelf };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.localEulerAngles = src.transform.localEulerAngles;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType());
                map[c] = n;
                go.Attach(n);
            }
            foreach (Transform child in src.transform.children) Clone(child.gameObject, map).transform.parent = go.transform;
            return go;
        }
    }
}
