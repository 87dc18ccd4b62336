/*
 * Record for one subscribed workshop mod: its Steam id, title, state bits, install folder and
 * loaded content, plus flags saying whether it is enabled, initialized or invalid.
 */
using System;
using UnityEngine;

[Serializable]
public class WorkshopItemData {
    public ulong publishedId;
    public string title = string.Empty;
    public bool enabled = true;

    internal bool initialized = false;
    internal bool invalid = false;

    internal uint state;
    internal string installFolder = string.Empty;
    internal WorkshopData data = new WorkshopData();

    internal WorkshopItemData() {
    }

    /// <summary>
    /// Copies the id, title, state and enabled flag into a new row for the paged list. The install
    /// folder and loaded content are not copied.
    /// </summary>
    internal PagedListRowData ToPageRow() {

        PagedListRowData row = new PagedListRowData();
        row.id = publishedId;
        row.title = title;
        row.state = state;
        row.enabled = enabled;

        return row;
    }
}
