/*
 * Represents one row of a PagedList. It shows a PagedListRowData title plus optional import, state
 * and validation widgets, and forwards button clicks with the row's id to the owning pagedList.
 * PagedList sets the pagedList field when it creates the row, then calls SetData and the SetNavUp
 * or SetNavDown overloads on every repopulate. Navigation is handled per button, four of them. The
 * row overloads link each button to the matching button on the neighbouring row, while the
 * GameObject overloads point all four buttons at one shared target.
 */
using UnityEngine;

public class PagedListRow : MonoBehaviour
{
    public UILabel titleLabel;

    public UI2DSprite importSprite;
    public UILabel importLabel;

    public UI2DSprite stateSprite;
    public UILabel stateLabel;

    public ListValidationButton validationButton;

    [Header("UI Navigation")]
    public UIKeyNavigation mainButtonNav;
    public UIKeyNavigation option1ButtonNav;
    public UIKeyNavigation option2ButtonNav;
    public UIKeyNavigation option3ButtonNav;

    /// <summary>
    /// Assigned by PagedList when it instantiates the row. The click handlers rely on it to reach
    /// the handler.
    /// </summary>
    internal PagedList pagedList;
    /// <summary>
    /// The data currently shown. Its id is the value every click handler passes on.
    /// </summary>
    private PagedListRowData rowData = null;
    /// <summary>
    /// Default, hover and pressed tints for the state and import buttons: yellow means outdated,
    /// green means enabled or importable, and red covers the rest.
    /// </summary>
    private Color yellowDefault = new Color32(212, 221, 34, 255);
    private Color yellowHover = new Color32(239, 240, 120, 255);
    private Color yellowPressed = new Color32(248, 255, 180, 255);
    private Color redDefault = new Color32(205, 59, 92, 255);
    private Color redHover = new Color32(225, 120, 120, 255);
    private Color redPressed = new Color32(255, 180, 180, 255);
    private Color greenDefault = new Color32(34, 221, 34, 255);
    private Color greenHover = new Color32(120, 240, 120, 255);
    private Color greenPressed = new Color32(180, 255, 180, 255);

    internal void SetData(PagedListRowData eventData)
    {
        rowData = eventData;
        titleLabel.text = eventData.title;

        // The state, import and validation widgets are optional. Each is updated only if assigned,
        // so a prefab may omit any of them.
        if (stateSprite != null)
        {
            SetStateData();
        }

        if (importSprite != null)
        {
            SetImportData();
        }

        if (validationButton != null)
        {
            SetValidationData();
        }
    }

    /// <summary>
    /// Each button's up target becomes the same kind of button on the given row, for example
    /// option1 to option1.
    /// </summary>
    internal void SetNavUp(PagedListRow onUp)
    {
        SetNavMainUp(onUp);
        SetOption1Up(onUp);
        SetOption2Up(onUp);
        SetOption3Up(onUp);
    }

    /// <summary>
    /// All four buttons receive the same up target; a null target makes each button point at
    /// itself.
    /// </summary>
    internal void SetNavUp(GameObject onUp)
    {
        SetNavMainUp(onUp);
        SetOption1Up(onUp);
        SetOption2Up(onUp);
        SetOption3Up(onUp);
    }

    internal void SetNavDown(PagedListRow onDown)
    {
        SetNavMainDown(onDown);
        SetOption1Down(onDown);
        SetOption2Down(onDown);
        SetOption3Down(onDown);
    }

    internal void SetNavDown(GameObject onDown)
    {
        SetNavMainDown(onDown);
        SetOption1Down(onDown);
        SetOption2Down(onDown);
        SetOption3Down(onDown);
    }

    public void OnClickButtonEdit()
    {
        pagedList.NotifyOnClickEdit(rowData.id);
    }

    public void OnClickButtonEditName()
    {
        pagedList.NotifyOnClickEditName(rowData.id);
    }

    public void OnClickButtonErase()
    {
        pagedList.NotifyOnClickErase(rowData.id);
    }

    public void OnClickButtonValidate()
    {
        pagedList.NotifyOnClickValidate(rowData.id);
    }

    public void OnClickButtonPreview()
    {
        pagedList.NotifyOnClickPreview(rowData.id);
    }

    /// <summary>
    /// The row variant leaves onUp unchanged when the other row, or its matching button, is null.
    /// The GameObject variant instead falls back to the button itself.
    /// </summary>
    private void SetNavMainUp(PagedListRow onUp)
    {
        if (mainButtonNav == null)
        {
            return;
        }

        if (onUp != null && onUp.mainButtonNav != null)
        {
            mainButtonNav.onUp = onUp.mainButtonNav.gameObject;
        }
    }

    private void SetNavMainUp(GameObject onUpGo)
    {
        if (mainButtonNav == null)
        {
            return;
        }

        if (onUpGo != null)
        {
            mainButtonNav.onUp = onUpGo;
        }
        else
        {
            // A null target makes the button navigate to itself rather than nowhere.
            mainButtonNav.onUp = mainButtonNav.gameObject;
        }
    }

    private void SetNavMainDown(PagedListRow onDown)
    {
        if (mainButtonNav == null)
        {
            return;
        }

        if (onDown != null && onDown.mainButtonNav != null)
        {
            mainButtonNav.onDown = onDown.mainButtonNav.gameObject;
        }
    }

    private void SetNavMainDown(GameObject onDownGo)
    {
        if (mainButtonNav == null)
        {
            return;
        }

        if (onDownGo != null)
        {
            mainButtonNav.onDown = onDownGo;
        }
        else
        {
            mainButtonNav.onDown = mainButtonNav.gameObject;
        }
    }

    private void SetOption1Up(PagedListRow onUp)
    {
        if (option1ButtonNav == null)
        {
            return;
        }

        // The target row must have its own option1 button for a link to be made. Rows from one
        // prefab normally match, since PagedList instantiates every row from the same prefab.
        if (onUp != null && onUp.option1ButtonNav != null)
        {
            option1ButtonNav.onUp = onUp.option1ButtonNav.gameObject;
        }
    }

    private void SetOption1Up(GameObject onUpGo)
    {
        if (option1ButtonNav == null)
        {
            return;
        }

        if (onUpGo != null)
        {
            option1ButtonNav.onUp = onUpGo;
        }
        else
        {
            option1ButtonNav.onUp = option1ButtonNav.gameObject;
        }
    }

    private void SetOption1Down(PagedListRow onDown)
    {
        if (option1ButtonNav == null)
        {
            return;
        }

        if (onDown != null && onDown.option1ButtonNav != null)
        {
            option1ButtonNav.onDown = onDown.option1ButtonNav.gameObject;
        }
    }

    private void SetOption1Down(GameObject onDownGo)
    {
        if (option1ButtonNav == null)
        {
            return;
        }

        if (onDownGo != null)
        {
            option1ButtonNav.onDown = onDownGo;
        }
        else
        {
            option1ButtonNav.onDown = option1ButtonNav.gameObject;
        }
    }

    private void SetOption2Up(PagedListRow onUp)
    {
        if (option2ButtonNav == null)
        {
            return;
        }

        if (onUp != null && onUp.option2ButtonNav != null)
        {
            option2ButtonNav.onUp = onUp.option2ButtonNav.gameObject;
        }
    }

    private void SetOption2Up(GameObject onUpGo)
    {
        if (option2ButtonNav == null)
        {
            return;
        }

        if (onUpGo != null)
        {
            option2ButtonNav.onUp = onUpGo;
        }
        else
        {
            option2ButtonNav.onUp = option2ButtonNav.gameObject;
        }
    }

    private void SetOption2Down(PagedListRow onDown)
    {
        if (option2ButtonNav == null)
        {
            return;
        }

        if (onDown != null && onDown.option2ButtonNav != null)
        {
            option2ButtonNav.onDown = onDown.option2ButtonNav.gameObject;
        }
    }

    private void SetOption2Down(GameObject onDownGo)
    {
        if (option2ButtonNav == null)
        {
            return;
        }

        if (onDownGo != null)
        {
            option2ButtonNav.onDown = onDownGo;
        }
        else
        {
            option2ButtonNav.onDown = option2ButtonNav.gameObject;
        }
    }

    private void SetOption3Up(PagedListRow onUp)
    {
        if (option3ButtonNav == null)
        {
            return;
        }

        if (onUp != null && onUp.option3ButtonNav != null)
        {
            option3ButtonNav.onUp = onUp.option3ButtonNav.gameObject;
        }
    }

    private void SetOption3Up(GameObject onUpGo)
    {
        if (option3ButtonNav == null)
        {
            return;
        }

        if (onUpGo != null)
        {
            option3ButtonNav.onUp = onUpGo;
        }
        else
        {
            option3ButtonNav.onUp = option3ButtonNav.gameObject;
        }
    }

    private void SetOption3Down(PagedListRow onDown)
    {
        if (option3ButtonNav == null)
        {
            return;
        }

        if (onDown != null && onDown.option3ButtonNav != null)
        {
            option3ButtonNav.onDown = onDown.option3ButtonNav.gameObject;
        }
    }

    /// <summary>
    /// This is the last of the eight setters: one up and one down for each of the four buttons,
    /// each with a row variant and a GameObject variant.
    /// </summary>
    private void SetOption3Down(GameObject onDownGo)
    {
        if (option3ButtonNav == null)
        {
            return;
        }

        if (onDownGo != null)
        {
            option3ButtonNav.onDown = onDownGo;
        }
        else
        {
            option3ButtonNav.onDown = option3ButtonNav.gameObject;
        }
    }

    /// <summary>
    /// Sets the label text and the UIButton's three state colours together, so text and tint always
    /// change as a pair.
    /// </summary>
    private void SetButton(UILabel label, UIButton button, string text, Color defaultColor, Color hoverColor, Color pressedColor)
    {
        label.text = text;
        button.defaultColor = defaultColor;
        button.hover = hoverColor;
        button.pressed = pressedColor;
    }

    private void SetImportData()
    {
        // The UIButton is looked up on the import sprite's own GameObject each time data is set.
        UIButton uiButton = importSprite.GetComponent<UIButton>();

        // Only CanImportType.Yes shows green import text. Every other value shows the
        // cannot-import text in red.
        if (rowData.canBeImported == CanImportType.Yes)
        {
            SetButton(importLabel, uiButton, ModText.IMPORT_BUTTON_IMPORT, greenDefault, greenHover, greenPressed);
        }
        else
        {
            SetButton(importLabel, uiButton, ModText.IMPORT_BUTTON_CANTIMPORT, redDefault, redHover, redPressed);
        }
    }

    private void SetStateData()
    {
        UIButton uiButton = stateSprite.GetComponent<UIButton>();

        // Downloading, pending download and needs-update all show as outdated in yellow. This
        // check takes priority over the enabled flag.
        if (WorkshopItemState.IsDownloading(rowData.state)
          || WorkshopItemState.IsDownloadPending(rowData.state)
          || WorkshopItemState.IsNeedsUpdate(rowData.state))
        {
            SetButton(stateLabel, uiButton, ModText.MOD_OUTDATED, yellowDefault, yellowHover, yellowPressed);

        }
        else
        {
            // Only when the item is not outdated does enabled choose between green enabled and red
            // disabled.
            if (rowData.enabled)
            {
                SetButton(stateLabel, uiButton, ModText.MOD_ENABLED, greenDefault, greenHover, greenPressed);
            }
            else
            {
                SetButton(stateLabel, uiButton, ModText.MOD_DISABLED, redDefault, redHover, redPressed);
            }
        }
    }

    private void SetValidationData()
    {
        // The bool from the row data is passed straight to the validation button.
        validationButton.SetValid(rowData.validationState);
    }
}
