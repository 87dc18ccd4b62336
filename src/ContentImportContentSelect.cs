/*
 * Lists the importable content of one chosen workshop mod for a single content type (backgrounds,
 * characters, items or sound effects) and imports the entry the player clicks. Show stores the mod
 * and type, loads the entry names from the mod's install folder into the matching list, then
 * builds one row per name. Each row's id is its position in both rowsData and that name list. Each
 * row also carries an import verdict computed against what ModController already holds. A click
 * reads that verdict, imports on Yes, rebuilds the rows and fires the registered callback. Back
 * hides this panel and reactivates the mod-selection panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class ContentImportContentSelect : PagedListHandler
{
  public ModImporter modImporter;
  public ContentImportModSelect modSelectPanel;
  public PagedList pagedList;
  public UILabel noElemsAvailable;
  public UILabel titleLabel;
  /// <summary>
  /// Set by Show and read on every click and rebuild; it decides which name list and which
  /// CanXBeImported check apply.
  /// </summary>
  private ContentType contentType;
  private WorkshopItemData modData;
  /// <summary>
  /// Reused across rebuilds; UpdateList clears it first, so row positions always line up with the
  /// current name list.
  /// </summary>
  private List<PagedListRowData> rowsData = new List<PagedListRowData>();

  /// <summary>
  /// Set through RegisterCallback and fired after each successful import; it may be left unset
  /// because it is invoked with ?.
  /// </summary>
  System.Action onContentImport;

  /// <summary>
  /// Only the list for the current content type is reloaded by UpdateContentData; the others keep
  /// whatever an earlier Show loaded.
  /// </summary>
  List<string> backgrounds;
  List<string> characters;
  List<string> items;
  List<string> sfxs;

  public void OnClickBack()
  {
    Hide();
    // ShowBack only reactivates the mod list; it keeps the rows built by its last Show.
    modSelectPanel.ShowBack();
  }

  public void Show(WorkshopItemData modData, ContentType contentType)
  {
    this.contentType = contentType;
    this.modData = modData;
    titleLabel.text = ModText.GetContentImportTitle(contentType);
    gameObject.SetActive(true);
    // Must run before UpdateList, because the row builders iterate the name list loaded here.
    UpdateContentData(modData, contentType);
    UpdateList();
  }

  public void Hide()
  {
    gameObject.SetActive(false);
  }

  /// <summary>
  /// elementIdx is the row id, which is the same index into rowsData and into the current name
  /// list. A content type outside these four does nothing.
  /// </summary>
  internal override void OnClickEdit(ulong elementIdx)
  {
    if (contentType == ContentType.Backgrounds)
    {
      TryImportBackground(elementIdx);
    }
    else if (contentType == ContentType.Characters)
    {
      TryImportCharacter(elementIdx);
    }
    else if (contentType == ContentType.Sfxs)
    {
      TryImportSfx(elementIdx);
    }
    else if (contentType == ContentType.Items)
    {
      TryImportItem(elementIdx);
    }
  }

  internal void RegisterCallback(System.Action onContentImport)
  {
    this.onContentImport = onContentImport;
  }

  /// <summary>
  /// The cap is tested before duplicates, so once the cap is reached a name that is already
  /// imported still reports NoTooMany rather than NoAlreadyUsed.
  /// </summary>
  private CanImportType CanBackgroundBeImported(string codename)
  {
    List<ModBackground> alreadyImportedBg = ModController.instance.GetBackgrounds();
    int count = alreadyImportedBg.Count;

    if (count >= ModConsts.MAX_NUM_BACKGROUNDS)
    {
      return CanImportType.NoTooMany;
    }

    if (alreadyImportedBg.Exists(x => x.codename == codename))
    {
      return CanImportType.NoAlreadyUsed;
    }

    return CanImportType.Yes;
  }

  /// <summary>
  /// Same rules as for backgrounds, but duplicates are matched on the character's name field.
  /// </summary>
  private CanImportType CanCharacterBeImported(string codename)
  {
    List<ModCharacter> alreadyImportedCharacters = ModController.instance.GetCharacters();
    int count = alreadyImportedCharacters.Count;

    if (count >= ModConsts.MAX_NUM_CHARACTERS)
    {
      return CanImportType.NoTooMany;
    }

    if (alreadyImportedCharacters.Exists(x => x.name == codename))
    {
      return CanImportType.NoAlreadyUsed;
    }

    return CanImportType.Yes;
  }

  /// <summary>
  /// Same rules, with duplicates matched on itemName.
  /// </summary>
  private CanImportType CanItemBeImported(string codename)
  {
    List<ModItem> alreadyImportedItems = ModController.instance.GetItems();
    int count = alreadyImportedItems.Count;

    if (count >= ModConsts.MAX_NUM_ITEMS)
    {
      return CanImportType.NoTooMany;
    }

    if (alreadyImportedItems.Exists(x => x.itemName == codename))
    {
      return CanImportType.NoAlreadyUsed;
    }

    return CanImportType.Yes;
  }

  /// <summary>
  /// Same rules, with duplicates matched on displayName.
  /// </summary>
  private CanImportType CanSfxBeImported(string codename)
  {
    List<ModSfx> alreadyImportedSfxs = ModController.instance.GetSfxs();
    int count = alreadyImportedSfxs.Count;

    if (count >= ModConsts.MAX_NUM_SFXS)
    {
      return CanImportType.NoTooMany;
    }

    if (alreadyImportedSfxs.Exists(x => x.displayName == codename))
    {
      return CanImportType.NoAlreadyUsed;
    }

    return CanImportType.Yes;
  }

  /// <summary>
  /// The verdict comes from the row as computed at the last UpdateList and is not rechecked here.
  /// Any verdict other than Yes or NoTooMany shows the already-imported message.
  /// </summary>
  private void TryImportBackground(ulong elementIdx)
  {
    PagedListRowData rowData = rowsData[(int)elementIdx];

    if (rowData.canBeImported == CanImportType.Yes)
    {
      modImporter.ImportBackground(modData, backgrounds[(int)elementIdx]);
      PopupOk.Instance.ShowPopup(ModText.COMPLETED_BACKGROUND_IMPORT);
      // Rebuilds the rows so every verdict reflects the controller's lists after this import,
      // including the count toward the cap.
      UpdateList();
      // Fired only after the rows have been rebuilt.
      onContentImport?.Invoke();
    }
    else if (rowData.canBeImported == CanImportType.NoTooMany)
    {
      PopupOk.Instance.ShowPopup(ModText.MAX_NUM_BACKGROUNDS_REACHED);
    }
    else
    {
      PopupOk.Instance.ShowPopup(ModText.CANT_IMPORT_AVAILABLE_BACKGROUND);
    }
  }

  /// <summary>
  /// Same flow as TryImportBackground, for the characters list.
  /// </summary>
  private void TryImportCharacter(ulong elementIdx)
  {
    PagedListRowData rowData = rowsData[(int)elementIdx];

    if (rowData.canBeImported == CanImportType.Yes)
    {
      modImporter.ImportCharacter(modData, characters[(int)elementIdx]);
      PopupOk.Instance.ShowPopup(ModText.COMPLETED_CHARACTER_IMPORT);
      UpdateList();
      onContentImport?.Invoke();
    }
    else if (rowData.canBeImported == CanImportType.NoTooMany)
    {
      PopupOk.Instance.ShowPopup(ModText.MAX_NUM_CHARACTERS_REACHED);
    }
    else
    {
      PopupOk.Instance.ShowPopup(ModText.CANT_IMPORT_AVAILABLE_CHARACTER);
    }
  }

  /// <summary>
  /// Same flow as TryImportBackground, for the items list.
  /// </summary>
  private void TryImportItem(ulong elementIdx)
  {
    PagedListRowData rowData = rowsData[(int)elementIdx];

    if (rowData.canBeImported == CanImportType.Yes)
    {
      modImporter.ImportItem(modData, items[(int)elementIdx]);
      PopupOk.Instance.ShowPopup(ModText.COMPLETED_ITEM_IMPORT);
      UpdateList();
      onContentImport?.Invoke();
    }
    else if (rowData.canBeImported == CanImportType.NoTooMany)
    {
      PopupOk.Instance.ShowPopup(ModText.MAX_NUM_ITEMS_REACHED);
    }
    else
    {
      PopupOk.Instance.ShowPopup(ModText.CANT_IMPORT_AVAILABLE_ITEM);
    }
  }

  /// <summary>
  /// Same flow as TryImportBackground, for the sound-effect list.
  /// </summary>
  private void TryImportSfx(ulong elementIdx)
  {
    PagedListRowData rowData = rowsData[(int)elementIdx];

    if (rowData.canBeImported == CanImportType.Yes)
    {
      modImporter.ImportSfx(modData, sfxs[(int)elementIdx]);
      PopupOk.Instance.ShowPopup(ModText.COMPLETED_SFX_IMPORT);
      UpdateList();
      onContentImport?.Invoke();
    }
    else if (rowData.canBeImported == CanImportType.NoTooMany)
    {
      PopupOk.Instance.ShowPopup(ModText.MAX_NUM_SFX_REACHED);
    }
    else
    {
      PopupOk.Instance.ShowPopup(ModText.CANT_IMPORT_AVAILABLE_SFX);
    }
  }

  /// <summary>
  /// Every list is read from the mod's installFolder. Only the list matching contentType is
  /// replaced.
  /// </summary>
  private void UpdateContentData(WorkshopItemData modData, ContentType contentType)
  {
    if (contentType == ContentType.Backgrounds)
    {
      backgrounds = modImporter.GetModBackgrounds(modData.installFolder);
    }
    else if (contentType == ContentType.Characters)
    {
      characters = modImporter.GetModCharacterNames(modData.installFolder);
    }
    else if (contentType == ContentType.Items)
    {
      items = modImporter.GetModItems(modData.installFolder);
    }
    else if (contentType == ContentType.Sfxs)
    {
      sfxs = modImporter.GetModSfxs(modData.installFolder);
    }
  }

  private void UpdateList()
  {
    // Cleared first so repeated rebuilds never accumulate rows; the same list instance is handed
    // to the paged list each time.
    rowsData.Clear();

    if (contentType == ContentType.Backgrounds)
    {
      UpdateListBackgrounds();
    }
    else if (contentType == ContentType.Characters)
    {
      UpdateListCharacters();
    }
    else if (contentType == ContentType.Items)
    {
      UpdateListItems();
    }
    else if (contentType == ContentType.Sfxs)
    {
      UpdateListSfx();
    }

    pagedList.SetData(rowsData);
  }

  /// <summary>
  /// One row per name, with id i. Each CanCharacterBeImported call fetches the controller's
  /// character list again, so an import followed by a rebuild sees the new state.
  /// </summary>
  private void UpdateListCharacters()
  {
    for (int i = 0; i < characters.Count; i++)
    {
      string char_name = characters[i];
      PagedListRowData rowData = new PagedListRowData();
      rowData.title = char_name;
      // The id is the position, so OnClickEdit can index both rowsData and characters with it.
      rowData.id = (ulong)i;
      rowData.canBeImported = CanCharacterBeImported(char_name);
      rowsData.Add(rowData);
    }
  }

  /// <summary>
  /// Same row building as for characters, checked with CanBackgroundBeImported.
  /// </summary>
  private void UpdateListBackgrounds()
  {
    for (int i = 0; i < backgrounds.Count; i++)
    {
      string bg_name = backgrounds[i];
      PagedListRowData rowData = new PagedListRowData();
      rowData.title = bg_name;
      rowData.id = (ulong)i;
      rowData.canBeImported = CanBackgroundBeImported(bg_name);
      rowsData.Add(rowData);
    }
  }

  /// <summary>
  /// Same row building, checked with CanItemBeImported.
  /// </summary>
  private void UpdateListItems()
  {
    for (int i = 0; i < items.Count; i++)
    {
      string item_name = items[i];
      PagedListRowData rowData = new PagedListRowData();
      rowData.title = item_name;
      rowData.id = (ulong)i;
      rowData.canBeImported = CanItemBeImported(item_name);
      rowsData.Add(rowData);
    }
  }

  /// <summary>
  /// Same row building, checked with CanSfxBeImported.
  /// </summary>
  private void UpdateListSfx()
  {
    for (int i = 0; i < sfxs.Count; i++)
    {
      string sfx_name = sfxs[i];
      PagedListRowData rowData = new PagedListRowData();
      rowData.title = sfx_name;
      rowData.id = (ulong)i;
      rowData.canBeImported = CanSfxBeImported(sfx_name);
      rowsData.Add(rowData);
    }
  }
}
