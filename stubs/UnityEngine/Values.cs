// Stand-in for the Unity engine (UnityEngine): its value types, static services, plain 2-D
// physics components, holders for art, Resources and the AndroidJava bridge. Only the members that
// the game's scripts, the example and the other stand-ins call.
using System;
using System.Globalization;
using System.IO;
using LitJson;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float k) => new Vector2(a.x * k, a.y * k);
        public static Vector2 operator /(Vector2 a, float k) => new Vector2(a.x / k, a.y / k);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        /// <summary>
        /// Prints only x and y, with at most two decimals, unlike Unity, which also prints z.
        /// </summary>
        public override string ToString() => ((Vector2)this).ToString();
    }

    // Holds the angles only: nothing is drawn.
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Vector2 min => new Vector2(x, y);
        public Vector2 max => new Vector2(x + width, y + height);
        public Vector2 size => new Vector2(width, height);
    }

    public static class Mathf
    {
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Clamp01(float f) => Math.Clamp(f, 0, 1);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static float value => (float)random.NextDouble();
        public static float Range(float min, float max) => min + (max - min) * value;
        public static void InitState(int seed) => random = new System.Random(seed);
    }

    public static class Time
    {
        /// <summary>
        /// Unlike Unity, where deltaTime is the measured length of the last frame, this stub gives
        /// a fixed step: the target frame rate's reciprocal, or 1/30 s while the rate is unset (-1)
        /// or zero.
        /// </summary>
        public static float deltaTime => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
    }

    public enum KeyCode { Space }

    public static class Input
    {
        internal static bool mouseDown;
        internal static KeyCode? keyUp;
        /// <summary>
        /// Only button 0 can report a press in this stub, whereas Unity tracks the right and middle
        /// buttons as well.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetKeyUp(KeyCode key) => keyUp == key;
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
    }

    public class ExecuteInEditModeAttribute : Attribute { }

    public class ScriptableObject : Object { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Resources
    {
        // Reads Resources/<path>.json, copied beside the build.
        public static T Load<T>(string path) =>
            JsonMapper.ToObject<T>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json")));
    }

    // Plain physics: a body falls under gravity, and a force changes its velocity at once.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// Unlike Unity, which divides the force by the body's mass and turns the body about the
        /// given position, this stub adds the force straight to the velocity and ignores the
        /// position.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position) => velocity += force;
    }

    // A box of that size, scaled with its object, around the object's position.
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal Vector2 center => transform.position;
        internal Vector2 half => new Vector2(size.x * transform.lossyScale.x, size.y * transform.lossyScale.y) / 2;

        internal bool Overlaps(Collider2D other) =>
            Math.Abs(center.x - other.center.x) < half.x + other.half.x && Math.Abs(center.y - other.center.y) < half.y + other.half.y;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    // Holders for art: blank placeholders, nothing is drawn or played.
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class MeshRenderer : Component { }

    public class Material : Object
    {
        /// <summary>
        /// Only the name is copied in this stub, while Unity's copy constructor also copies the
        /// shader and all of the source's properties.
        /// </summary>
        public Material(Material source) { name = source?.name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingLayerID, sortingOrder;
        public string sortingLayerName;
        public bool flipX, flipY;
        public Material sharedMaterial;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    // The Java side is the Android stand-in: a call runs its method of that name.
    public class AndroidJavaObject
    {
        internal object target;
        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);
        public T Call<T>(string methodName, params object[] args) => (T)target.GetType().GetMethod(methodName).Invoke(target, args);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// The class name is ignored here, and GetStatic ignores its field name too, so any static
        /// field yields a new AndroidActivity.
        /// </summary>
        public AndroidJavaClass(string className) { }
        // currentActivity: the activity that embeds the game.
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() => new T { target = new AndroidActivity() };
    }
}
