/*
 * Shows a paged grid of up to ten sprite buttons per page so the player can pick one item from a
 * list supplied by the caller, then reports the pick through a callback. Show stores the sprites,
 * optional names, disabled names and three callbacks, computes the page count and fills page 0;
 * the page buttons move currPageIdx and refill. PopulatePage sets each slot's sprite, label,
 * enabled state and visibility. UpdateNavigation then rewires key navigation for the shown slots
 * and for the back, page and create buttons. Choosing an element, going back or creating each
 * hides the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AssetSelectPanel : MonoBehaviour {
    #region Variables - Private
    /// <summary>
    /// Receives the absolute element index and its name, or null for the name when Show was given
    /// no names.
    /// </summary>
    private Action<int, String> actionSelect;
    private Action actionBack;
    private Action actionCreateNew;

    /// <summary>
    /// Slot count of one page; the button, label, sprite, UIButton and key navigation lists are
    /// indexed by slot from 0 to 9, so each needs at least this many entries.
    /// </summary>
    private const int ELEMENTS_PER_PAGE = 10;
    #endregion

    #region References
    public UILabel titleLabel;
    public List<GameObject> buttons;
    public List<UIKeyNavigation> keyNavs;
    public List<UI2DSprite> buttonSprites;
    public List<UIButton> uiButtons;
    public List<UILabel> buttonLabels;

    [Header("Navigation")]
    public GameObject backButton;

    [Header("Page Navigation")]
    public UILabel pageNumberLabel;
    public GameObject nextPage;
    public GameObject pageNumber;
    public GameObject prevPage;
    public GameObject createBtnGo;
    public UIButton nextPageBtn;
    public UIButton prevPageBtn;
    #endregion

    #region Variables - Private
    /// <summary>
    /// Zero-based, and reset to 0 by every Show.
    /// </summary>
    private int currPageIdx;

    private UnityEngine.Sprite[] loadedSprites;
    private string[] loadedNames;
    /// <summary>
    /// Compared case-insensitively in IsDisabled; it is an empty list when the shorter Show
    /// overload is used.
    /// </summary>
    private List<string> loadedDisabledNames;

    private int numOfPages;
    #endregion

    #region OnClick
    /// <summary>
    /// Hides the panel before the optional callback runs, so a callback that calls Show again
    /// leaves the panel visible.
    /// </summary>
    public void OnClickBack() {
        this.gameObject.SetActive(false);
        if (actionBack != null) actionBack();
    }

    public void OnClickCreate() {
        this.gameObject.SetActive(false);
        if (actionCreateNew != null) actionCreateNew();
    }

    public void OnClickNextPage() {
        if (currPageIdx < (numOfPages - 1)) {
            currPageIdx++;
            PopulatePage(currPageIdx);
        }
    }

    public void OnClickPrevPage() {
        if (currPageIdx > 0) {
            currPageIdx--;
            PopulatePage(currPageIdx);
        }
    }

    public void OnClickElementButton(GameObject button) {
        // The slot index is read from the button's object name: the text after its first 11
        // characters is parsed as an integer, so a name that is too short or has non-digits there
        // throws.
        string name = button.name.Substring(11);
        int buttonIdx = int.Parse(name);
        // Turns a slot into a list index; for example, slot 3 on the second page (currPageIdx 1)
        // gives 3 + 1 * 10 = 13.
        int elementIdx = buttonIdx + (currPageIdx * ELEMENTS_PER_PAGE);
        // Called unconditionally, so Show must receive a non-null select callback; it runs before
        // the panel is hidden.
        actionSelect(elementIdx, loadedNames != null ? loadedNames[elementIdx] : null);
        this.gameObject.SetActive(false);
    }
    #endregion

    #region Methods - Public
    /// <summary>
    /// Same as the full overload with an empty disabled list, so every element stays selectable.
    /// </summary>
    public void Show(UnityEngine.Sprite[] sprites, string[] names, string title, Action<int, String> select, Action createNew, Action back) {
        Show(sprites, names, new List<string>(), title, select, createNew, back);
    }

    public void Show(UnityEngine.Sprite[] sprites, string[] names, List<string> disabledNames, string title, Action<int, String> select, Action createNew, Action back) {
        titleLabel.text = title;
        this.actionSelect = select;
        this.actionBack = back;
        this.actionCreateNew = createNew;

        this.loadedSprites = sprites;
        this.loadedNames = names;
        this.loadedDisabledNames = disabledNames;

        this.gameObject.SetActive(true);

        // Ceiling of length over 10 using integer division: 23 sprites give 1 + 22 / 10 = 3 pages
        // and 10 give 1 + 9 / 10 = 1. An empty array gives 1 + (-1 / 10) = 1, because C# division
        // truncates toward zero. sprites must not be null.
        this.numOfPages = 1 + (sprites.Length - 1) / ELEMENTS_PER_PAGE;
        this.currPageIdx = 0;
        PopulatePage(this.currPageIdx);
    }
    #endregion

    #region Methods - Private
    /// <summary>
    /// A linear, case-insensitive match against loadedDisabledNames, so "abc" and "ABC" count as
    /// the same name.
    /// </summary>
    private bool IsDisabled(string name) {
        string nameUpper = name.ToUpper();
        for (int i = 0; i < loadedDisabledNames.Count; i++) {
            if (loadedDisabledNames[i].ToUpper() == nameUpper) return true;
        }
        return false;
    }

    /// <summary>
    /// Fills the ten slots of one page. A slot is shown when its list index exists; otherwise its
    /// sprite and label are cleared and it is hidden. Labels and disabling apply only when names
    /// were given, so without names every shown slot stays enabled and its label keeps whatever
    /// text it had.
    /// </summary>
    private void PopulatePage(int page) {
        int maxButtonActiveIdx = 0;
        for (int i = 0; i < ELEMENTS_PER_PAGE; i++) {
            int elementIdx = i + (page * ELEMENTS_PER_PAGE);
            bool active = (elementIdx < loadedSprites.Length);
            if (active) {
                // Slots fill in order, so the last shown slot is also the highest; 23 items on
                // page index 2 show slots 0 to 2, and this ends at 2. It stays 0 when no slot is
                // shown.
                maxButtonActiveIdx = i;

                this.buttonSprites[i].sprite2D = loadedSprites[elementIdx];
                bool characterSelectable = true;
                if (this.loadedNames != null) {
                    string elementDisplayName = this.loadedNames[elementIdx];
                    this.buttonLabels[i].text = elementDisplayName;
                    characterSelectable = !IsDisabled(elementDisplayName);
                }
                this.uiButtons[i].isEnabled = characterSelectable;

                buttons[i].SetActive(true);
            }
            else {
                this.buttonSprites[i].sprite2D = null;
                this.buttonLabels[i].text = string.Empty;
                buttons[i].SetActive(false);
            }
        }

        UpdateNavigation(page, maxButtonActiveIdx);
    }

    /// <summary>
    /// Rebuilds navigation for slots 0 to lastActiveIdx, laid out five per row. Disabled slots are
    /// skipped as targets, and the back, page and create buttons close the grid at its edges.
    /// </summary>
    private void UpdateNavigation(int page, int lastActiveIdx) {
        // Shown one-based.
        pageNumberLabel.text = (page + 1).ToString();

        // A page button is enabled only when a page exists in its direction; the target choices
        // below test these flags, so they must be set first.
        this.prevPageBtn.isEnabled = page > 0;
        this.nextPageBtn.isEnabled = page < (numOfPages - 1);

        int buttonsPerRow = 5;
        // The division is on ints, so slots 0 to 4 are row 1 and slots 5 to 9 are row 2;
        // lastActiveIdx 7 gives 7 / 5 + 1 = 2.
        int lastActiveRow = (int)Mathf.Floor(lastActiveIdx / buttonsPerRow) + 1;

        for (int i = 0; i <= lastActiveIdx; i++) {
            int row = (int)Mathf.Floor(i / buttonsPerRow) + 1;
            // Columns run from 1 to 5; slot 7 is row 2, column 3.
            int col = (int)Mathf.Floor(i % buttonsPerRow) + 1;

            UIKeyNavigation keyNav = keyNavs[i];

            // UP
            if (row == 1) keyNav.onUp = this.backButton;
            else { // Get the button at the same column in the row above
                // Slot i - 5 exists and is shown because rows fill from slot 0; if it is disabled,
                // Up goes to the back button instead.
                if (uiButtons[i-buttonsPerRow].isEnabled) keyNav.onUp = buttons[i - buttonsPerRow];
                else keyNav.onUp = this.backButton;
            }

            // DOWN
            if (row == lastActiveRow) { // If we are in the last active row, go to the page navigation buttons
                // Below the grid the preferred target is the previous page button, then next page,
                // then create, the same order GetFirstAvailableCharacterButton falls back through.
                if (prevPageBtn.isEnabled) keyNav.onDown = prevPage;
                else if (nextPageBtn.isEnabled) keyNav.onDown = nextPage;
                else keyNav.onDown = createBtnGo;
            }
            else { // Get the button at the same column in the row below
                // With a partial second row, i + 5 can be a hidden slot beyond lastActiveIdx, whose
                // isEnabled flag is kept from an earlier page, so only shown slots are taken.
                if (i + buttonsPerRow <= lastActiveIdx && uiButtons[i + buttonsPerRow].isEnabled) keyNav.onDown = buttons[i + buttonsPerRow];
                else if (prevPageBtn.isEnabled) keyNav.onDown = prevPage;
                else if (nextPageBtn.isEnabled) keyNav.onDown = nextPage;
                else keyNav.onDown = createBtnGo;
            }

            // LEFT
            if (col == 1 && row == 1) keyNav.onLeft = this.backButton;
            else { // else get the button immediately to the left
                GameObject newLeft = null;

                // Scans backwards across row boundaries, so from slot 5 Left can reach slot 4 at
                // the end of the row above.
                for (int buttonIt = i - 1; buttonIt >= 0; buttonIt--) {
                    if (uiButtons[buttonIt].isEnabled) {
                        newLeft = buttons[buttonIt];
                        break;
                    }
                }

                // With no enabled slot to its left, Left stays on the slot itself.
                if (newLeft == null)
                    newLeft = buttons[i];

                keyNav.onLeft = newLeft;
            }

            // RIGHT
            if (i == lastActiveIdx) keyNav.onRight = buttons[i];
            else { // else get the button immediately to the right
                GameObject newRight = null;

                // Scans only up to lastActiveIdx, so hidden slots are never targets; if none is
                // enabled, Right stays on the slot itself.
                for (int buttonIt = i + 1; buttonIt <= lastActiveIdx; buttonIt++) {
                    if (uiButtons[buttonIt].isEnabled) {
                        newRight = buttons[buttonIt];
                        break;
                    }
                }

                if (newRight == null) newRight = buttons[i];

                keyNav.onRight = newRight;
            }
        }

        // These are the entry points into the grid from the outer buttons. The last enabled slot
        // is the target for Up from the page and create buttons, or back when there is none. The
        // first enabled slot is the target for Down and Right from back, or a page or create
        // button when there is none.
        GameObject lastAvailableCharacterButtonGo = GetLastAvailableCharacterButton(lastActiveIdx);
        GameObject firstAvailableCharacterButtonGo = GetFirstAvailableCharacterButton(lastActiveIdx);

        // Back button
        UIKeyNavigation backButtonKeyNav = backButton.GetComponent<UIKeyNavigation>();
        backButtonKeyNav.onDown = firstAvailableCharacterButtonGo;
        backButtonKeyNav.onRight = firstAvailableCharacterButtonGo;

        // Previous Page button
        UIKeyNavigation prevButtonKeyNav = prevPageBtn.GetComponent<UIKeyNavigation>();
        prevButtonKeyNav.onUp = lastAvailableCharacterButtonGo;
        // Down and Left from the previous page button point at itself, so those moves do nothing.
        prevButtonKeyNav.onDown = prevPage;
        prevButtonKeyNav.onLeft = prevPage;
        if (nextPageBtn.isEnabled) prevButtonKeyNav.onRight = nextPage;
        else prevButtonKeyNav.onRight = createBtnGo;

        // Next Page button
        UIKeyNavigation nextButtonKeyNav = nextPageBtn.GetComponent<UIKeyNavigation>();
        nextButtonKeyNav.onUp = lastAvailableCharacterButtonGo;
        nextButtonKeyNav.onDown = nextPage;
        if (prevPageBtn.isEnabled) nextButtonKeyNav.onLeft = prevPage;
        else nextButtonKeyNav.onLeft = nextPage;
        // Create is always to the right of next page; create's own Down and Right point at itself.
        nextButtonKeyNav.onRight = createBtnGo;

        // Create button
        UIKeyNavigation createButtonKeyNav = createBtnGo.GetComponent<UIKeyNavigation>();
        createButtonKeyNav.onUp = lastAvailableCharacterButtonGo;
        createButtonKeyNav.onDown = createBtnGo;
        // Left from create prefers next page, then previous page; otherwise it stays on create.
        if (nextPageBtn.isEnabled) createButtonKeyNav.onLeft = nextPage;
        else if (prevPageBtn.isEnabled) createButtonKeyNav.onLeft = prevPage;
        else createButtonKeyNav.onLeft = createBtnGo;
        createButtonKeyNav.onRight = createBtnGo;
    }

    /// <summary>
    /// Relies on the slot enabled flags that PopulatePage has just set for this page.
    /// </summary>
    private GameObject GetFirstAvailableCharacterButton(int maxIdx) {
        for (int i = 0; i <= maxIdx; i++) {
            if (uiButtons[i].isEnabled) return buttons[i];
        }

        if (prevPageBtn.isEnabled) return prevPage;
        else if (nextPageBtn.isEnabled) return nextPage;
        else return createBtnGo;
    }

    private GameObject GetLastAvailableCharacterButton(int maxIdx) {
        for (int i = maxIdx; i >= 0; i--) {
            if (uiButtons[i].isEnabled) return buttons[i];
        }

        return backButton;
    }
    #endregion
}
