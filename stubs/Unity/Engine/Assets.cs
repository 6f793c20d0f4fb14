// Stand-in for Unity's asset and scene component types (Gradient, AnimationCurve, LayerMask, AudioSource, Material, Texture, Light, renderers, colliders).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public partial struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public partial struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    /// <summary>Keys are handed out and taken in as copies, as in Unity.</summary>
    [Serializable]
    public partial class Gradient
    {
        private GradientColorKey[] _colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        private GradientAlphaKey[] _alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys { get => (GradientColorKey[])_colorKeys.Clone(); set => _colorKeys = (GradientColorKey[])value.Clone(); }
        public GradientAlphaKey[] alphaKeys { get => (GradientAlphaKey[])_alphaKeys.Clone(); set => _alphaKeys = (GradientAlphaKey[])value.Clone(); }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        public Color Evaluate(float time)
        {
            var color = Interpolate(_colorKeys.Select(k => (k.time, k.color)).ToArray(), time, Color.Lerp);
            color.a = Interpolate(_alphaKeys.Select(k => (k.time, k.alpha)).ToArray(), time, Mathf.Lerp);
            return color;
        }

        private static T Interpolate<T>((float time, T value)[] keys, float time, Func<T, T, float, T> lerp)
        {
            var sorted = keys.OrderBy(k => k.time).ToArray();
            if (time <= sorted[0].time) return sorted[0].value;
            for (var i = 1; i < sorted.Length; i++)
            {
                if (time <= sorted[i].time)
                {
                    var span = sorted[i].time - sorted[i - 1].time;
                    return lerp(sorted[i - 1].value, sorted[i].value, span > 0f ? (time - sorted[i - 1].time) / span : 1f);
                }
            }
            return sorted[sorted.Length - 1].value;
        }
    }

    [Serializable]
    public partial struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public partial class AnimationCurve
    {
        private Keyframe[] _keys;

        public AnimationCurve(params Keyframe[] keys) { _keys = (Keyframe[])(keys ?? new Keyframe[0]).Clone(); }

        public Keyframe[] keys { get => (Keyframe[])_keys.Clone(); set => _keys = (Keyframe[])value.Clone(); }
        public int length => _keys.Length;

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            var tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        /// <summary>Cubic Hermite between the keys around the time; clamped outside them.</summary>
        public float Evaluate(float time)
        {
            if (_keys.Length == 0) return 0f;
            if (time <= _keys[0].time) return _keys[0].value;
            for (var i = 1; i < _keys.Length; i++)
            {
                if (time > _keys[i].time) continue;
                Keyframe k0 = _keys[i - 1], k1 = _keys[i];
                var dt = k1.time - k0.time;
                var t = (time - k0.time) / dt;
                float t2 = t * t, t3 = t2 * t;
                return (2 * t3 - 3 * t2 + 1) * k0.value + (t3 - 2 * t2 + t) * dt * k0.outTangent
                    + (-2 * t3 + 3 * t2) * k1.value + (t3 - t2) * dt * k1.inTangent;
            }
            return _keys[_keys.Length - 1].value;
        }
    }

    [Serializable]
    public partial struct LayerMask
    {
        /// <summary>
        /// Only the built-in layer names are known here. Layers named in the project settings give
        /// -1 from NameToLayer, and their indices give an empty name from LayerToName, whereas
        /// Unity reads those names from the project settings.
        /// </summary>
        private static readonly string[] _builtInLayers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        private int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static string LayerToName(int layer) => layer >= 0 && layer < _builtInLayers.Length ? _builtInLayers[layer] : string.Empty;
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(_builtInLayers, layerName);
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public enum AudioSourceCurveType { CustomRolloff, SpatialBlend, ReverbZoneMix, SpreadCurve }

    public partial class AudioClip : Object
    {
    }

    /// <summary>Keeps the properties it is given, with Unity's defaults.</summary>
    public partial class AudioSource : Behaviour
    {
        /// <summary>
        /// Only the rolloff curve has a default here. Any other curve type that has not been set
        /// gives an empty curve from GetCustomCurve, while Unity's AudioSource holds a default
        /// curve for each type.
        /// </summary>
        private readonly Dictionary<AudioSourceCurveType, AnimationCurve> _curves = new Dictionary<AudioSourceCurveType, AnimationCurve>
        {
            { AudioSourceCurveType.CustomRolloff, AnimationCurve.EaseInOut(0f, 1f, 1f, 0f) },
        };

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool bypassEffects { get; set; }
        public bool bypassListenerEffects { get; set; }
        public bool bypassReverbZones { get; set; }
        public int priority { get; set; } = 128;
        public float pitch { get; set; } = 1f;
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }
        public float reverbZoneMix { get; set; } = 1f;
        public float dopplerLevel { get; set; } = 1f;
        public float spread { get; set; }
        public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play, Stop and Pause only flip isPlaying; nothing is heard, unlike Unity, which starts
        /// and stops actual playback.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;

        public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve) => _curves[type] = new AnimationCurve(curve.keys);
        public AnimationCurve GetCustomCurve(AudioSourceCurveType type) => _curves.TryGetValue(type, out var curve) ? new AnimationCurve(curve.keys) : new AnimationCurve();
    }

    public partial class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader carrying the given name, unlike Unity, which gives null when
        /// no shader of that name exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public partial class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }

    public enum LightType { Spot, Directional, Point, Rectangle, Disc }

    public partial class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Directional;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }

    public partial class Renderer : Component
    {
        private Material[] _sharedMaterials = new Material[0];

        public bool enabled { get; set; } = true;
        public Material[] sharedMaterials { get => (Material[])_sharedMaterials.Clone(); set => _sharedMaterials = (Material[])value.Clone(); }
        /// <summary>
        /// Gives back the shared materials themselves, whereas Unity's materials and material
        /// getters make copies owned by this renderer on first access.
        /// </summary>
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
        public Material sharedMaterial { get => _sharedMaterials.FirstOrDefault(); set => _sharedMaterials = new[] { value }; }
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
}
