/*
 * Overlay that lists event names as rows. Clicking a row passes that name to the callback given to
 * Show and closes the overlay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventSelectOverlay : PagedListHandler
{
  public PagedList pagedList;
  public UILabel noElemsAvailable;
  private List<PagedListRowData> rowsData;
  private List<string> eventNames;
  private Action<string> OnEventSelect;

  public void OnClickBack()
  {
    gameObject.SetActive(false);
  }

  public void Show(List<string> eventNames, Action<string> OnEventSelect)
  {
    gameObject.SetActive(true);
    // The caller's list is kept by reference, and row ids index into it, so it should not change
    // while the overlay is open.
    this.eventNames = eventNames;
    UpdateList();
    // Stored after the list is built; it is only read later, by OnClickEdit.
    this.OnEventSelect = OnEventSelect;
  }

  internal override void OnClickEdit(ulong elementIdx)
  {
    OnEventSelect(eventNames[(int)elementIdx]);
    gameObject.SetActive(false);
  }

  private void UpdateList()
  {
    rowsData = new List<PagedListRowData>();

    for (int i = 0; i < eventNames.Count; i++)
    {
      PagedListRowData rowData = new PagedListRowData();
      rowData.title = eventNames[i];
      rowData.id = (ulong)i;
      rowsData.Add(rowData);
    }

    pagedList.SetData(rowsData);

    noElemsAvailable.text = ModText.NO_SFX_CHARACTER;
  }
}
