// A stand-in for Unity's API, not the engine: the components, input, time and settings that the
// scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Q, A, Z, E, Mouse0, Mouse1 }

    // The host says which keys go down in the next frame and where the mouse is.
    public static class Input
    {
        internal static KeyCode[] down = new KeyCode[0];
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        // An editor gizmo: draws nothing here.
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();

        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out int value) ? value : defaultValue;
        public static int GetInt(string key) => GetInt(key, 0);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class Texture2D : Object
    {
    }

    // A top-down view: screen point (x, y) lies x along world x and y along world z from the camera.
    public class Camera : Behaviour
    {
        public static Camera main => Engine.Active<Camera>().FirstOrDefault();

        public Ray ScreenPointToRay(Vector3 pos) => new Ray(transform.position + new Vector3(pos.x, 0, pos.y), new Vector3(0, -1, 0));
        public Vector3 WorldToScreenPoint(Vector3 position) => new Vector3(position.x - transform.position.x, position.z - transform.position.z, transform.position.y - position.y);
    }

    public class Material
    {
        public Color color;
    }

    public class Renderer : Behaviour
    {
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];

        public void SetPositions(Vector3[] positions) => this.positions = (Vector3[])positions.Clone();
    }

    public class Collider : Behaviour
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;

        // Unity's default force mode: the force acts over one physics step.
        public void AddForce(Vector3 force) => velocity = velocity + force * (Time.deltaTime / mass);

        void Update()
        {
            transform.position = transform.position + velocity * Time.deltaTime;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        bool hasPath;
        Vector3 destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        // Disabling and enabling the agent drops its destination.
        void OnEnable()
        {
            hasPath = false;
        }

        // Walks toward the destination on the ground plane and stops there.
        void Update()
        {
            if (hasPath && !isStopped)
            {
                Vector3 way = new Vector3(destination.x - transform.position.x, 0, destination.z - transform.position.z);
                float step = speed * Time.deltaTime;
                hasPath = way.magnitude > step;
                transform.position = transform.position + (hasPath ? way.normalized * step : way);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Every object of the current scene goes at the end of the frame, then the host builds scene index.
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
