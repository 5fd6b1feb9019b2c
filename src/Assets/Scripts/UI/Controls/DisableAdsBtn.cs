/*
 * Plays the button sound, stores the ads-disabled flag and refreshes the donation status text.
 */
using Assets.Scripts.Managers;
using Assets.Scripts.Misc;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Controls
{
    public class DisableAdsBtn : MonoBehaviour
    {
        [SerializeField]
        private AudioSource audioSource;
        public void Action()
        {
            AudioManager.Instance.PlayClip("button_sound", audioSource);
            PlayerPrefs.SetInt("IsAdsDisabled", 1);
            // A DonationStatusText must exist in the loaded scenes, or this call throws.
            FindObjectOfType<DonationStatusText>().UpdateText();
        }
    }
}
