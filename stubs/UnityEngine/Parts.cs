// Stand-in for Unity's plain parts: math types, rendering, audio, the attributes and the yield
// instructions. Rendering draws nothing (the renderer is not rebuilt); changes that a player would
// see or hear go to the trace.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) =>
            new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));

        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    /// <summary>Kept as Euler angles.</summary>
    public record struct Quaternion(Vector3 eulerAngles)
    {
        public static Quaternion identity => default;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(new Vector3(x, y, z));
        public override string ToString() => eulerAngles.ToString();
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public override string ToString() => FormattableString.Invariant($"({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})");
    }

    public enum HideFlags { None, HideAndDontSave }

    public class SerializeField : Attribute { }
    public class ExecuteInEditMode : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// Unity adds the required component whenever a class with this attribute is added to an
        /// object; this stub keeps no type, so nothing is added.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Resumes in the next frame.</summary>
    public class WaitForEndOfFrame { }

    public class Animator : Behaviour
    {
        public void SetTrigger(string trigger) => Engine.Log(name, "trigger " + trigger);
    }

    public class SpriteRenderer : Behaviour
    {
        Color tint = new Color(1, 1, 1, 1);
        Material own;
        SpriteRenderer owner;

        public Color color
        {
            get => tint;
            set => tint = Engine.Change(tint, value, name, "color " + value);
        }

        /// <summary>One instance per renderer; a copied renderer makes its own.</summary>
        public Material material
        {
            get
            {
                if (owner != this)
                {
                    own = new Material(null);
                    owner = this;
                }
                return own;
            }
        }
    }

    public class Shader : Object
    {
        public bool isSupported => true;
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class RenderTexture : Texture { }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Shader shader;

        public Material(Shader shader) => this.shader = shader;

        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out var value) ? (float)value : 0f;
        public void SetTexture(string name, Texture value) => values[name] = value;
    }

    public static class Graphics
    {
        /// <summary>Draws nothing: the renderer is not rebuilt.</summary>
        public static void Blit(Texture source, RenderTexture destination, Material material) { }
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects => true;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Only the object's tag and activeInHierarchy are checked; Unity also requires the Camera
        /// component itself to be enabled.
        /// </summary>
        public static Camera main =>
            Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Canvas : Behaviour { }
    public class RectTransform : Component { }

    public class AudioClip : Object
    {
        public readonly int frequency;

        public AudioClip(string name, int frequency)
        {
            this.name = name;
            this.frequency = frequency;
        }
    }

    /// <summary>timeSamples advances with the frames at the clip's frequency while playing.</summary>
    public class AudioSource : Behaviour
    {
        int startFrame;
        bool playing;
        public AudioClip clip;
        /// <summary>
        /// Frames count at a fixed 60 per second, so 30 frames after Play with a 44100 Hz clip give
        /// 22050; unlike Unity, nothing ends playback at the clip's length.
        /// </summary>
        public int timeSamples => playing && clip ? (int)((long)(Engine.Frame - startFrame) * clip.frequency / 60) : 0;

        public void Play()
        {
            playing = true;
            startFrame = Engine.Frame;
            Engine.Log(name, "play");
        }

        public void Stop()
        {
            if (playing)
                Engine.Log(name, "stop");
            playing = false;
        }
    }
}
