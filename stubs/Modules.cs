// Stand-in for the Unity engine's modules, not the engine itself: time, screen, input, camera, 2D
// physics, animator, audio, sprites and the application. Input has setters of its own so that the
// host can feed it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Each frame is a fixed 0.02 s, so time is frame × 0.02; Unity measures real frame time.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => Engine.frame * deltaTime;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttons = new HashSet<string>();

        public static Vector3 mousePosition { get; set; }

        /// <summary>
        /// An axis never set reads 0 here; Unity throws an ArgumentException for an axis name its
        /// Input Manager does not define.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void SetButton(string buttonName, bool held)
        {
            if (held) buttons.Add(buttonName); else buttons.Remove(buttonName);
        }

        public static void ResetInputAxes()
        {
            axes.Clear();
            buttons.Clear();
        }
    }

    /// <summary>
    /// Orthographic, looking along z.
    /// </summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        float unitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(Screen.width / 2f + (p.x - c.x) / unitsPerPixel, Screen.height / 2f + (p.y - c.y) / unitsPerPixel, p.z - c.z);
        }
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public float drag;
        public Vector2 velocity;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
        }
    }

    public class CircleCollider2D : Component
    {
        public float radius = 0.5f;
    }

    /// <summary>
    /// Names the other object of a contact.
    /// </summary>
    public class Collision2D
    {
        public Collision2D(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2) => ignored.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));

        /// <summary>
        /// Moves the bodies, then tells both sides of each contact: Enter on its first frame, Stay after.
        /// </summary>
        internal static void Simulate()
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.velocity *= 1 / (1 + Time.deltaTime * body.drag);
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            var colliders = Object.FindObjectsOfType<CircleCollider2D>();
            var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    GameObject a = colliders[i].gameObject, b = colliders[j].gameObject;
                    var distance = ((Vector2)a.transform.position - (Vector2)b.transform.position).magnitude;
                    if (ignored.Contains((Math.Min(a.layer, b.layer), Math.Max(a.layer, b.layer))) || distance >= colliders[i].radius + colliders[j].radius)
                    {
                        continue;
                    }
                    var message = touching.Contains((colliders[i], colliders[j])) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                    now.Add((colliders[i], colliders[j]));
                    // Overlapping bodies only get these messages and pass through each other.
                    // Unity pushes colliding bodies apart and also sends OnCollisionExit2D, which
                    // never comes here.
                    a.Send(message, new Collision2D(b));
                    b.Send(message, new Collision2D(a));
                }
            }
            touching = now;
        }
    }

    /// <summary>
    /// Keeps the parameters only; a trigger stays set.
    /// </summary>
    public class Animator : Component
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && value;
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true once set; in Unity it goes back to false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class SpriteRenderer : Component
    {
        public bool flipX, flipY;
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// This only raises quitting and the program keeps running, unlike a built Unity player,
        /// which closes.
        /// </summary>
        public static void Quit() => quitting?.Invoke();

        /// <summary>
        /// Prints the link and fetches nothing.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine($"open URL {url}");
    }
}
