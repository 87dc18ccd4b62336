/*
 * Shows rows one page at a time in a grid and wires key navigation between rows, page buttons and
 * neighbouring controls. Awake creates a fixed pool of rows once. SetData stores the data, clamps
 * the page and calls PopulatePage. PopulatePage fills or hides each pooled row, calls
 * UpdateNavigation to enable the page buttons, and then calls UpdateKeyNavigation, which reads
 * those enabled flags. Row clicks come back through the Notify methods and are forwarded to
 * pagedListHandler.
 */
using System.Collections.Generic;
using UnityEngine;

public class PagedList : MonoBehaviour
{
    /// <summary>
    /// Selected instead of the first row when there is no data at all.
    /// </summary>
    public GameObject firstSelectedIfNotElems;

    [Header("Setup")]
    public int rowsPerPage = 8;

    [Header("Row prefab")]
    public GameObject listRowPrefab;

    [Header("Refs")]
    public PagedListHandler pagedListHandler;
    public GameObject noEventsAvailableLabel;
    public GameObject grid;

    [Header("Navigation From List")]
    public GameObject pagedListOnUp;
    public GameObject pagedListOnDown;
    public GameObject pagedListOnLeft;
    public GameObject pagedListOnRight;

    [Header("Navigation To List")]
    public UIKeyNavigation toPagedListOnDown;
    public UIKeyNavigation toPagedListOnUpLeft;
    public UIKeyNavigation toPagedListOnUpRight;

    [Header("Page Navigation")]
    public UILabel pageNumberLabel;
    public GameObject pageNumber;
    public GameObject prevPage;
    public UIKeyNavigation prevPageButtonNav;
    public GameObject nextPage;
    public UIKeyNavigation nextPageButtonNav;


    /// <summary>
    /// Starts empty, so the PopulatePage call in Awake shows the no-events state.
    /// </summary>
    private List<PagedListRowData> rowsData = new List<PagedListRowData>();
    /// <summary>
    /// Zero-based index of the page on screen.
    /// </summary>
    private int currPageIdx;
    private PagedListRow[] pagedListRows;
    private UIButton prevPageButton;
    private UIButton nextPageButton;

    protected virtual void Awake()
    {
        prevPageButton = prevPage.GetComponent<UIButton>();
        nextPageButton = nextPage.GetComponent<UIButton>();

        // Rows are created once here and reused for every page. PopulatePage only toggles them and
        // sets their data.
        pagedListRows = new PagedListRow[rowsPerPage];

        for (int i = 0; i < rowsPerPage; ++i)
        {
            GameObject g = Instantiate(listRowPrefab, grid.transform);
            pagedListRows[i] = g.GetComponent<PagedListRow>();
            pagedListRows[i].pagedList = this;
        }

        PopulatePage(currPageIdx);
    }

    public void OnClickNextPage()
    {
        int totalNumOfPages = GetNumOfPages();

        // With no data GetNumOfPages is 0, so the limit is -1 and the click does nothing.
        if (currPageIdx < totalNumOfPages - 1)
        {
            currPageIdx++;
            PopulatePage(currPageIdx);
        }
    }

    public void OnClickPrevPage()
    {
        if (currPageIdx > 0)
        {
            currPageIdx--;
            PopulatePage(currPageIdx);
        }
    }

    internal void NotifyOnClickEdit(ulong eventId)
    {
        pagedListHandler.OnClickEdit(eventId);
    }

    internal void NotifyOnClickErase(ulong eventId)
    {
        pagedListHandler.OnClickErase(eventId);
    }

    internal void NotifyOnClickEditName(ulong eventId)
    {
        pagedListHandler.OnClickEditName(eventId);
    }

    internal void NotifyOnClickValidate(ulong eventId)
    {
        pagedListHandler.OnClickValidate(eventId);
    }

    internal void NotifyOnClickPreview(ulong eventId)
    {
        pagedListHandler.OnClickPreview(eventId);
    }

    internal void SetData(List<PagedListRowData> rowsData, int pageIdx)
    {
        // The requested page is stored first; the overload below clamps it against the new data.
        currPageIdx = pageIdx;

        SetData(rowsData);
    }

    internal void SetData(List<PagedListRowData> rowsData)
    {
        this.rowsData = rowsData;

        int totalNumOfPages = GetNumOfPages();

        // With 10 rows at 8 per page there are 2 pages, so a requested page 5 becomes 1. With no
        // rows the page count is 0, which gives -1, and the next check lifts that to 0.
        if (totalNumOfPages <= currPageIdx)
        {
            currPageIdx = totalNumOfPages - 1;
        }

        if (currPageIdx <= 0)
        {
            currPageIdx = 0;
        }

        PopulatePage(currPageIdx);
    }

    private int GetNumOfPages()
    {
        if (rowsData.Count == 0)
        {
            return 0;
        }

        if (rowsPerPage == 0)
        {
            return 0;
        }

        // Ceiling division: 9 rows at 8 per page gives 1 + 8/8 = 2, while 8 rows gives 1 + 7/8 =
        // 1.
        return 1 + (rowsData.Count - 1) / rowsPerPage;
    }

    protected virtual void PopulatePage(int page)
    {
        // Ends as the index of the last visible row, or stays -1 when the page shows nothing.
        // UpdateKeyNavigation relies on this value.
        int numOfElemsInThisPage = -1;
        pageNumberLabel.text = (page + 1).ToString();

        int numOfItems = rowsData.Count;
        noEventsAvailableLabel.SetActive(numOfItems == 0);

        for (int i = 0; i < pagedListRows.Length; i++)
        {
            // For example, page 1 at 8 per page covers data indices 8 to 15; slots past the data
            // end are hidden.
            int rowIdx = page * rowsPerPage + i;
            if (rowIdx < numOfItems)
            {
                numOfElemsInThisPage = i;
                pagedListRows[i].gameObject.SetActive(true);
                pagedListRows[i].SetData(rowsData[rowIdx]);
            }
            else
            {
                pagedListRows[i].gameObject.SetActive(false);
            }
        }

        // UpdateNavigation must run first, because UpdateKeyNavigation and GetOnListDown read the
        // page buttons' isEnabled flags it sets.
        UpdateNavigation(page);
        UpdateKeyNavigation(numOfElemsInThisPage);

        GameObject goToSelect;
        if (numOfItems > 0)
        {
            // The page index is clamped, so whenever data exists, row 0 of the current page is
            // visible.
            goToSelect = pagedListRows[0].mainButtonNav.gameObject;
        }
        else
        {
            goToSelect = firstSelectedIfNotElems;
        }

        ModHelpers_NGUI.ForceHoverSelectGO(goToSelect);
    }

    /// <summary>
    /// Moving down from the last row goes to the previous-page button if it is enabled, else to the
    /// next-page button, else to pagedListOnDown.
    /// </summary>
    private GameObject GetOnListDown()
    {
        if (prevPageButton.isEnabled)
        {
            return prevPage;
        }
        else if (nextPageButton.isEnabled)
        {
            return nextPage;
        }
        else
        {
            return pagedListOnDown;
        }
    }

    /// <summary>
    /// lastElemIdx is -1 for an empty page; otherwise rows 0 to lastElemIdx are visible and get
    /// chained vertically.
    /// </summary>
    private void UpdateKeyNavigation(int lastElemIdx)
    {
        GameObject onListDown = GetOnListDown();

        // A single row links up to the control above the list and down to the page buttons or the
        // control below.
        if (lastElemIdx == 0)
        {
            pagedListRows[0].SetNavUp(pagedListOnUp);
            pagedListRows[0].SetNavDown(onListDown);
        }
        else if (lastElemIdx > 0)
        {
            pagedListRows[0].SetNavUp(pagedListOnUp);
            pagedListRows[0].SetNavDown(pagedListRows[1]);

            if (lastElemIdx > 1)
            {
                // Only the middle rows are linked here. For example, lastElemIdx 3 covers rows 1
                // and 2, while rows 0 and 3 are set outside the loop.
                for (int i = 1; i <= lastElemIdx - 1; i++)
                {
                    pagedListRows[i].SetNavUp(pagedListRows[i - 1]);
                    pagedListRows[i].SetNavDown(pagedListRows[i + 1]);
                }
            }

            pagedListRows[lastElemIdx].SetNavUp(pagedListRows[lastElemIdx - 1]);
            pagedListRows[lastElemIdx].SetNavDown(onListDown);
        }

        if (toPagedListOnDown != null)
        {
            if (lastElemIdx >= 0)
            {
                toPagedListOnDown.onDown = pagedListRows[0].mainButtonNav.gameObject;

            }
            else
            {
                // With no visible rows, the outside control's down target points at itself, so
                // focus stays put rather than moving to a hidden row.
                toPagedListOnDown.onDown = toPagedListOnDown.gameObject;
            }
        }

        if (toPagedListOnUpLeft != null)
        {
            // Moving up from the control below on the left prefers the previous-page button, then
            // the next-page button, then the last row. The right-hand block below mirrors this
            // with the next-page button first.
            if (prevPageButton.isEnabled)
            {
                toPagedListOnUpLeft.onUp = prevPageButton.gameObject;
            }
            else if (nextPageButton.isEnabled)
            {
                toPagedListOnUpLeft.onUp = nextPageButton.gameObject;
            }
            else if (lastElemIdx >= 0)
            {
                toPagedListOnUpLeft.onUp = pagedListRows[lastElemIdx].mainButtonNav.gameObject;
            }
            else
            {
                toPagedListOnUpLeft.onUp = toPagedListOnUpLeft.gameObject;
            }
        }

        if (toPagedListOnUpRight != null)
        {
            if (nextPageButton.isEnabled)
            {
                toPagedListOnUpRight.onUp = nextPageButton.gameObject;
            }
            else if (prevPageButton.isEnabled)
            {
                toPagedListOnUpRight.onUp = prevPageButton.gameObject;
            }
            else if (lastElemIdx >= 0)
            {
                toPagedListOnUpRight.onUp = pagedListRows[lastElemIdx].mainButtonNav.gameObject;
            }
            else
            {
                toPagedListOnUpRight.onUp = toPagedListOnUpRight.gameObject;
            }
        }

        // The page buttons lead up to the last visible row. On an empty page their onUp and onDown
        // keep whatever targets they had before.
        if (lastElemIdx >= 0)
        {
            nextPageButtonNav.onUp = pagedListRows[lastElemIdx].mainButtonNav.gameObject;
            prevPageButtonNav.onUp = pagedListRows[lastElemIdx].mainButtonNav.gameObject;
            nextPageButtonNav.onDown = pagedListOnDown;
            prevPageButtonNav.onDown = pagedListOnDown;
        }

        // When both buttons are enabled, they link to each other horizontally and outward to the
        // side targets. Otherwise each button points both ways to the side targets.
        if (nextPageButton.isEnabled && prevPageButton.isEnabled)
        {
            prevPageButtonNav.onRight = nextPage;
            nextPageButtonNav.onLeft = prevPage;

            SetOnRight(nextPageButtonNav, pagedListOnRight);
            SetOnLeft(prevPageButtonNav, pagedListOnLeft);
        }
        else
        {
            SetOnRight(nextPageButtonNav, pagedListOnRight);
            SetOnRight(prevPageButtonNav, pagedListOnRight);

            SetOnLeft(nextPageButtonNav, pagedListOnLeft);
            SetOnLeft(prevPageButtonNav, pagedListOnLeft);
        }

    }

    /// <summary>
    /// A null target is replaced by the button's own GameObject. SetOnLeft below does the same for
    /// the left direction.
    /// </summary>
    private void SetOnRight(UIKeyNavigation nav, GameObject onRight)
    {
        if (onRight != null)
        {
            nav.onRight = onRight;
        }
        else
        {
            nav.onRight = nav.gameObject;
        }
    }

    private void SetOnLeft(UIKeyNavigation nav, GameObject onLeft)
    {
        if (onLeft != null)
        {
            nav.onLeft = onLeft;
        }
        else
        {
            nav.onLeft = nav.gameObject;
        }
    }

    private void UpdateNavigation(int page)
    {
        int totalNumOfPages = GetNumOfPages();

        pageNumberLabel.text = (page + 1).ToString();

        // With zero or one page, both buttons are disabled, because page < totalNumOfPages - 1
        // fails for pages 0 and -1.
        prevPageButton.isEnabled = page > 0;
        nextPageButton.isEnabled = (page < totalNumOfPages - 1);
    }
}
