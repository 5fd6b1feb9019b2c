/*
 * Starts loading the game scene from the menu button. The first LoadGame call plays the button
 * sound, shows a loading message and a random hint, and hides the listed objects and this button's
 * image. It then resets the tap rise coefficient and loads scene 1 asynchronously. Later calls
 * made while the scene is loading only set the loading text's alpha from a ping-pong of time.
 */
using Assets.Scripts.Managers;
using Assets.Scripts.Misc;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayButton : MonoBehaviour
{
	private bool loadScene;

	[SerializeField] private Text loadingText;
	[SerializeField] private Text hintText;

	[SerializeField] private List<string> hintTexts;
	[SerializeField] private GameObject[] objectsToDisable;
	[SerializeField] private AudioSource audioSource;

	public void LoadGame()
	{
		AudioManager.Instance.PlayClip("button_sound", audioSource);

		if (!loadScene)
		{
			loadScene = true;
			loadingText.text = "Loading...";
			// The int overload excludes Count, so the index always falls within the hint list.
			var index = Random.Range(0, hintTexts.Count);
			hintText.text = hintTexts[index];

			for (int i = 0; i < objectsToDisable.Length; i++)
			{
				objectsToDisable[i].SetActive(false); 
			}

			GetComponent<Image>().enabled = false;
			StartCoroutine(LoadNewScene());
		}
		else
		{
			// PingPong(Time.time, 1) moves alpha back and forth between 0 and 1; for example, at
			// 1.3 seconds the alpha is 0.7.
			loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b, Mathf.PingPong(Time.time, 1));
		}
	}

	private IEnumerator LoadNewScene()
	{
		var async = SceneManager.LoadSceneAsync(1);
		GameManager.Instance.curTapRiseCoef = GameManager.Instance.TapRiseCoef;
		while (!async.isDone)
		{
			yield return null;
		}
	}
}
