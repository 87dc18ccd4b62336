/*
 * Edits an item's price in a text input. Focus lifts the overlay, dialog and labels to depths near
 * int.MaxValue. Submitting passes the text unfiltered to ItemSettings.SetPrice, with an empty
 * entry turned into "0", then restores the depths captured in Awake and hovers onNavConfirm.
 * Unlike the name and description panels, no character limit is set here.
 */
using UnityEngine;

public class ItemPricePanel : MonoBehaviour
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
    // An empty submission becomes "0", so SetPrice is never given an empty string.
    if (text == string.Empty)
    {
      text = "0";
    }

    textInput.value = text;
    itemSettings.SetPrice(text);
    FocusLoss();
  }

  internal void ReloadUI(string dialogText)
  {
    textInput.value = dialogText;
  }

  void FocusGain()
  {
    hasFocus = true;
    // Same stacking as the other text panels: overlay, then dialog, then labels at the top.
    int depth = int.MaxValue - 1000;
    overlaySprite.depth = depth - 2;
    dialogSprite.depth = depth - 1;
    textLabel.depth = depth;
    tooltipLabel.depth = depth;
    overlayGO.SetActive(true);
  }

  void FocusLoss()
  {
    // Restoring only makes sense after a focus gain.
    if (!hasFocus)
      return;


    hasFocus = false;
    overlaySprite.depth = -1;
    dialogSprite.depth = dialogDepth;
    textLabel.depth = dialogTextDepth;
    tooltipLabel.depth = dialogTooltipDepth;
    overlayGO.SetActive(false);
    ModHelpers_NGUI.ForceHoverObject(onNavConfirm);
  }
}
