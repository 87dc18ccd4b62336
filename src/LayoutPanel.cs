/*
 * Shows the character slots for the current scene's layout and lets the player change who fills a
 * slot. Awake builds illusPanelsMatrix, indexed by the integer value of the scene's SceneLayout.
 * ReloadUI hides the previous layout's panels, shows the new layout's panels and fills each slot
 * from layoutCharacters by position. Clicking a slot records its index and opens the outfit
 * selector. OnChangeCharacter then writes the choice back through SceneEditor, refreshes that slot
 * and has the editor reload speakers and validation.
 */
using System.Collections.Generic;
using UnityEngine;

public class LayoutPanel : MonoBehaviour
{
  [Header("External References")]
  public OutfitSelectPanel outfitSelectPanel;
  public ModDataManager modDataManager;

  [Header("References")]
  public SceneEditor sceneEditor;
  public EventIllustrationPanel[] illusSoloPanel;
  public EventIllustrationPanel[] illusDuoPanel;
  public EventIllustrationPanel[] illusTrioPanel;
  public EventIllustrationPanel[] illusQuartetPanel;
  public EventIllustrationPanel[] illusTeam1to2Panel;
  public EventIllustrationPanel[] illusTeam2to1Panel;
  public EventIllustrationPanel[] illusTeam2to2Panel;
  public EventIllustrationPanel[] illusTeam1to3Panel;
  public EventIllustrationPanel[] illusTeam3to1Panel;
  /// <summary>
  /// Row i serves the layout whose SceneLayout value is i; the final empty row gives that layout no
  /// slots at all.
  /// </summary>
  private EventIllustrationPanel[][] illusPanelsMatrix;

  /// <summary>
  /// -1 means no layout has been shown yet; HideLayout and ShowLayout skip negative indexes.
  /// GetLayoutNames and GetCharacterIdx index with it, so ReloadUI must have run first.
  /// </summary>
  private int currLayoutIdx = -1;
  /// <summary>
  /// Set when a slot is clicked and read by OnChangeCharacter, which arrives later as the
  /// selector's callback.
  /// </summary>
  private int currCharacterIdx = -1;

  void Awake()
  {
    illusPanelsMatrix = new EventIllustrationPanel[][]{
      illusSoloPanel,
      illusDuoPanel,
      illusTrioPanel,
      illusQuartetPanel,
      illusTeam1to2Panel,
      illusTeam2to1Panel,
      illusTeam2to2Panel,
      illusTeam1to3Panel,
      illusTeam3to1Panel,
      new EventIllustrationPanel[0]
    };
  }

  /// <summary>
  /// Covers only the first min(panel count, character count) slots, uppercased, skipping unknown
  /// ones. A trio layout with four characters whose second is unknown yields the first and third
  /// names.
  /// </summary>
  internal List<string> GetLayoutNames()
  {
    List<ModCharacterData> characters = sceneEditor.currScene.layoutCharacters;
    int panelLength = illusPanelsMatrix[currLayoutIdx].Length;
    int min = Mathf.Min(panelLength, characters.Count);
    List<string> res = new List<string>();

    for (int i = 0; i < min; i++)
    {
      string name = characters[i].name;

      if (name == ModTag.TAG_UNKNOWN_UPPER)
      {
        continue;
      }

      res.Add(name.ToUpper());
    }

    return res;
  }

  internal void ReloadUI(ModScene currScene)
  {
    // The old layout is hidden before currLayoutIdx moves to the new one.
    HideLayout(currLayoutIdx);
    currLayoutIdx = (int)currScene.SceneLayout;
    ShowLayout(currLayoutIdx);

    EventIllustrationPanel[] illusPanels = illusPanelsMatrix[currLayoutIdx];

    for (int i = 0; i < illusPanels.Length; i++)
    {
      EventIllustrationPanel panel = illusPanels[i];
      // Indexes layoutCharacters by slot, so the scene needs at least as many entries as the
      // layout has panels.
      ModCharacterData data = currScene.layoutCharacters[i];
      panel.SetCharacter(data.name, data.outfit, data.mood);
    }
  }

  public void OnClickOpenCharacterSwitcher(EventIllustrationPanel panel)
  {
    // -1 when the clicked panel is not part of the current layout.
    currCharacterIdx = GetCharacterIdx(panel);

    ModCharacterData currData = null;
    List<ModCharacterData> currLayoutCharacters = sceneEditor.currScene.layoutCharacters;

    if (currCharacterIdx >= 0)
    {
      currData = currLayoutCharacters[currCharacterIdx];
    }

    // A slot that was not found or is still unknown opens the selector at character choice; a
    // filled slot opens with its current character, outfit and mood preselected.
    if (
      currData == null ||
      currData.name == ModTag.TAG_UNKNOWN_UPPER
    )
    {
      outfitSelectPanel.ShowFromCharacterSelect(GetLayoutNames(), OnChangeCharacter);
      return;
    }

    outfitSelectPanel.Show(
      currData.name, currData.outfit, currData.mood,
      GetLayoutNames(), OnChangeCharacter);
  }

  /// <summary>
  /// Relies on currCharacterIdx from the most recent slot click. The scene data is updated before
  /// the panel, and names are recomputed afterward so the speaker reload sees the new character.
  /// </summary>
  internal void OnChangeCharacter(ModCharacter character, ModOutfit outfit, ModOutfitMood mood)
  {
    ModCharacterData data = new ModCharacterData(character.name, outfit.name, mood.name);
    sceneEditor.SetLayoutCharacter(currCharacterIdx, data);

    EventIllustrationPanel[] illusPanels = illusPanelsMatrix[currLayoutIdx];
    EventIllustrationPanel illusPanel = illusPanels[currCharacterIdx];

    illusPanel.SetCharacter(data.name, data.outfit, data.mood);

    List<string> layoutNames = GetLayoutNames();
    sceneEditor.ReloadSpeakerAfterCharacterChange(layoutNames);
    sceneEditor.ReloadValidation();
  }

  private int GetCharacterIdx(EventIllustrationPanel illusPanel)
  {
    EventIllustrationPanel[] illusPanels = illusPanelsMatrix[currLayoutIdx];

    for (int i = 0; i < illusPanels.Length; i++)
    {
      if (illusPanels[i] == illusPanel)
      {
        return i;
      }
    }

    return -1;
  }

  private void HideLayout(int layoutIdx)
  {
    if (layoutIdx < 0)
      return;

    EventIllustrationPanel[] illusPanels = illusPanelsMatrix[layoutIdx];

    for (int i = 0; i < illusPanels.Length; i++)
    {
      illusPanels[i].gameObject.SetActive(false);
    }
  }

  private void ShowLayout(int layoutIdx)
  {
    if (layoutIdx < 0)
      return;

    EventIllustrationPanel[] illusPanels = illusPanelsMatrix[layoutIdx];

    for (int i = 0; i < illusPanels.Length; i++)
    {
      illusPanels[i].gameObject.SetActive(true);
    }
  }
}
