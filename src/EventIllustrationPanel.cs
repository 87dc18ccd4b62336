/*
 * Shows one character slot of an event illustration. SetCharacter routes the unknown tag to a
 * placeholder sprite and any other name to SetCharacterKnown. That method resolves character,
 * outfit and mood through ModDataManager and toggles the auto-outfit marker. When the mood has no
 * sprite, it shows a missing-texture sprite together with a data panel naming what is missing. The
 * data panel is instantiated under this transform from a prefab the first time it is needed, then
 * reused.
 */
using UnityEngine;

public class EventIllustrationPanel : MonoBehaviour
{
  public ModDataManager modDataManager;

  public GameObject dataPanelPrefab;
  public UI2DSprite ui2DSprite;
  public GameObject autooutfitPanel;
  MissingOutfitData dataPanel;

  internal void SetCharacterUnknown()
  {
    ui2DSprite.sprite2D = modDataManager.characterNotSet;

    HideAutooutfitPanel();
    HideDataPanel();
    // Sprite size is refitted after every sprite swap.
    ModHelpers_NGUI.FixSpriteSize(ui2DSprite);
  }

  internal void SetCharacterKnown(string characterName, string outfitName, string moodName)
  {
    ModCharacter character = modDataManager.GetCharacter(characterName);
    ModOutfit outfit = character.GetOutfit(outfitName);
    ModOutfitMood mood = outfit.GetMood(moodName);

    if (outfit.IsAutoOutfit())
    {
      ShowAutoOutfitPanel();
    }
    else
    {
      HideAutooutfitPanel();
    }

    // A mood without a sprite takes the missing-texture path; the early return keeps the data
    // panel visible.
    if (mood.sprite == null)
    {
      ui2DSprite.sprite2D = modDataManager.characterTextureMissingNoText;
      ShowDataPanel(
        character.GetDisplayName(),
        outfit.GetDisplayName(),
        mood.name);
      ModHelpers_NGUI.FixSpriteSize(ui2DSprite);
      return;
    }

    ui2DSprite.sprite2D = mood.sprite;
    HideDataPanel();
    // Only a real mood sprite is sized with the character's isLarge flag.
    ModHelpers_NGUI.FixSpriteSize(ui2DSprite, character.isLarge);
  }

  internal void SetCharacter(string name, string outfit, string mood)
  {
    if (name == ModTag.TAG_UNKNOWN_UPPER)
    {
      SetCharacterUnknown();
      return;
    }

    SetCharacterKnown(name, outfit, mood);
  }

  private void HideAutooutfitPanel()
  {
    autooutfitPanel.SetActive(false);
  }

  private void HideDataPanel()
  {
    // The data panel is created lazily, so it may not exist yet.
    if (dataPanel != null)
      dataPanel.Hide();
  }

  private void ShowAutoOutfitPanel()
  {
    autooutfitPanel.SetActive(true);
  }

  private void ShowDataPanel(
    string displayName, string displayOutfit, string displayMood)
  {
    if (dataPanel == null)
    {
      GameObject go = Instantiate(dataPanelPrefab, transform);
      dataPanel = go.GetComponent<MissingOutfitData>();
    }

    dataPanel.Show(displayName, displayOutfit, displayMood);
  }
}
