// Stand-in for the Unity engine's sound, animation and rendering: sources that keep their play state, blank clips, animators that take parameters and draw nothing, materials with a render queue, and GUI labels kept for the host to show.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        bool playing, paused;

        // A blank clip has no length, so only a looping one goes on playing.
        public bool isPlaying => playing && !paused && loop;
        public void Play() { playing = true; paused = false; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() => paused = true;
        public void UnPause() => paused = false;
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
        public void SetFloat(string name, float value) { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        public int renderQueue = 2000;
    }

    public class Renderer : Behaviour
    {
        public Material[] sharedMaterials = new Material[0];
        public Material sharedMaterial => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }

    public class SkinnedMeshRenderer : Renderer { }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }

    public static class GUI
    {
        internal static readonly List<string> drawn = new List<string>();

        /// <summary>What OnGUI drew this frame.</summary>
        public static IReadOnlyList<string> Drawn => drawn;

        public static void Label(Rect position, string text) => drawn.Add(text);
    }
}
