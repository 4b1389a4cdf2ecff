// Stand-in for the Unity engine, not the engine itself: the camera, animator, text, renderer and
// sound components that this project's scripts call. Nothing is drawn and no sound is played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // An orthographic view along the camera's forward.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            Vector3 offset = new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, 0);
            return new Ray(transform.position + transform.rotation * offset, transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float pixelsPerUnit = Screen.height / (2 * orthographicSize);
            return new Vector3(local.x * pixelsPerUnit + Screen.width / 2f, local.y * pixelsPerUnit + Screen.height / 2f, local.z);
        }
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, object> parameterValues;

        // Made on first use, so that a copy of a prefab gets its own.
        private Dictionary<string, object> parameters => parameterValues ??= new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && (bool)value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object value) ? (float)value : 0;
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Component
    {
        private Material materialValue;

        public Material material { get => materialValue ??= new Material(); set => materialValue = value; }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
        }
    }
}
