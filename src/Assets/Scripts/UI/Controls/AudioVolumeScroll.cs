/*
 * Drives both sound and music volume from one scrollbar, starting from the saved sound volume.
 */
using Assets.Scripts.Managers;
using Assets.Scripts.Misc;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Controls
{
    public class AudioVolumeScroll : MonoBehaviour
    {
        private Scrollbar scrollbar;
        private void Awake()
        {
            scrollbar = GetComponent<Scrollbar>();
        }

        private void OnEnable()
        {
            // The value is set before the listener is attached, so loading it does not write it
            // back.
            scrollbar.value = AudioManager.Instance.SoundVolume;
            scrollbar.onValueChanged.AddListener(OnValueChanged);
        }

        private void OnDisable()
        {
            // Clears every runtime listener on the bar.
            scrollbar.onValueChanged.RemoveAllListeners();
        }

        private void OnValueChanged(float value)
        {
            AudioManager.Instance.SetSoundVolume(value);
            AudioManager.Instance.SetMusicVolume(value);
        }
    }
}
