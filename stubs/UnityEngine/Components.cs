// Stand-in for the Unity engine's built-in components and attributes (UnityEngine.dll): no renderer,
// no audio and no physics here; what would play is recorded and printed.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 5;

        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        // Orthographic: the camera's position sits at the centre of its rect, orthographicSize is half its height.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float w = rect.width * Screen.width, h = rect.height * Screen.height, perUnit = h / (2 * orthographicSize);
            Vector3 c = transform.position;
            return new Vector3(rect.x * Screen.width + w / 2 + (p.x - c.x) * perUnit,
                rect.y * Screen.height + h / 2 + (p.y - c.y) * perUnit, p.z - c.z);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        public void Play() { isPlaying = true; Engine.Log("AudioSource " + name + ": play"); }
        public void Stop() { isPlaying = false; Engine.Log("AudioSource " + name + ": stop"); }
        public void PlayOneShot(AudioClip c) => Engine.Log("AudioSource " + name + ": one shot " + c?.name);
    }

    public class Animation : Behaviour
    {
        public void Play() => Play("(default)");
        public bool Play(string animation) { Engine.Log("Animation " + name + ": play " + animation); return true; }
    }

    public class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public sealed class ExecuteInEditMode : Attribute { }

    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    // There is no Java VM here: each JNI call is recorded and printed with its class, method and arguments.
    public class AndroidJavaObject
    {
        readonly string name;
        internal AndroidJavaObject(string name, string record) { this.name = name; Engine.Log("JNI " + record); }
        public AndroidJavaObject(string className, params object[] args) : this(className, "new " + className + "(" + string.Join(", ", args) + ")") { }
        public void Call(string methodName, params object[] args) => Engine.Log("JNI " + name + "." + methodName + "(" + string.Join(", ", args) + ")");
        public void CallStatic(string methodName, params object[] args) => Call(methodName, args);
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(name + "." + fieldName, "get " + name + "." + fieldName);
        public override string ToString() => name;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, "class " + className) { }
    }
}
