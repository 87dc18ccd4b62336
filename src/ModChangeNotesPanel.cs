/*
 * Edits a mod's change notes in a text input. Focus lifts the overlay, dialog and labels to depths
 * near int.MaxValue. Submitting filters profanity, stores the text in the input and through
 * ModPublisher.SetModChangeNotes, restores the depths captured in Awake and hovers onNavConfirm.
 * The tooltip shows on every frame that the input is empty, and no character limit is set here.
 */
using UnityEngine;

public class ModChangeNotesPanel : MonoBehaviour
{
  public ModPublisher modPublisher;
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
    string filtered = ModHelpers_Strings.ProfanityFilter(text);
    textInput.value = filtered;
    modPublisher.SetModChangeNotes(filtered);
    FocusLoss();
  }

  internal void ReloadUI(string dialogText)
  {
    textInput.value = dialogText;
  }

  void FocusGain()
  {
    hasFocus = true;
    // Overlay two below the labels and dialog one below, with a 1000 margin under int.MaxValue.
    int depth = int.MaxValue - 1000;
    overlaySprite.depth = depth - 2;
    dialogSprite.depth = depth - 1;
    textLabel.depth = depth;
    tooltipLabel.depth = depth;
    overlayGO.SetActive(true);
  }

  void FocusLoss()
  {
    // A submit without a prior focus gain leaves the depths alone.
    if (!hasFocus)
      return;


    hasFocus = false;
    // -1 sends the overlay behind the normal widgets.
    overlaySprite.depth = -1;
    dialogSprite.depth = dialogDepth;
    textLabel.depth = dialogTextDepth;
    tooltipLabel.depth = dialogTooltipDepth;
    overlayGO.SetActive(false);
    ModHelpers_NGUI.ForceHoverObject(onNavConfirm);
  }
}
