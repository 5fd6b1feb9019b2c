/*
 * Sets this object's Text to say whether ads are off, reading the IsAdsDisabled pref (1 means
 * disabled). It runs in Awake and again whenever UpdateText is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class DonationStatusText : MonoBehaviour
{
	private Text donationStatusText;

    private void Awake()
    {
		UpdateText();
	}
	public void UpdateText()
	{
		donationStatusText = GetComponent<Text>();

		if (PlayerPrefs.GetInt("IsAdsDisabled") == 1)
		{
			donationStatusText.text = "Advertisments disabled.";
		}
		else
		{
			donationStatusText.text = "Any donation will disable all advertisements.";
		}
	}

}
