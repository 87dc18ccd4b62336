/*
 * Shows either the passed or the failed indicator, and lets a Validate button invoke a UnityEvent
 * assigned in the inspector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ValidationPanel : MonoBehaviour
{
	#region Custom MonoBehaviour Events
	[Serializable]
	public class ValidateEvent : UnityEngine.Events.UnityEvent
	{ }

	public ValidateEvent OnValidate;
	#endregion

	#region Event Trigger Methods
	public void OnClickValidate()
	{
		if (OnValidate != null)
			OnValidate.Invoke();
	}
	#endregion

	#region Core Methods
	/// <summary>
	/// Exactly one of the two indicators is active after each call.
	/// </summary>
	internal void ReloadUI(bool hasErrors)
	{
		validationOK.SetActive(!hasErrors);
		validationFailed.SetActive(hasErrors);
	}

	internal void ReloadUI(List<ModError> errorsList)
	{
		// Any entry in the list counts as failure; an empty list shows OK.
		ReloadUI(errorsList.Count > 0);
	}
	#endregion

	#region Resources
	public GameObject validationFailed;
	public GameObject validationOK;
	#endregion
}
