// Stand-in of Unity's sprites, animator, audio and URP 2D lights: they hold their state, nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>Host: a sprite asset of that name.</summary>
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class AudioClip : Object
    {
        /// <summary>Host: a clip asset of that name.</summary>
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        float volumeLevel = 1;

        public AudioClip clip;
        public bool loop;
        public float spatialBlend;
        public bool isPlaying { get; private set; }
        public float volume { get => volumeLevel; set => volumeLevel = Mathf.Clamp01(value); }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float intensity = 1;
        public Color color = Color.white;
        public float pointLightInnerRadius;
        public float pointLightOuterRadius = 1;
        public Sprite lightCookieSprite;
    }
}
