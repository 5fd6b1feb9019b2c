/*
 * Pauses and resumes play around the in-game options screen. OpenOptions stops time, pauses every
 * playing AudioSource and remembers them, loops the horror_intro_2 clip on this object, clears the
 * held side and swaps canvases. CloseOptions restores time, stops that clip, unpauses the
 * remembered sources and hides the damage and hunter overlays.
 */
using Assets.Scripts;
using Assets.Scripts.Managers;
using UnityEngine;

public class IngameOptions : MonoBehaviour
{
	[SerializeField] private GameObject gameCanvas;
	[SerializeField] private GameObject damagePic;
	[SerializeField] private GameObject hunterText;
	[SerializeField] private GameObject optionsCanvas;

	private AudioSource[] audioSources;

	public void OpenOptions()
	{
		Time.timeScale = 0.0f;

		audioSources = FindObjectsOfType<AudioSource>();

		for (int i = 0; i < audioSources.Length; i++)
		{
			if (audioSources[i].isPlaying)
			{
				audioSources[i].Pause();
			}
		}

		AudioManager.Instance.TrackLoopClip("horror_intro_2", gameObject, true);

		// Clears the held side so a finger that was down when the options opened is no longer
		// counted.
		InputControl.HoldedSide = 0;
		optionsCanvas.SetActive(true);
		gameCanvas.SetActive(false);
	}

	public void CloseOptions()
	{
		Time.timeScale = 1.0f;

		AudioManager.Instance.StopAllTrackingClips(gameObject);

		// Uses the array saved by OpenOptions, so CloseOptions must follow an OpenOptions call.
		for (int i = 0; i < audioSources.Length; i++)
		{
			audioSources[i].UnPause();
		}

		gameCanvas.SetActive(true);
		damagePic.SetActive(false);
		hunterText.SetActive(false);
		optionsCanvas.SetActive(false);
	}
}
