/*
 * Lets the user pick a placeholder tag to insert into text, by way of the callback given to Show.
 * Category buttons switch between the verb, noun, gender and stats sub-panels by toggling their
 * GameObjects. Every tag choice ends in InsertTag, which passes the tag string to the callback and
 * hides the panel. Verb tags are assembled from two verb forms supplied through OnSubmitHeShe and
 * OnSubmitThey. UpdateSendButton keeps the verb send button enabled only while both forms are
 * non-empty.
 */
using System;
using UnityEngine;

public class TagSelectPanel : MonoBehaviour
{
	#region MonoBehaviour Methods
	/// <summary>
	/// Re-evaluates the verb send button every frame, in addition to the calls made when a verb
	/// form is submitted.
	/// </summary>
	void Update()
	{
		UpdateSendButton();
	}
	#endregion
		
	#region Click Events
	public void OnClickBack()
	{
		this.gameObject.SetActive(false);
	}

	public void OnClickBackToCategories()
	{
		buttons.SetActive(true);
		verbTags.SetActive(false);
		nounTags.SetActive(false);
		genderTags.SetActive(false);
		statsTags.SetActive(false);
	}

	public void OnClickGenderTags()
	{
		buttons.SetActive(false);
		verbTags.SetActive(false);
		nounTags.SetActive(false);
		genderTags.SetActive(true);
		statsTags.SetActive(false);
	}
		
	public void OnClickNounTags()
	{
		buttons.SetActive(false);
		verbTags.SetActive(false);
		nounTags.SetActive(true);
		genderTags.SetActive(false);
		statsTags.SetActive(false);
	}

	public void OnClickStatsTags()
	{
		buttons.SetActive(false);
		verbTags.SetActive(false);
		nounTags.SetActive(false);
		genderTags.SetActive(false);
		statsTags.SetActive(true);
		// The stats sub-panel is shown after its container is activated, and it later supplies the
		// tag read in OnClick_StatsConfirm.
		statsTagsPanel.Show();
	}
	
	public void OnClickVerbTags()
	{
		// Entering the verb view clears both stored forms and both inputs, then disables the send
		// button until new forms arrive.
		hesheVerb = string.Empty;
		theyVerb = string.Empty;
		hesheInput.value = string.Empty;
		theyInput.value = string.Empty;
		buttons.SetActive(false);
		verbTags.SetActive(true);
		nounTags.SetActive(false);
		genderTags.SetActive(false);
		sendVerbButton.isEnabled = false;
	}

	#region Noun Tags
	public void OnClick_Noun_CurrentPlayerName()
	{
		InsertTag("%CURRENTPLAYERNAME%");
	}

	public void OnClick_Noun_CurrentPlayerNameCaps()
	{
		InsertTag("%CURRENTPLAYERNAMECAPS%");
	}

	public void OnClick_Noun_AnyPlayerName()
	{
		InsertTag("%ANYPLAYERNAME%");
	}

	public void OnClick_Noun_PlayerNameBlue()
	{
		InsertTag("%PLAYERNAMEBLUE%");
	}

	public void OnClick_Noun_PlayerNameGreen()
	{
		InsertTag("%PLAYERNAMEGREEN%");
	}

	public void OnClick_Noun_PlayerNameRed()
	{
		InsertTag("%PLAYERNAMERED%");
	}

	public void OnClick_Noun_PlayerNameYellow()
	{
		InsertTag("%PLAYERNAMEYELLOW%");
	}

	public void OnClick_Noun_CurrentLocation()
	{
		InsertTag("%CURRENTLOCATION%");
	}
	#endregion

	#region Gender Tags
	public void OnClick_Gender_HeShe()
	{
		InsertTag("%HESHE%");
	}

	public void OnClick_Gender_HimHer()
	{
		InsertTag("%HIMHER%");
	}

	public void OnClick_Gender_HisHer()
	{
		InsertTag("%HISHER%");
	}

	public void OnClick_Gender_HimselfHerself()
	{
		InsertTag("%HIMSELFHERSELF%");
	}

	public void OnClick_Gender_BrotherSister()
	{
		InsertTag("%BROTHERSISTER%");
	}

	public void OnClick_Gender_ManWoman()
	{
		InsertTag("%MANWOMAN%");
	}

	public void OnClick_Gender_KingQueen()
	{
		InsertTag("%KINGQUEEN%");
	}

	public void OnClick_Gender_PrincePrincess()
	{
		InsertTag("%PRINCEPRINCESS%");
	}

	public void OnClick_Gender_KnightKnightess()
	{
		InsertTag("%KNIGHTKNIGHTESS%");
	}

	public void OnClick_Gender_MrMrs()
	{
		InsertTag("%MRMRS%");
	}
	#endregion

	#region Stats Tags
	public void OnClick_StatsConfirm()
	{
		// Inserts whatever tag string StatTagsPanel.GetTag returns.
		string statTag = statsTagsPanel.GetTag();
		InsertTag(statTag);
	}
	#endregion

	#region Verb Tags
	public void OnClick_VerbConfirm()
	{
		// Combines the two forms, so "runs" and "run" become "%VERB_runs_run%".
		string verbTag = "%VERB_" + hesheVerb + "_" + theyVerb + "%";
		InsertTag(verbTag);
	}
	#endregion
	#endregion

	#region Core Methods
	/// <summary>
	/// Called from VerbTagPanel with text that has already been profanity-filtered.
	/// </summary>
	internal void OnSubmitHeShe(string text)
	{
		hesheVerb = text;
		UpdateSendButton();
	}

	internal void OnSubmitThey(string text)
	{
		theyVerb = text;
		UpdateSendButton();
	}

	/// <summary>
	/// Always opens on the category buttons with every sub-panel hidden, replacing any earlier
	/// callback.
	/// </summary>
	public void Show(Action<string> OnTagSelect)
	{
		this.gameObject.SetActive(true);
		this.OnTagSelect = OnTagSelect;
		buttons.SetActive(true);
		verbTags.SetActive(false);
		nounTags.SetActive(false);
		genderTags.SetActive(false);
		statsTags.SetActive(false);
	}

	/// <summary>
	/// The callback runs before hiding; when none was given, the panel still closes.
	/// </summary>
	void InsertTag(string tag)
	{
		if (OnTagSelect != null)
			OnTagSelect(tag);
		
		this.gameObject.SetActive(false);
	}

	internal void UpdateSendButton()
	{
		// Enabled only when both forms hold text; an empty string in either keeps the button
		// disabled.
		bool isEnabled = (hesheVerb != string.Empty) && (theyVerb != string.Empty);
		sendVerbButton.isEnabled = isEnabled;
	}
	#endregion

	#region Resources
	public GameObject buttons;
	public GameObject verbTags;
	public GameObject nounTags;
	public GameObject genderTags;
	public GameObject statsTags;

	public UIButton sendVerbButton;
	public UIInput hesheInput;
	public UIInput theyInput;

	public StatTagsPanel statsTagsPanel;
	#endregion

	#region Variables
	Action<string> OnTagSelect;
	string hesheVerb = string.Empty;
	string theyVerb = string.Empty;
	#endregion
}
