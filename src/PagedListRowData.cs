/// <summary>
/// Holds the data one PagedListRow displays and reports back by id.
/// </summary>
public class PagedListRowData
{
    public ulong id;
    public string title;
    public uint state;
    public bool enabled;
    public CanImportType canBeImported;
    public bool validationState;
}
