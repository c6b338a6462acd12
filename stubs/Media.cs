// Stand-in for Unity, its UI package and TextMeshPro: what the player sees and hears, kept as state.
// Nothing is drawn or played aloud.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader; Unity returns null for a shader it can't find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Shader shader) { name = shader.name; }

        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : default;

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public override string ToString() => name + " {" + string.Join(", ", colors.Select(c => c.Key + " " + c.Value)) + "}";
    }

    public class MeshRenderer : Component
    {
        Material own;

        public Material material
        {
            get => own ??= new Material(Shader.Find("Standard"));
            set => own = value;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// Any name is kept; Unity sets only parameters its controller defines and warns for
        /// others.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var b) && b;

        public override string ToString() => string.Join(", ", bools.Select(b => b.Key + " " + b.Value));
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = lengthSamples / (float)frequency };
    }

    public class AudioSource : Behaviour
    {
        float playingUntil = float.NegativeInfinity;

        public AudioClip clip;
        public bool mute;
        public float pitch = 1;

        public void Play()
        {
            if (clip != null) playingUntil = Time.time + clip.length / Math.Abs(pitch);
        }

        public bool isPlaying => clip != null && Time.time < playingUntil;
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, name = texture?.name };
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;

        public Sprite sprite;
        public Color color = Color.white;

        public float fillAmount
        {
            get => fill;
            set => fill = Math.Clamp(value, 0f, 1f);
        }
    }

    public class Slider : Behaviour
    {
        float min, max = 1, current;

        public float minValue
        {
            get => min;
            set { min = value; this.value = current; }
        }

        public float maxValue
        {
            get => max;
            set { max = value; this.value = current; }
        }

        public float value
        {
            get => current;
            set => current = Math.Clamp(value, min, Math.Max(min, max));
        }
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
