/*
 * Receives row-id clicks from PagedList; each method does nothing unless overridden.
 */
using UnityEngine;

public class PagedListHandler : MonoBehaviour
{
    internal virtual void OnClickEdit(ulong elementId)
    {
    }

    internal virtual void OnClickEditName(ulong elementId)
    {
    }

    internal virtual void OnClickErase(ulong elementId)
    {
    }

    internal virtual void OnClickValidate(ulong elementId)
    {
    }

    internal virtual void OnClickPreview(ulong elementId)
    {
    }
}
