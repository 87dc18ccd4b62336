/*
 * Container for the import flow: it opens at mod selection with the content panel hidden, and
 * passes on the callback that the content panel fires after each successful import.
 */
using UnityEngine;

public class ContentImportPanel : MonoBehaviour
{
  [Header("Refs")]
  public ContentImportModSelect modSelectPanel;
  public ContentImportContentSelect contentSelectPanel;

  internal void Show(ContentType contentType, System.Action onContentImport)
  {
    gameObject.SetActive(true);
    modSelectPanel.Show(contentType);
    contentSelectPanel.Hide();
    contentSelectPanel.RegisterCallback(onContentImport);
  }

  internal void Hide()
  {
    gameObject.SetActive(false);
    modSelectPanel.Hide();
    contentSelectPanel.Hide();
  }
}
