// A stand-in for the Unity engine (4.x API): cameras, rendering, sound, lights, text and GUI. Nothing
// is drawn or heard: what a player would see or hear is written out as it happens.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main { get { return Engine.Live<Camera>().Find(c => c.enabled && c.tag == "MainCamera"); } }

        // Half the view's width and height at distance 1 ahead of the camera.
        Vector3 halfView
        {
            get
            {
                float up = (float)System.Math.Tan(fieldOfView * System.Math.PI / 360);
                return new Vector3(up * Screen.width / Screen.height, up, 1);
            }
        }

        public Ray ViewportPointToRay(Vector3 p)
        {
            Vector3 half = halfView;
            return new Ray(transform.position, transform.rotation * new Vector3((2 * p.x - 1) * half.x, (2 * p.y - 1) * half.y, 1));
        }

        internal bool Sees(Vector3 point)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (point - transform.position), half = halfView;
            return v.z > 0.3f && v.z < 1000 && System.Math.Abs(v.x) <= v.z * half.x && System.Math.Abs(v.y) <= v.z * half.y;
        }
    }

    public class Renderer : Component
    {
        Material ownMaterial;

        public Material material
        {
            get { return ownMaterial ?? (ownMaterial = new Material((Shader)null)); }
            set { ownMaterial = value; }
        }

        public bool isVisible
        {
            get { return gameObject.active && Engine.Live<Camera>().Exists(c => c.enabled && c.Sees(transform.position)); }
        }
    }

    public class Shader : Object
    {
        public bool isSupported = true;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source) : this(source.shader)
        {
            color = source.color;
            mainTexture = source.mainTexture;
            properties = new Dictionary<string, object>(source.properties);
        }

        public void SetTexture(string property, Texture texture) { properties[property] = texture; }
        public void SetFloat(string property, float value) { properties[property] = value; }
        public Texture GetTexture(string property) { return properties.TryGetValue(property, out object v) ? (Texture)v : null; }
        public float GetFloat(string property) { return properties.TryGetValue(property, out object v) ? (float)v : 0; }
    }

    public class Texture : Object { }

    public class RenderTexture : Texture { }

    public class MovieTexture : Texture
    {
        public AudioClip audioClip;

        public void Play() { Engine.Write("movie " + name + " plays"); }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Engine.Write("sound " + (clip ? clip.name : "(none)") + " at " + name + (loop ? ", looping" : ""));
        }

        public void Stop()
        {
            if (isPlaying) Engine.Write(name + " falls silent");
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot) { Engine.Write("sound " + oneShot.name + " at " + name); }
    }

    public class Light : Behaviour
    {
        internal override void EnabledChanged() { Engine.Write(name + (enabled ? " light on" : " light off")); }
    }

    public class TextMesh : Component
    {
        string shown;

        public string text
        {
            get { return shown; }
            set
            {
                shown = value;
                Engine.Write(name + " reads \"" + value + "\"");
            }
        }
    }

    public class GUIStyle { }

    public static class GUI
    {
        internal static List<string> shown = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style) { shown.Add("label \"" + text + "\""); }
        public static void DrawTexture(Rect position, Texture image) { shown.Add("texture " + image.name); }
    }

    public static class Graphics
    {
        // What each blit this frame was given, for a host to read.
        public static readonly List<Material> blitted = new List<Material>();

        public static void Blit(RenderTexture source, RenderTexture destination, Material material) { blitted.Add(material); }
    }
}
