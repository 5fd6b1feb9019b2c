/*
 * On enable, shows the best time stored in PlayerPrefs as minutes:seconds and retitles the label;
 * for example, 2 and 7.5 display as "2:07.5". With no saved minutes key, both texts stay
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class BestTime : MonoBehaviour
{
	private int minutes;
	private float seconds;

	[SerializeField] private Text label;

	private void OnEnable()
	{
		if (PlayerPrefs.HasKey("minutes"))
		{
			minutes = PlayerPrefs.GetInt("minutes");
			seconds = PlayerPrefs.GetFloat("seconds");
			label.text = "Best time";
			GetComponent<Text>().text = string.Format("{0}:{1:00.0}", minutes, seconds);
		}
	}
}
