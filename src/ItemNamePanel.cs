/*
 * Edits an item's name in a text input limited to MAX_LENGTH_ITEM_NARRATIVE_NAME characters. Focus
 * lifts the overlay, dialog and labels to depths near int.MaxValue. Submitting filters profanity,
 * stores the text in the input and through ItemSettings.SetItemName, restores the depths captured
 * in Awake and hovers onNavConfirm. The tooltip shows on every frame that the input is empty.
 */
using UnityEngine;

public class ItemNamePanel : MonoBehaviour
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
  /// Overwritten in Awake with the depths set on the widgets; FocusLoss restores them.
  /// </summary>
  int dialogDepth = 100;
  int dialogTextDepth = 102;
  int dialogTooltipDepth = 101;

  void Awake()
  {
    dialogDepth = dialogSprite.depth;
    dialogTextDepth = textLabel.depth;
    dialogTooltipDepth = tooltipLabel.depth;
    textInput.characterLimit = ModConsts.MAX_LENGTH_ITEM_NARRATIVE_NAME;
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
    itemSettings.SetItemName(filtered);
    FocusLoss();
  }

  internal void ReloadUI(string dialogText)
  {
    textInput.value = dialogText;
  }

  void FocusGain()
  {
    hasFocus = true;
    // Overlay sits two below the labels and the dialog one below, all 1000 below int.MaxValue.
    int depth = int.MaxValue - 1000;
    overlaySprite.depth = depth - 2;
    dialogSprite.depth = depth - 1;
    textLabel.depth = depth;
    tooltipLabel.depth = depth;
    overlayGO.SetActive(true);
  }

  void FocusLoss()
  {
    // Without a prior focus gain there is nothing to restore.
    if (!hasFocus)
      return;


    hasFocus = false;
    // -1 sends the overlay behind the rest of the UI.
    overlaySprite.depth = -1;
    dialogSprite.depth = dialogDepth;
    textLabel.depth = dialogTextDepth;
    tooltipLabel.depth = dialogTooltipDepth;
    overlayGO.SetActive(false);
    ModHelpers_NGUI.ForceHoverObject(onNavConfirm);
  }
}
