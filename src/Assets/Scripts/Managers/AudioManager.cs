/*
 * Clips are found by name in the inspector list, and tracked loops are kept as AudioData pairs of
 * an added AudioSource and its clip entry, keyed by owner and name. Volumes are read from
 * PlayerPrefs on each use. SetSoundVolume therefore affects only later PlayClip calls, while
 * SetMusicVolume also retunes live tracked sources.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Misc;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// Plays named clips: one-shot sounds on a caller's source at the sound volume, and looping tracks
    /// that it keeps per owner object at the music volume.
    /// </summary>
    public class AudioManager : Singleton<AudioManager>
    {
        public List<Audio> Clips = new List<Audio>();
        /// <summary>
        /// Entries whose AudioSource was destroyed stay until the next TrackLoopClip purge; lookups
        /// skip them through Unity's null check.
        /// </summary>
        private readonly List<AudioData> trackedClips = new List<AudioData>();

        public float SoundVolume
        {
            get { return PlayerPrefs.GetFloat("SoundVolume", 1f); }
        }

        public float MusicVolume
        {
            get { return PlayerPrefs.GetFloat("MusicVolume", 1f); }
        }

        public void PlayClip(string clipName, AudioSource source)
        {
            var audio = FindAudio(clipName);
            if (audio == null)
            {
                return;
            }
            // The caller's source is reused, so any clip it was playing is replaced.
            source.clip = audio.AudioClip;
            source.volume = SoundVolume;
            source.Play();
        }

        public void StopSourceClip(AudioSource source)
        {
            source.Stop();
        }

        /// <summary>
        /// Gives the owner one looping source for the clip, however often it is called.
        /// </summary>
        public void TrackLoopClip(string clipName, GameObject owner, bool play)
        {
            // Sources of destroyed owners are dropped.
            trackedClips.RemoveAll(x => !x.AudioSource);
            var data = FindTracked(clipName, owner);
            if (data == null)
            {
                var audio = FindAudio(clipName);
                if (audio == null)
                {
                    return;
                }
                // A new AudioSource component is added to the owner for each distinct clip name it
                // tracks; for example, two names give two sources.
                data = new AudioData { AudioSource = owner.AddComponent<AudioSource>(), AudioClip = audio };
                data.AudioSource.clip = audio.AudioClip;
                data.AudioSource.loop = true;
                data.AudioSource.volume = MusicVolume;
                trackedClips.Add(data);
            }
            // Skipping an already playing source keeps the loop from restarting on every call.
            if (play && !data.AudioSource.isPlaying)
            {
                data.AudioSource.Play();
            }
        }

        public void PlayTrackingClip(string clipName, GameObject owner)
        {
            var data = FindTracked(clipName, owner);
            if (data != null)
            {
                data.AudioSource.Play();
            }
        }

        public void PlayAllTrackingClips(GameObject owner)
        {
            TrackedBy(owner).ForEach(x => x.AudioSource.Play());
        }

        public void StopAllTrackingClips(GameObject owner)
        {
            TrackedBy(owner).ForEach(x => x.AudioSource.Stop());
        }

        public void SetSoundVolume(float volume)
        {
            PlayerPrefs.SetFloat("SoundVolume", volume);
        }

        public void SetMusicVolume(float volume)
        {
            PlayerPrefs.SetFloat("MusicVolume", volume);
            // Only sources not yet destroyed are updated; the Unity bool conversion filters out
            // the rest.
            trackedClips.FindAll(x => x.AudioSource).ForEach(x => x.AudioSource.volume = volume);
        }

        private List<AudioData> TrackedBy(GameObject owner)
        {
            // Destroyed sources test false first, which keeps their gameObject from being read.
            return trackedClips.FindAll(x => x.AudioSource && x.AudioSource.gameObject == owner);
        }

        private AudioData FindTracked(string clipName, GameObject owner)
        {
            // Matches on the Audio entry's Name, the same key FindAudio used when the entry was
            // created.
            return TrackedBy(owner).Find(x => x.AudioClip.Name == clipName);
        }

        private Audio FindAudio(string clipName)
        {
            // With duplicate names, the first list entry wins; a miss is logged and returns null,
            // which callers skip.
            var audio = Clips.Find(x => x.Name == clipName);
            if (audio == null)
            {
                Debug.Log("No audio clip named " + clipName);
            }
            return audio;
        }
    }

    [System.Serializable]
    public class AudioData
    {
        public AudioSource AudioSource;
        public Audio AudioClip;
    }

    [System.Serializable]
    public class Audio
    {
        public AudioClip AudioClip;
        public string Name;
    }
}
