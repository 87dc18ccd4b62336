/*
 * Edits the conditions an ending needs: a required earlier event, which option outcomes of that
 * event count, and which characters must have been chosen. Show fills every control from the
 * stored condition, or clears them when none exists. Toggle and popup changes write back through
 * ModController and then re-run validation. The ignoreInput flag stops those write-backs until one
 * Update has passed after Show.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndingRequirements : MonoBehaviour
{
	public ModDataManager modDataManager = null;
	public EventSelectOverlay eventSelectOverlay = null;
	public EndingEditor endingEditor = null;
	public ValidationPanel validationPanel = null;

	public UILabel endingNameLabel = null;

	[Header("Event")]
	public UIPopupList eventPopupList = null;
	public UILabel eventLabel = null;
	public UIToggle option1Success = null;
	public UILabel option1SuccessLabel = null;
	public UIToggle option1Fail = null;
	public GameObject option1FailGO = null;
	public UIToggle option2Success = null;
	public UILabel option2SuccessLabel = null;
	public UIToggle option2Fail = null;
	public GameObject option2FailGO = null;

	[Header("Character")]
	public UIToggle myselfToggle = null;
	public UIToggle calculesterToggle = null;
	public UIToggle damienToggle = null;
	public UIToggle liamToggle = null;
	public UIToggle mirandaToggle = null;
	public UIToggle pollyToggle = null;
	public UIToggle scottToggle = null;
	public UIToggle veraToggle = null;
	public UIToggle zoeToggle = null;
	public GameObject[] dlcToggleGos = null;

	ModEvent currEnding = null;

	/// <summary>
	/// Set by Show and cleared on the next frame, so value-change callbacks fired while Show fills
	/// the controls do not overwrite the stored requirements.
	/// </summary>
	bool ignoreInput = true;
	
	void Update ()
	{
		if (ignoreInput) ignoreInput = false;
	}

	#region Button Callbacks

	public void OnClickBack()
	{
		endingEditor.ShowEndingSettings();
	}

	public void OnClickRequiredEvent()
	{
		// Zero events shows a message, and more than 8 opens the scrollable overlay. For 1 to 8
		// events this does nothing here, and the enabled popup list handles the choice itself.
		if (eventPopupList.items.Count <= 0)
		{
			PopupOk.Instance.ShowPopup(ModText.NO_EVENTS_CREATED);
		}
		else if (eventPopupList.items.Count > 8)
		{
			List<string> list = eventPopupList.items;
			eventSelectOverlay.Show(list, OnEventSelect);
		}
	}

	public void OnClickValidate()
	{
		List<ModError> errors = new List<ModError>();
		currEnding.ValidateEndingRequirements(errors);
		ModHelpers_Validation.ShowEndingRequirementsErrors(errors);
	}

	public void OnValueChangeEvent() // eventPopupList
	{
		string val = eventPopupList.value;
		SelectEvent(val);
		ReloadContinuityButtons(val);
	}

    public void OnValueChangeCharacterToggle() // Character Toggles
	{
		UpdateRequiredCharacters();
		ReloadValidation();
	}

	public void OnValueChangeOption() // Option Toggles
	{
		UpdateRequiredOptions();
		ReloadValidation();
	}

	internal void OnEventSelect(string eventName)
	{
		SelectEvent(eventName);
		ReloadContinuityButtons(eventName);
	}
	#endregion

	#region Public methods
	internal void Hide()
	{
		gameObject.SetActive(false);
	}

	internal void Show(ModEvent ending)
	{
		ignoreInput = true;
		gameObject.SetActive(true);
		this.currEnding = ending;

		endingNameLabel.text = "ENDING: " + ending.EventName;

		// Setup the requested event UI.
		List<string> eventNames = ModController.instance.GetNotEndingEventNames();
		// The popup list is enabled only for 1 to 8 events, and larger lists go through the
		// overlay instead.
		eventPopupList.enabled = (eventNames.Count > 0 && !(eventNames.Count > 8));
		eventPopupList.items = eventNames;

		ModSEC requirements = ModController.instance.GetEventCondition(ending.EventName);
		if(requirements == null)
		{
			// With no stored condition, every control is reset, and "None" is used as the popup
			// value.
			eventPopupList.value = "None";
			eventLabel.text = ModText.NOT_SET;
			option1Success.value = false;
			option1Fail.value = false;
			option2Success.value = false;
			option2Fail.value = false;

			myselfToggle.value = false;
			calculesterToggle.value = false;
			damienToggle.value = false;
			liamToggle.value = false;
			mirandaToggle.value = false;
			pollyToggle.value = false;
			scottToggle.value = false;
			veraToggle.value = false;
			zoeToggle.value = false;
		}
		else
		{
			eventPopupList.value = requirements.requiredEvent;

	  		string eventLabelText = requirements.requiredEvent;
			// An empty required event is shown as NOT_SET, which UpdateRequiredOptions turns back
			// into an empty string.
			if (eventLabelText == string.Empty)
			{
				eventLabelText = ModText.NOT_SET;
			}

			eventLabel.text = eventLabelText;
			option1Success.value = requirements.IsOpt1Success();
			option1Fail.value = requirements.IsOpt1Failure();
			option2Success.value = requirements.IsOpt2Success();
			option2Fail.value = requirements.IsOpt2Failure();

			// A null character list is treated as empty so the Contains checks below still work.
			string[] requiredCharacters = requirements.cNpcsChosenForProm ?? new string[0];
			List<string> charNames = new List<string>(requiredCharacters);
			// The "myself" toggle is stored under the name "NONE".
			myselfToggle.value = charNames.Contains("NONE");
			calculesterToggle.value = charNames.Contains("CALCULESTER");
			damienToggle.value = charNames.Contains("DAMIEN");
			liamToggle.value = charNames.Contains("LIAM");
			mirandaToggle.value = charNames.Contains("MIRANDA");
			pollyToggle.value = charNames.Contains("POLLY");
			scottToggle.value = charNames.Contains("SCOTT");
			veraToggle.value = charNames.Contains("VERA");
			zoeToggle.value = charNames.Contains("ZOE");

			ReloadContinuityButtons(requirements.requiredEvent);
		}

		bool hasDlc = modDataManager.HasDlc();
		// DLC character toggles are shown only when the DLC is present.
		for (int i = 0; i < dlcToggleGos.Length; i++)
		{
			dlcToggleGos[i].SetActive(hasDlc);
		}

		ReloadValidation();
	}
	#endregion

	#region Util funcs

	void ReloadContinuityButtons(string eventName)
	{
		// Cafeteria events have no failure outcome, so their fail toggles are hidden and the
		// success labels drop the "> Success" text.
		NGameConstants.EEventType eventType = ModController.instance.GetEventType(eventName);
		if (eventType != NGameConstants.EEventType.Cafeteria)
		{
			option1SuccessLabel.text = "A > Success";
			option2SuccessLabel.text = "B > Success";
			option1FailGO.SetActive(true);
			option2FailGO.SetActive(true);
		}
		else // is cafeteria, so only success is applicable
		{
			option1SuccessLabel.text = "A";
			option2SuccessLabel.text = "B";
			option1FailGO.SetActive(false);
			option2FailGO.SetActive(false);
		}
	}

	void ReloadValidation()
	{
		List<ModError> errors = new List<ModError>();
		currEnding.ValidateEndingRequirements(errors);
		validationPanel.ReloadUI(errors);
	}

	void SelectEvent(string eventName)
	{
		eventLabel.text = eventName;
		UpdateRequiredOptions();
		ReloadValidation();
	}

	void UpdateRequiredCharacters()
	{
		// The characters are rebuilt from the toggles each time in a fixed order and replace the
		// stored list completely.
		if (ignoreInput) return;

		List<string> charNames = new List<string>();
		if (myselfToggle.value) charNames.Add("NONE");
		if (calculesterToggle.value) charNames.Add("CALCULESTER");
		if (damienToggle.value) charNames.Add("DAMIEN");
		if (liamToggle.value) charNames.Add("LIAM");
		if (mirandaToggle.value) charNames.Add("MIRANDA");
		if (pollyToggle.value) charNames.Add("POLLY");
		if (scottToggle.value) charNames.Add("SCOTT");
		if (veraToggle.value) charNames.Add("VERA");
		if (zoeToggle.value) charNames.Add("ZOE");

		ModController.instance.SetEndingNpcRequirements(currEnding.EventName, charNames.ToArray());
	}

	void UpdateRequiredOptions()
	{
		if (ignoreInput) return;

		// The event name is taken from the label, so SelectEvent must set the label before this
		// runs.
		string currEvent = eventLabel.text;
		if (currEvent == ModText.NOT_SET) currEvent = string.Empty;
		ModController.instance.SetEndingEventConditions(currEnding.EventName, currEvent, option1Success.value, option1Fail.value, option2Success.value, option2Fail.value);
	}
	#endregion
}
