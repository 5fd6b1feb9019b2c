/*
 * Handles the answer to the rating prompt: agreeing opens a web page and stores hasRated as 1, and
 * either answer then loads scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Rate : MonoBehaviour
{
	public void RateOffer(bool agree)
	{
		if (agree)
		{
			Application.OpenURL("https://www.google.ru/");
			PlayerPrefs.SetInt("hasRated", 1);
		}
		SceneManager.LoadScene(0);
	}
}
