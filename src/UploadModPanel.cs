/*
 * Shows a modal progress panel while a mod upload runs. Show disables the UI camera to block UI
 * input and starts a coroutine that polls WorkshopManager. Hide stops that coroutine, restores the
 * camera and returns the panel to BeforeStart.
 */
using System.Collections;
using UnityEngine;

public class UploadModPanel : MonoBehaviour
{
	#region Enumerations
	enum UploadPhase
	{
		BeforeStart = 0,
		Uploading = 1,
		Waiting = 2
	}
	#endregion

	#region Core Methods
	internal void Show()
	{
		// Ignores repeated calls while an upload is in progress, so only one polling coroutine
		// runs.
		if (phase != UploadPhase.BeforeStart) return;
		this.gameObject.SetActive(true);

		phase = UploadPhase.Uploading;
		uiCamera.enabled = false;
		uploadText.text = "Checking data";
		updateCoroutine = UpdateProgress(0.1f);
		StartCoroutine(updateCoroutine);
	}

	internal void Hide()
	{
		// Stops the coroutine started by Show, so Hide is meant to follow a Show.
		StopCoroutine(updateCoroutine);
		uiCamera.enabled = true;
		this.gameObject.SetActive(false);
		phase = UploadPhase.BeforeStart;
	}
			
	/// <summary>
	/// Polls every waitTime seconds until stopped. The label keeps "Checking data" until progress
	/// is positive; progress 0.456 then shows "Uploading data (45%)", since the cast truncates.
	/// </summary>
	IEnumerator UpdateProgress(float waitTime)
	{
		int percentage = 0;
		float progress = 0.0f;

		while (true)
		{
			yield return new WaitForSeconds(waitTime);
			progress = WorkshopManager.instance.GetUploadProgress();

			if (progress > 0)
			{
				percentage = (int)(progress * 100.0f);
				uploadText.text = "Uploading data" + " (" + percentage + "%" + ")";
			}
		}
	}
	#endregion

	#region Resources
	public UICamera uiCamera;
	public UILabel uploadText;
	#endregion

	#region Variables
	UploadPhase phase;
	float timeToShowMenu;
	IEnumerator updateCoroutine;
	#endregion
}
