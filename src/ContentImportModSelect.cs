/*
 * First step of content import: lists the other subscribed workshop mods as rows. On a click it
 * hands the chosen mod and the stored content type to the content-selection panel and hides
 * itself. Show rebuilds the list, while ShowBack only reactivates it with the rows and type from
 * the last Show.
 */
using System.Collections.Generic;
using UnityEngine;

public class ContentImportModSelect : PagedListHandler
{
  public ModImporter modImporter;
  public ContentImportPanel contentImportPanel;
  public ContentImportContentSelect contentSelectPanel;
  public PagedList pagedList;
  public UILabel noElemsAvailable;
  private List<PagedListRowData> rowsData;
  private List<WorkshopItemData> otherSubscribedMods;
  private ContentType contentType;

  public void OnClickBack()
  {
    contentImportPanel.Hide();
  }

  internal void Show(ContentType contentType)
  {
    gameObject.SetActive(true);
    this.contentType = contentType;
    UpdateList();
  }

  internal void ShowBack()
  {
    gameObject.SetActive(true);
  }

  internal void Hide()
  {
    gameObject.SetActive(false);
  }

  internal override void OnClickEdit(ulong elementIdx)
  {
    // The row id is the index into otherSubscribedMods as captured at the last UpdateList.
    WorkshopItemData modData = otherSubscribedMods[(int)elementIdx];
    contentSelectPanel.Show(modData, contentType);
    Hide();
  }

  private void UpdateModsList()
  {
    // ModToolCreator is looked up in the scene on every rebuild.
    otherSubscribedMods = FindObjectOfType<ModToolCreator>().GetOtherSubscribedMods();
  }

  private void UpdateList()
  {
    rowsData = new List<PagedListRowData>();
    // The mod list must be refreshed before the loop reads its count and titles.
    UpdateModsList();

    for (int i = 0; i < otherSubscribedMods.Count; i++)
    {
      PagedListRowData rowData = new PagedListRowData();
      rowData.title = otherSubscribedMods[i].title;
      rowData.id = (ulong)i;
      rowsData.Add(rowData);
    }

    pagedList.SetData(rowsData);
  }
}
