/*
 * Edits the two choices of an option scene: their texts, required stats and, for some event types,
 * the lovable characters, writing each change to eventSceneEditor and then calling
 * ReloadValidation. ReloadUI fills the inputs from the scene and picks one of four layouts by
 * event type and subtype, toggling the stat and love buttons, anchor sizes, OK labels and fail
 * buttons. Focusing an input raises that option's widgets and a shared overlay to very high
 * depths, and submitting filters the text, stores it and restores the depths captured in Awake.
 * Update remembers the last selected input and caret position so InsertTag can place a tag there
 * later.
 */
using UnityEngine;

public class SceneOptionsPanel : MonoBehaviour
{
	public ModDataManager modDataManager;

	public EventSceneEditor eventSceneEditor;
	public SceneNavigationPanel sceneNavigationPanel;

	[Header("Option 1 References")]
	public UIButton option1LoveButton;
	public UIPopupList option1LoveList;
	public UIButton option1StatButton;
	public UIPopupList option1StatList;

	public UIInput sceneOption1Input;
	public UILabel option1OKButtonLabel;
	public GameObject option1FailButton;
	public GameObject option1Tooltip;

	/// <summary>
	/// Passed to ModHelpers_NGUI.ForceHoverObjects when option 1 loses focus.
	/// </summary>
	public GameObject[] onNavConfirmOptions1;

	[Header("Option 2 References")]
	public UIButton option2LoveButton;
	public UIPopupList option2LoveList;
	public UIButton option2StatButton;
	public UIPopupList option2StatList;

	public UIInput sceneOption2Input;
	public UILabel option2OKButtonLabel;
	public GameObject option2FailButton;
	public GameObject option2Tooltip;

	public GameObject[] onNavConfirmOptions2;

	[Header("Highlighting dialogs")]
	public GameObject overlay;
	public UI2DSprite overlaySprite;
	
	public UI2DSprite option1Sprite;
	public UILabel option1TextLabel;
	public UILabel option1NameLabel;
	public UILabel option1TooltipLabel;

	public UI2DSprite option2Sprite;
	public UILabel option2TextLabel;
	public UILabel option2TooltipLabel;
	public UILabel option2NameLabel;

	/// <summary>
	/// Set only while an input is selected and kept afterwards. It is null before any selection or
	/// after ResetState. lastInputSelection is the caret end, with -1 meaning none was recorded.
	/// </summary>
	private UIInput lastInputEdited;
	private int lastInputSelection = -1;

	private bool hasFocusOption1;
	private bool hasFocusOption2;

	/// <summary>
	/// These defaults are replaced in Awake with option 1's widget depths, and focus loss restores
	/// those same values on both options' widgets.
	/// </summary>
	private int optionDepth 		= 100;
	private int optionTextDepth		= 102;
	private int optionTooltipDepth	= 101;
	private int optionNameDepth		= 101;

	private void Awake()
	{
		optionDepth			= option1Sprite.depth;
		optionTextDepth		= option1TextLabel.depth;
		optionTooltipDepth	= option1TooltipLabel.depth;
		optionNameDepth		= option1NameLabel.depth;

		sceneOption1Input.characterLimit = ModConsts.MAX_LENGTH_OPTION;
		sceneOption2Input.characterLimit = ModConsts.MAX_LENGTH_OPTION;
	}

	private void Update()
	{
		// Only a selected input overwrites the record, so the last caret position stays available
		// after the input is deselected.
		if (sceneOption1Input.isSelected)
		{
			lastInputEdited = sceneOption1Input;
			lastInputSelection = lastInputEdited.selectionEnd;
		}
		else if (sceneOption2Input.isSelected)
		{
			lastInputEdited = sceneOption2Input;
			lastInputSelection = lastInputEdited.selectionEnd;
		}

		// The tooltip is visible only while the matching input is empty.
		bool showTooltipOption1 = sceneOption1Input.value.Length == 0;
		option1Tooltip.SetActive(showTooltipOption1);

		bool showTooltipOption2 = sceneOption2Input.value.Length == 0;
		option2Tooltip.SetActive(showTooltipOption2);
	}

	public void OnGainFocusOption1()
	{
		FocusGainOption1();
	}

	public void OnGainFocusOption2()
	{
		FocusGainOption2();
	}

	public void OnClickOption1Success()
	{
		sceneNavigationPanel.ShowOption1Success();
	}

	public void OnClickOption1Fail()
	{
		sceneNavigationPanel.ShowOption1Fail();
	}

	public void OnClickOption2Success()
	{
		sceneNavigationPanel.ShowOption2Success();
	}

	public void OnClickOption2Fail()
	{
		sceneNavigationPanel.ShowOption2Fail();
	}

	/// <summary>
	/// The filtered text is written back to the input so that it shows exactly what is stored.
	/// Validation is then refreshed, and focus is dropped last to restore the normal depths.
	/// </summary>
	public void OnSubmitOption1Text(string text)
	{
		string textFiltered = ModHelpers_Strings.ProfanityFilter(text);
		sceneOption1Input.value = textFiltered;
		eventSceneEditor.SetTextOption1(textFiltered);
		eventSceneEditor.ReloadValidation();
		FocusLossOption1();
	}

	public void OnSubmitOption2Text(string text)
	{
		string textFiltered = ModHelpers_Strings.ProfanityFilter(text);
		sceneOption2Input.value = textFiltered;
		eventSceneEditor.SetTextOption2(textFiltered);
		eventSceneEditor.ReloadValidation();
		FocusLossOption2();
	}

	public void OnValueChangeStatOption1(UIPopupList statPopup)
	{
		// The item position is used both as the EStat value and as the sprite index, so the popup
		// items, the EStat order and statSprites must line up. IndexOf gives -1 for a value that
		// is not in the list.
		int index = statPopup.items.IndexOf(statPopup.value);
		eventSceneEditor.SetStatOption1((NGameConstants.EStat)index);
		option1StatButton.normalSprite2D = modDataManager.statSprites[index];
		eventSceneEditor.ReloadValidation();
	}

	public void OnValueChangeStatOption2(UIPopupList statPopup)
	{
		int index = statPopup.items.IndexOf(statPopup.value);
		eventSceneEditor.SetStatOption2((NGameConstants.EStat)index);
		option2StatButton.normalSprite2D = modDataManager.statSprites[index];
		eventSceneEditor.ReloadValidation();
	}

	public void OnValueChangeLoveOption1(UIPopupList lovePopup)
	{
		SetLove1(lovePopup.value);
		eventSceneEditor.ReloadValidation();
	}

	public void OnValueChangeLoveOption2(UIPopupList lovePopup)
	{
		SetLove2(lovePopup.value);
		eventSceneEditor.ReloadValidation();
	}

	/// <summary>
	/// With no input recorded yet, the tag goes into option 1's input at lastInputSelection.
	/// </summary>
	internal void InsertTag(string tag)
	{
		if (lastInputEdited == null)
		{
			ModHelpers_NGUI.InsertString(sceneOption1Input, lastInputSelection, tag);
		}
		else
		{
			ModHelpers_NGUI.InsertString(lastInputEdited, lastInputSelection, tag);
		}
	}

	internal void ReloadUI(ModEvent modEvent, ModScene modScene)
	{
		NGameConstants.EEventType eventType = modEvent.EventType;

		// Only the English texts are loaded: option 1 from Text and option 2 from TextOption2.
		sceneOption1Input.value = modScene.Text[NGameConstants.ELanguage.English];
		sceneOption2Input.value = modScene.TextOption2[NGameConstants.ELanguage.English];

		// Item events and unlisted event types get the same layout as Normal. Cafeteria events
		// split on subtype into a lovable layout or a layout with no pickers.
		if (eventType == NGameConstants.EEventType.Normal)
		{
			ShowNormal(modEvent.StatRequired_Option1, modEvent.StatRequired_Option2);
		}
		else if (eventType == NGameConstants.EEventType.Cafeteria)
		{
			if (modEvent.eventSubType == EventSubType.CafeteriaLovables)
			{
				ShowCafeteriaLovable(modEvent.GetLoveOption1(), modEvent.GetLoveOption2());
			}
			else
			{
				ShowCafeteriaMinorNPC();
			}
		}
		else if (eventType == NGameConstants.EEventType.LoveChoice)
		{
			ShowLoveChoice(modEvent.StatRequired_Option1, modEvent.StatRequired_Option2, modEvent.GetLoveOption1(), modEvent.GetLoveOption2());
		}
		else if (eventType == NGameConstants.EEventType.Item)
		{
			ShowNormal(modEvent.StatRequired_Option1, modEvent.StatRequired_Option2);
		}
		else
		{
			ShowNormal(modEvent.StatRequired_Option1, modEvent.StatRequired_Option2);
		}
	}

	internal void ResetState()
	{
		lastInputEdited = null;
		lastInputSelection = -1;
	}

	public void FocusGainOption1()
	{
		hasFocusOption1 = true;

		// The ordering from base_depth - 3 up to base_depth puts the overlay under the sprite, the
		// sprite under the name and tooltip, and the text above all of them.
		const int base_depth = int.MaxValue - 1000;

		overlaySprite.depth = base_depth -3;

		option1Sprite.depth = base_depth -2;
		option1NameLabel.depth = base_depth -1;
		option1TooltipLabel.depth = base_depth -1;
		option1TextLabel.depth = base_depth;

		overlay.SetActive(true);
	}

	public void FocusLossOption1()
	{
		// The flag makes the restore a no-op when focus was never gained or is already gone.
		if (!hasFocusOption1)
			return;

		hasFocusOption1 = false;

		// The overlay sprite returns to -1 instead of a captured value.
		overlaySprite.depth = -1;

		option1Sprite.depth = optionDepth;
		option1TextLabel.depth = optionTextDepth;
		option1TooltipLabel.depth = optionTooltipDepth;
		option1NameLabel.depth = optionNameDepth;
		
		overlay.SetActive(false);

		ModHelpers_NGUI.ForceHoverObjects(onNavConfirmOptions1);
	}

	public void FocusGainOption2()
	{
		hasFocusOption2 = true;

		const int base_depth = int.MaxValue - 1000;

		overlaySprite.depth = base_depth -3;

		option2Sprite.depth = base_depth -2;
		option2NameLabel.depth = base_depth -1;
		option2TooltipLabel.depth = base_depth -1;
		option2TextLabel.depth = base_depth;

		overlay.SetActive(true);
	}

	public void FocusLossOption2()
	{
		if (!hasFocusOption2)
			return;

		hasFocusOption2 = false;

		overlaySprite.depth = -1;

		option2Sprite.depth = optionDepth;
		option2TextLabel.depth = optionTextDepth;
		option2TooltipLabel.depth = optionTooltipDepth;
		option2NameLabel.depth = optionNameDepth;

		overlay.SetActive(false);

		ModHelpers_NGUI.ForceHoverObjects(onNavConfirmOptions2);
	}

	private void SetLove1(string lovableCharacter)
	{
		Sprite iconSprite = modDataManager.GetCharacterIcon(lovableCharacter);

		eventSceneEditor.SetLoveOption1(lovableCharacter);
		option1LoveButton.normalSprite2D = iconSprite;
	}

	private void SetLove2(string lovableCharacter)
	{
		Sprite iconSprite = modDataManager.GetCharacterIcon(lovableCharacter);

		eventSceneEditor.SetLoveOption2(lovableCharacter);
		option2LoveButton.normalSprite2D = iconSprite;
	}

	private void ShowNormal(NGameConstants.EStat stat1, NGameConstants.EStat stat2)
	{
		option1LoveButton.gameObject.SetActive(false);
		option2LoveButton.gameObject.SetActive(false);

		option1StatButton.gameObject.SetActive(true);
		option2StatButton.gameObject.SetActive(true);

		// The stat enum value indexes the popup items, so items must be listed in EStat order.
		option1StatList.value = option1StatList.items[(int)stat1];
		option2StatList.value = option2StatList.items[(int)stat2];

		//						     statB  statT   loveB   loveT
		SetSizes(-172, 8, -172, 8);

		option1OKButtonLabel.text = "[c][22dd22]SUCCESS[-][/c]";
		option2OKButtonLabel.text = "[c][22dd22]SUCCESS[-][/c]";

		option1FailButton.SetActive(true);
		option2FailButton.SetActive(true);
	}

	/// <summary>
	/// Shows love pickers without stats. Each option's list value, editor value and button icon are
	/// set from the event's current love choices.
	/// </summary>
	private void ShowCafeteriaLovable(string love1, string love2)
	{
		option1LoveButton.gameObject.SetActive(true);
		option2LoveButton.gameObject.SetActive(true);

		option1StatButton.gameObject.SetActive(false);
		option2StatButton.gameObject.SetActive(false);

		option1LoveList.value = love1;
		option2LoveList.value = love2;

		SetLove1(love1);
		SetLove2(love2);
		
		//						     statB  statT   loveB   loveT
		SetSizes(-172, 8, -172, 8);

		// The labels "A" and "B" match the cafeteria entries of SceneNavigationPanel's branch
		// popup. Fail buttons are hidden because cafeteria events have no failure blocks there.
		option1OKButtonLabel.text = "A";
		option2OKButtonLabel.text = "B";

		option1FailButton.SetActive(false);
		option2FailButton.SetActive(false);

		var lovables = modDataManager.GetLovableNames();

		option1LoveList.items = lovables;
		option2LoveList.items = lovables;
	}

	/// <summary>
	/// Hides both pickers and leaves list values and anchor sizes as they were.
	/// </summary>
	private void ShowCafeteriaMinorNPC()
	{
		option1LoveButton.gameObject.SetActive(false);
		option2LoveButton.gameObject.SetActive(false);

		option1StatButton.gameObject.SetActive(false);
		option2StatButton.gameObject.SetActive(false);

		option1OKButtonLabel.text = "A";
		option2OKButtonLabel.text = "B";

		option1FailButton.SetActive(false);
		option2FailButton.SetActive(false);
	}

	/// <summary>
	/// Shows stat and love pickers together. SetSizes is called with -80..0 for stat and -160..-80
	/// for love, so the two buttons stack vertically instead of sharing the -172..8 span used when
	/// only one is shown.
	/// </summary>
	private void ShowLoveChoice(NGameConstants.EStat stat1, NGameConstants.EStat stat2, string love1, string love2)
	{
		option1LoveButton.gameObject.SetActive(true);
		option2LoveButton.gameObject.SetActive(true);

		option1StatButton.gameObject.SetActive(true);
		option2StatButton.gameObject.SetActive(true);

		option1LoveList.value = love1;
		option2LoveList.value = love2;

		SetLove1(love1);
		SetLove2(love2);
		
		option1StatList.value = option1StatList.items[(int)stat1];
		option2StatList.value = option2StatList.items[(int)stat2];

		//						     statB  statT   loveB   loveT
		SetSizes(-80, 0, -160, -80);

		option1OKButtonLabel.text = "[c][22dd22]SUCCESS[-][/c]";
		option2OKButtonLabel.text = "[c][22dd22]SUCCESS[-][/c]";

		option1FailButton.SetActive(true);
		option2FailButton.SetActive(true);

		var lovables = modDataManager.GetLovableNames();

		option1LoveList.items = lovables;
		option2LoveList.items = lovables;
	}

	/// <summary>
	/// Writes the same absolute anchor offsets to both options' stat and love sprites, keeping the
	/// two options laid out identically.
	/// </summary>
	private void SetSizes(int statBottom, int statTop, int loveBottom, int loveTop)
	{
		UI2DSprite opt1StatSprite = option1StatButton.GetComponent<UI2DSprite>();
		UI2DSprite opt1LoveSprite = option1LoveButton.GetComponent<UI2DSprite>();

		opt1StatSprite.bottomAnchor.absolute = statBottom;
		opt1StatSprite.topAnchor.absolute = statTop;

		opt1LoveSprite.bottomAnchor.absolute = loveBottom;
		opt1LoveSprite.topAnchor.absolute = loveTop;

		UI2DSprite opt2StatSprite = option2StatButton.GetComponent<UI2DSprite>();
		UI2DSprite opt2LoveSprite = option2LoveButton.GetComponent<UI2DSprite>();

		opt2StatSprite.bottomAnchor.absolute = statBottom;
		opt2StatSprite.topAnchor.absolute = statTop;

		opt2LoveSprite.bottomAnchor.absolute = loveBottom;
		opt2LoveSprite.topAnchor.absolute = loveTop;
	}
}
