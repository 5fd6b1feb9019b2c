/*
 * Singleton that either shows an ad or jumps to the donation screen, resetting a separate
 * PlayerPrefs play-time counter for each. CallAdsShow returns early when the IsAdsDisabled pref is
 * 1, and otherwise shows an ad only if one is ready. CallDonateShow loads scene 0 asynchronously
 * and, once loading is done, finds the DonationButton object and switches its canvases.
 */
using System.Collections;
using Assets.Scripts.Misc;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace Assets.TestInterfaces.Scripts
{
	public class AdsManager : Singleton<AdsManager>
	{
		private bool isAdsDisabled;

		public void CallAdsShow()
		{
			PlayerPrefs.SetFloat("timePlayedAds", 0);

			isAdsDisabled = PlayerPrefs.GetInt("IsAdsDisabled", 0) == 1;
			if (isAdsDisabled)
			{
				return;
			}

			if (Advertisement.IsReady())
			{
				Advertisement.Show();
			}
		}

		public void CallDonateShow()
		{
			PlayerPrefs.SetFloat("timePlayedDonate", 0);

			StartCoroutine(LoadAndSwitchToDonation());
		}

		private IEnumerator LoadAndSwitchToDonation()
		{
			var async = SceneManager.LoadSceneAsync(0);

			while (!async.isDone)
			{
				yield return null;
			}

			GameObject.Find("DonationButton").GetComponent<ToggleCanvas>().SwitchCanvases();
		}
	}
}
