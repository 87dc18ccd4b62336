/*
 * Edits a scene's dialog line and speaker and passes changes to the scene editor, which then
 * revalidates. Submitted text is filtered before it is stored, and the speaker popup lists the
 * narrator first, then the layout's characters. Focusing the input raises the dialog widgets above
 * an overlay until submit, and the saved depths are restored afterward. The caret position is
 * tracked so InsertTag can drop tags where the user was typing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SceneDialogPanel : MonoBehaviour
{
    public ModDataManager modDataManager;
    public SceneEditor sceneEditor;

    public UIInput sceneTextInput;
    public UIButton whoSpeaksButton;
    public UIPopupList whoSpeaksPopupList;

    public GameObject eventTextTooltip;

    public GameObject[] onNavConfirmDialog;

    [Header("Highlighting dialogs")]
    public GameObject overlay;
    public UI2DSprite overlaySprite;
    public UI2DSprite dialogSprite;
    public UILabel dialogText;
    public UILabel dialogTooltip;

    private bool hasFocus;

    /// <summary>
    /// -1 until the input has been selected; ResetState sets it back, and InsertTag passes it to
    /// the helper.
    /// </summary>
    private int lastInputSelection = -1;
	/// <summary>
	/// These start values are replaced in Awake by the widgets' real depths.
	/// </summary>
	private int dialogDepth = 100; 
    private int dialogTextDepth = 102; 
    private int dialogTooltipDepth = 101; 
	
	void Awake()
    {
        this.dialogDepth = this.dialogSprite.depth;
        this.dialogTextDepth = this.dialogText.depth;
        this.dialogTooltipDepth = this.dialogTooltip.depth;

        this.sceneTextInput.characterLimit = ModConsts.MAX_LENGTH_DIALOG;
    }

    void Update()
    {
        if (this.sceneTextInput.isSelected)
        {
            // Kept after the input loses selection, so InsertTag still knows the last caret
            // position.
            this.lastInputSelection = this.sceneTextInput.selectionEnd;
        }

        bool lIsEmpty = (this.sceneTextInput.value.Length == 0);
        // The hint tooltip shows only while the text is empty.
        this.eventTextTooltip.SetActive(lIsEmpty);
    }

    public void OnGainFocus()
    {
        this.FocusGain();
    }
	
	public void OnSubmitDialogText(string text)
    {
        // The filtered text, not the typed text, goes both back into the input and to the editor.
        string lText = ModHelpers_Strings.ProfanityFilter(text);
        this.sceneTextInput.value = lText;
        this.sceneEditor.SetTextDialog(lText);
        this.sceneEditor.ReloadValidation();
        this.FocusLoss();
	}
	
	public void OnValueChangeSpeaker(UIPopupList speakerPopup)
    {
		string speaker = speakerPopup.value;
        this.sceneEditor.SetWhoSpeaks(speaker);
        this.whoSpeaksButton.normalSprite2D = this.modDataManager.GetCharacterIcon(speaker);
        this.sceneEditor.ReloadValidation();
    }

    internal void InsertTag(string tag)
    {
        ModHelpers_NGUI.InsertString(this.sceneTextInput, lastInputSelection, tag);
    }

    internal void ReloadSpeakerAfterCharacterChange(string currentSpeaker, List<string> layoutNames)
    {
        // Changes the caller's list, putting the narrator at index 0 before choosing the new
        // speaker.
        layoutNames.Insert(0, ModTag.TAG_NARRATOR_UPPER);
        
        // Runs before the popup items are replaced, because the lookup reads the old items.
        string newSpeaker = GetSpeakerAfterCharacterChange(currentSpeaker, layoutNames);

        whoSpeaksPopupList.items = layoutNames;
        this.whoSpeaksButton.normalSprite2D = modDataManager.GetCharacterIcon(newSpeaker);
        this.sceneEditor.SetWhoSpeaks(newSpeaker);
    }

    internal void ReloadUI(string dialogText, List<string> layoutNames, string whoSpeaks, bool speakerEnabled = true)
    {
        this.sceneTextInput.value = dialogText;

        layoutNames.Insert(0, ModTag.TAG_NARRATOR_UPPER);
        whoSpeaksPopupList.items = layoutNames;
        this.whoSpeaksButton.normalSprite2D = this.modDataManager.GetCharacterIcon(whoSpeaks);
        this.whoSpeaksButton.isEnabled = speakerEnabled;
    }

    internal void ResetState()
    {
        this.lastInputSelection = -1;
    }

    private void FocusGain()
    {
        this.hasFocus = true;

        // Stacks overlay below the dialog sprite, and that below the text and tooltip, all above
        // normal widgets.
        int lMaxDepth = int.MaxValue - 1000;
        this.overlaySprite.depth = lMaxDepth - 2;
        this.dialogSprite.depth = lMaxDepth - 1;
        this.dialogText.depth = lMaxDepth;
        this.dialogTooltip.depth = lMaxDepth;
        
        this.overlay.SetActive(true);
    }

    private void FocusLoss()
    {
        // Restores depths only after a FocusGain, so a second submit does nothing here.
        if (!this.hasFocus) return;

        this.hasFocus = false;

        this.overlaySprite.depth = -1;
        this.dialogSprite.depth = this.dialogDepth;
        this.dialogText.depth = this.dialogTextDepth;
        this.dialogTooltip.depth = this.dialogTooltipDepth;

        this.overlay.SetActive(false);

        ModHelpers_NGUI.ForceHoverObjects(this.onNavConfirmDialog);
    }

    /// <summary>
    /// Keeps the speaker if still listed; otherwise takes the name at its old slot. For example,
    /// old [NARRATOR, A, B], speaker B and new [NARRATOR, A, C] give C, since index 2 is below the
    /// count of 3.
    /// </summary>
    private string GetSpeakerAfterCharacterChange(string currentSpeaker, List<string> layoutNames)
    {
        if (layoutNames.Contains(currentSpeaker))
        {
            return currentSpeaker;
        }

        List<string> oldLayoutNames = whoSpeaksPopupList.items;

        if (oldLayoutNames.Contains(currentSpeaker))
        {
            int idx = oldLayoutNames.IndexOf(currentSpeaker);

            if (idx < layoutNames.Count)
            {
                return layoutNames[idx];
            }
        }

        // Falls back to the narrator when neither list gives a match.
        return ModTag.TAG_NARRATOR_UPPER;
    }
}
