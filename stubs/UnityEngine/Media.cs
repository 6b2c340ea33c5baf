// A plain stand-in for the Unity engine: what would be drawn or heard keeps what it is given,
// and a sound, an animation state or a particle effect that starts is printed as one line.
using System;
using System.Collections.Generic;
using StbImageSharp;

namespace UnityEngine {
    /// <summary>
    /// Keeps media state in fields and prints one line where Unity would play a sound, an animation
    /// state or a particle effect.
    /// </summary>
    public class Renderer : Component {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class Material : Object {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset (string propertyName, Vector2 offset) => offsets[propertyName] = offset;
        public Vector2 GetTextureOffset (string propertyName) => offsets.TryGetValue(propertyName, out var o) ? o : default;
    }

    public class TextMesh : Component {
        public string text;
        public Color color = new Color(1, 1, 1);
    }

    public class Sprite : Object {
        public Bounds bounds;
    }

    public class Texture2D : Object {
        Color[] pixels;
        int width, height;

        public Texture2D (int width, int height) {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>Decodes a PNG or JPG into the texture, resizing it.</summary>
        public bool LoadImage (byte[] data) {
            var image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            width = image.Width;
            height = image.Height;
            pixels = new Color[width * height];
            for (var i = 0; i < pixels.Length; i++)
                pixels[i] = new Color(image.Data[4 * i] / 255f, image.Data[4 * i + 1] / 255f, image.Data[4 * i + 2] / 255f, image.Data[4 * i + 3] / 255f);
            // Always true here; Unity returns false when the data cannot be decoded.
            return true;
        }

        /// <summary>y counts from the bottom row; coordinates outside are clamped.</summary>
        public Color GetPixel (int x, int y) =>
            pixels[(height - 1 - Math.Clamp(y, 0, height - 1)) * width + Math.Clamp(x, 0, width - 1)];
    }

    public class AudioClip : Object { }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float pitch = 1;
        /// <summary>
        /// False by default, whereas Unity's AudioSource starts with playOnAwake on.
        /// </summary>
        public bool playOnAwake;
        public bool isPlaying { get; private set; }

        void Awake () {
            if (playOnAwake) Play();
        }

        public void Play () {
            isPlaying = true;
            Console.WriteLine("sound: " + (clip ? clip.name : "(no clip)"));
        }

        public void Stop () => isPlaying = false;
    }

    public class AnimationClip : Object { }

    public class Animator : Behaviour {
        static readonly Dictionary<int, string> hashes = new Dictionary<int, string>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        /// <summary>Stand-in: the state last played.</summary>
        public string state;

        /// <summary>
        /// Uses string.GetHashCode, which can differ between runs, unlike Unity's fixed hash; Play
        /// with a hash not made here throws.
        /// </summary>
        public static int StringToHash (string name) {
            hashes[name.GetHashCode()] = name;
            return name.GetHashCode();
        }

        public void Play (string stateName) {
            state = stateName;
            Console.WriteLine($"animation: {name} {stateName}");
        }

        public void Play (int stateNameHash) => Play(hashes[stateNameHash]);
        public void CrossFade (string stateName, float transitionDuration) => Play(stateName);
        public void SetFloat (string name, float value) => floats[name] = value;
        public float GetFloat (string name) => floats.TryGetValue(name, out var v) ? v : 0;
        public void SetLayerWeight (int layerIndex, float weight) => weights[layerIndex] = weight;
        /// <summary>
        /// An unset layer gives 0 here, though Unity's base layer has weight 1.
        /// </summary>
        public float GetLayerWeight (int layerIndex) => weights.TryGetValue(layerIndex, out var w) ? w : 0;
    }

    public class ParticleSystem : Component {
        public bool isPlaying { get; private set; }

        public void Play () {
            isPlaying = true;
            Console.WriteLine("particles: " + name);
        }
    }

    public static class RenderSettings {
        public static bool fog;
        public static Color fogColor;
        public static float fogDensity;
    }

    public static class LayerMask {
        /// <summary>Stand-in for the project's layer settings: a name for each of the 32 layers.</summary>
        public static readonly string[] names = new string[32];
        public static int NameToLayer (string layerName) => Array.IndexOf(names, layerName);
    }
}
