/*
 * Edits an item's description in a text input limited to MAX_LENGTH_ITEM_NARRATIVE_DESCRIPTION
 * characters. Gaining focus raises the overlay, dialog and labels to depths near int.MaxValue so
 * the editor draws above everything else. Submitting runs the text through the profanity filter,
 * writes it to the input and to ItemSettings, restores the depths recorded in Awake and moves
 * navigation hover to onNavConfirm. The tooltip shows on every frame that the input is empty.
 */
using UnityEngine;

public class ItemDescriptionPanel : MonoBehaviour
{
  public ItemSettings itemSettings;
  public GameObject tooltipGO;
  public GameObject overlayGO;
  public UIInput textInput;
  public UI2DSprite overlaySprite;
  public UI2DSprite dialogSprite;
  public UILabel textLabel;
  public UILabel tooltipLabel;

  [Header("Navigation")]
  public GameObject onNavConfirm;

  /// <summary>
  /// These defaults are replaced in Awake by the depths set on the sprites and labels, which
  /// FocusLoss restores.
  /// </summary>
  int dialogDepth = 100;
  int dialogTextDepth = 102;
  int dialogTooltipDepth = 101;

  void Awake()
  {
    dialogDepth = dialogSprite.depth;
    dialogTextDepth = textLabel.depth;
    dialogTooltipDepth = tooltipLabel.depth;
    textInput.characterLimit = ModConsts.MAX_LENGTH_ITEM_NARRATIVE_DESCRIPTION;
  }

  void Update()
  {
    bool show_tooltip = textInput.value.Length == 0;
    tooltipGO.SetActive(show_tooltip);
  }

  bool hasFocus = false;

  public void OnGainFocus()
  {
    FocusGain();
  }

  public void OnSubmitDialogText(string text)
  {
    string filtered = ModHelpers_Strings.ProfanityFilter(text);
    textInput.value = filtered;
    itemSettings.SetItemDescription(filtered);
    FocusLoss();
  }

  internal void ReloadUI(string dialogText)
  {
    textInput.value = dialogText;
  }

  void FocusGain()
  {
    hasFocus = true;
    // Layering is overlay at depth-2, then dialog at depth-1, then both labels at depth, all kept
    // 1000 below int.MaxValue.
    int depth = int.MaxValue - 1000;
    overlaySprite.depth = depth - 2;
    dialogSprite.depth = depth - 1;
    textLabel.depth = depth;
    tooltipLabel.depth = depth;
    overlayGO.SetActive(true);
  }

  void FocusLoss()
  {
    // Depths are only restored after a focus gain, so a submit without focus changes nothing here.
    if (!hasFocus)
      return;


    hasFocus = false;
    // Depth -1 drops the overlay behind the normal widgets.
    overlaySprite.depth = -1;
    dialogSprite.depth = dialogDepth;
    textLabel.depth = dialogTextDepth;
    tooltipLabel.depth = dialogTooltipDepth;
    overlayGO.SetActive(false);
    ModHelpers_NGUI.ForceHoverObject(onNavConfirm);
  }
}
