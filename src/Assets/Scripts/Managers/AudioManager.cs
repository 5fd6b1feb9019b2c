using UnityEngine;
using Assets.Scripts.Misc;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// Pairs an audio source with a named clip.
    /// </summary>
    [System.Serializable]
    public class AudioData
    {
        public AudioSource AudioSource;
        public Audio AudioClip;
    }

    /// <summary>
    /// Clip with the name used to look it up.
    /// </summary>
    [System.Serializable]
    public class Audio
    {
        public AudioClip AudioClip;
        public string Name;
    }
}
