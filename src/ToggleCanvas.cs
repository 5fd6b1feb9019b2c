/*
 * Menu canvas switcher. SwitchCanvases plays the button sound, hides canvasToDisable, fires the
 * animator trigger chosen by the trigger field and shows canvasToEnable 0.9 seconds later. The
 * component removes itself when it starts in the scene named GameScene.
 */
using System.Collections.Generic;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ToggleCanvas : MonoBehaviour
{
	[SerializeField] private List<GameObject> canvasesToToggle;
	[SerializeField] private Animator animator;
	[SerializeField] private triggers trigger;

	[SerializeField] private GameObject canvasToEnable, canvasToDisable;

	[SerializeField] private AudioSource audioSource;

	private void Start()
	{
		if (SceneManager.GetActiveScene().name == "GameScene")
		{
			Destroy(this);
		}
	}

	public void SwitchCanvases()
	{
		AudioManager.Instance.PlayClip("button_sound", audioSource);

		canvasToDisable.SetActive(false);

		switch (trigger)
		{
			case triggers.menuToOptions:
				animator.SetTrigger("menuToOptionsTrigger");
				break;
			case triggers.optionsToMenu:
				animator.SetTrigger("optionsToMenuTrigger");
				break;
			case triggers.menuToDonate:
				animator.SetTrigger("menuToDonateTrigger");
				break;
			case triggers.donateToMenu:
				animator.SetTrigger("donateToMenuTrigger");
				break;

		}

		// Invoke finds the method by name and waits in scaled time, so renaming ToggleCanvases or
		// setting a timeScale of 0 keeps the canvas from appearing.
		Invoke("ToggleCanvases", 0.9f);
	}

	private void ToggleCanvases()
	{
		canvasToEnable.SetActive(true);
	}

	/// <summary>
	/// Each value fires the animator trigger with the same name followed by "Trigger".
	/// </summary>
	private enum triggers
	{
		menuToOptions,
		optionsToMenu,
		menuToDonate,
		donateToMenu
	}
}
