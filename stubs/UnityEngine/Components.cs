// Stand-in for Unity's built-in components and assets (Animator, AudioSource, AudioClip, ParticleSystem,
// Sprite, SpriteRenderer, CanvasGroup), not Unity's code: they hold their values; nothing is rendered or
// played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Component
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetTrigger(string name) => bools[name] = true;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public float pitch = 1;

        public void PlayOneShot(AudioClip clip) { }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true;
    }
}
