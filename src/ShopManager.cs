using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ShopManager manages all the Shop UI and its logic (mostly animations and display authoring)
/// </summary>
public class ShopManager : MonoBehaviour {
    /// <summary>
    /// Singleton handle assigned in Awake and set back to null in OnDestroy; if two instances
    /// exist, the one whose Awake ran last is the one referenced.
    /// </summary>
    public static ShopManager				Instance;
    #region DATA
    // This class is necessary to link images
	// with names on the inspector, it will be used
	// as a library.
	[System.Serializable]
	public class CItemSprites
	{
        /// <summary>
        /// Key for every lookup in this class: compared with hard-coded names, with the locked-item
        /// list and with SomeoneHasItem, and mapped back to an array index. Plain == comparisons
        /// are case-sensitive, while IsModItem and the Is...Item helpers fold case first.
        /// </summary>
        public string				itemName;
		/// <summary>
		/// Compared against the current player's Money stat in IsMoneyEnoughForItem and subtracted
		/// from it by ConfirmSelectedItem.
		/// </summary>
		public int					price;
		/// <summary>
		/// A slot counts as holding an item only when both the entry and this sprite are non-null;
		/// that double test is repeated in every method that reads mActiveItems.
		/// </summary>
		public Sprite				smallSprite;
        /// <summary>
        /// Shown in LargeItemSprite when the item is selected or forced.
        /// </summary>
        public Sprite				bigSprite;
        /// <summary>
        /// Looked up in mShopkeeperSpritesDict, so it must equal the part after the last underscore
        /// of one of the mood sprite names; an unknown mood is logged and leaves the shopkeeper
        /// sprite unchanged.
        /// </summary>
        public string                shopkeeperMood;
        [HideInInspector]
        public NGameConstants.TextLangDictionary narrativeName;
        /// <summary>
        /// The description below is indexed by language and becomes the shopkeeper's line when the
        /// item is selected or forced.
        /// </summary>
        [HideInInspector]
        public NGameConstants.TextLangDictionary narrariveDescription;
    }
    // Kinds of stat change feedback animations
    public enum EStatFxType
    {
        /// <summary>
        /// Floats the sprite from its reference to the height of StatFeedbackReferenceUp.
        /// </summary>
        GoUp,
        /// <summary>
        /// Uses every position tween on the element: tweens that ignore time scale nudge sideways,
        /// and the others drop to the height of StatFeedbackReferenceDown.
        /// </summary>
        Vibrate,
        /// <summary>
        /// Drops to the height of StatFeedbackReferenceDown while a TweenRotation spins the sprite.
        /// </summary>
        Throw
    }
    /// <summary>
    /// Catalogue in use: the same array as Items unless UseModItems builds a larger array with mod
    /// items appended. Every item index passed around (calculated, applied, serialized) is a
    /// position in this array, so both sides of an index exchange need the same array.
    /// </summary>
    public CItemSprites[]	    ItemsToUseRuntime;
    /// <summary>
    /// Base catalogue; when mods are on, IsModItem treats any name not found here as a mod item.
    /// </summary>
    [SerializeField]
    public CItemSprites[]		Items;
    /// <summary>
    /// Entry 0 is reserved for the very first shop visit, tracked through PlayerPrefs; later visits
    /// draw from entries 1 onward.
    /// </summary>
    [HideInInspector]
    public NGameConstants.TextLangDictionary[] Greetings;
    /// <summary>
    /// Every entry is eligible, drawn without repeats until all have been used.
    /// </summary>
    [HideInInspector]
    public NGameConstants.TextLangDictionary[] Byes;
    /// <summary>
    /// The last entry is reserved for GetFinalNothingDialogue; the others are drawn at random.
    /// </summary>
    [HideInInspector]
    public NGameConstants.TextLangDictionary[] Nothings;
    #endregion
    #region ASSIGNABLES
    // Possible items in the shop (20 slots)
	public UI2DSprite[]			ItemsUiSprites;
    /// <summary>
    /// Slot i here lines up with ItemsUiSprites[i] and SoldOutSprites[i].
    /// OnlineSetItemsAvailableInShop indexes all three with slots 0 to 19, so each needs at least
    /// 20 entries.
    /// </summary>
    public UIButton[]           ItemsButtons;
    /// <summary>
    /// Per-slot overlay that shows one of the three unavailable-item sprites below, or stays
    /// hidden.
    /// </summary>
    public UI2DSprite[]         SoldOutSprites;
    // Shopkeeper mood sprites
    public Sprite[]				ShopkeeperMoodSprites;
    /// <summary>
    /// Receives the mood sprite chosen in SetShopkeeperDialogue.
    /// </summary>
    public UI2DSprite			ShopkeeperUiSprite;
    // Selected item name and description
    public UILabel				ItemInfoNameLabel;
    /// <summary>
    /// Carries the TypewriterEffect that Awake fetches; its text is the shopkeeper's line.
    /// </summary>
    public UILabel				ItemInfoDescriptionLabel;
    // Big sprite of the selected item
    public UI2DSprite			LargeItemSprite;
    // Button to buy that item and its price
    public UI2DSprite           ItemPriceSprite;
    /// <summary>
    /// Set to "$" plus the price, e.g. "$15" for a price of 15, and cleared when nothing is
    /// selected.
    /// </summary>
    public UILabel              ItemPriceLabel;
    // UNAVAILABLE ITEMS SPRITES
    public Sprite				SoldOutSprite;
    /// <summary>
    /// Overlay for an item the current player cannot afford; it takes priority over the narrative
    /// overlay.
    /// </summary>
    public Sprite				ExpensiveSprite;
    /// <summary>
    /// Overlay for names IsNarrativeItem lists, shown only when the item is neither owned nor too
    /// expensive; it does not block purchase.
    /// </summary>
    public Sprite				NarrativeItem;
    // STATS CHANGE References and FX sprites
    #region STATS_CHANGE
    public Sprite				SpriteStatFeedback_Good_Smarts;
	public Sprite				SpriteStatFeedback_Good_Boldness;
	public Sprite				SpriteStatFeedback_Good_Creativity;
	public Sprite				SpriteStatFeedback_Good_Charm;
	public Sprite				SpriteStatFeedback_Good_Fun;
	public Sprite				SpriteStatFeedback_Good_Money;
	/// <summary>
	/// These six Bad sprites are used when ActivateStatFeedbackFx gets aIncresingStat false, and
	/// the Good ones above when it is true. A stat with no matching case keeps the pooled sprite's
	/// previous image.
	/// </summary>
	public Sprite				SpriteStatFeedback_Bad_Smarts;
	public Sprite				SpriteStatFeedback_Bad_Boldness;
	public Sprite				SpriteStatFeedback_Bad_Creativity;
	public Sprite				SpriteStatFeedback_Bad_Charm;
	public Sprite				SpriteStatFeedback_Bad_Fun;
	public Sprite				SpriteStatFeedback_Bad_Money;
    /// <summary>
    /// Used only by ActivateLoveFeedbackFx, which always puts it on element 0 of the GoUp pool.
    /// </summary>
    public Sprite				SpriteFeedback_Heart;
    /// <summary>
    /// Anchor widgets, one per stat display: an effect copies the width, height and position of the
    /// chosen reference. Element 0's width also serves as the unit for movement variations and for
    /// the heart size.
    /// </summary>
    public UIWidget[]			StatFeedbackReferences;
    /// <summary>
    /// Only its local y is read, as the destination height of GoUp tweens.
    /// </summary>
    public UIWidget				StatFeedbackReferenceUp;
    /// <summary>
    /// Only its local y is read, as the destination height for Throw tweens and for Vibrate tweens
    /// that do not ignore time scale.
    /// </summary>
    public UIWidget				StatFeedbackReferenceDown;
    /// <summary>
    /// Each child of these three parents is one pooled effect element. Start caches the children's
    /// components once, so children added after Start are never used.
    /// </summary>
    public Transform            StatFeedbackFxParent_GoUp;
    public Transform            StatFeedbackFxParent_Vibrate;
    public Transform            StatFeedbackFxParent_Throw;
    /// <summary>
    /// The four arrays per effect kind are parallel and indexed by child position under the
    /// matching parent.
    /// </summary>
    private UI2DSprite[]        StatFeedbackSprites_GoUp;
    private TweenScale[]        StatFeedbackTweensScale_GoUp;
    private TweenAlpha[]        StatFeedbackTweensAlpha_GoUp;
    /// <summary>
    /// GoUp elements store exactly one position tween each, wrapped in a one-element array so all
    /// kinds share the jagged shape.
    /// </summary>
    private TweenPosition[][]   StatFeedbackTweensPos_GoUp;
    private UI2DSprite[]        StatFeedbackSprites_Vibrate;
    private TweenScale[]        StatFeedbackTweensScale_Vibrate;
    private TweenAlpha[]        StatFeedbackTweensAlpha_Vibrate;
    /// <summary>
    /// Vibrate elements keep every TweenPosition component they carry, and each one is retargeted
    /// and replayed.
    /// </summary>
    private TweenPosition[][]   StatFeedbackTweensPos_Vibrate;
    private UI2DSprite[]        StatFeedbackSprites_Throw;
    private TweenScale[]        StatFeedbackTweensScale_Throw;
    private TweenAlpha[]        StatFeedbackTweensAlpha_Throw;
    /// <summary>
    /// Throw elements store one position tween each, like GoUp.
    /// </summary>
    private TweenPosition[][]   StatFeedbackTweensPos_Throw;
    #endregion
    #endregion REFERENCES

    #region SHOP_LOGIC
    // Shop part
    // Using typewriter to display text in Shop
    TypewriterEffect			mShopTextTypewriter;
	// Items shown in the shop this turn (up to 20)
	CItemSprites[]				mActiveItems;
    // Selected item
    int                         mSelectedIntemIndex;
    // Shopkeeper Dictionary
    // Make sure the image names follow the right pattern <something>_<mood>
    // to use this!
    Dictionary<string, Sprite>  mShopkeeperSpritesDict;
    // Typewriter text delay mechanism
    bool                        mWaitingDelay;
    // List to hold the names of the greeting that were displayed so they don't repeat
    List<int>                   mGreetingsOccurredInThisRun;
    List<int>                   mByesOccurredInThisRun;
    List<int>                   mNothingsOccurredInThisRun;
    /// <summary>
    /// Filled in Start from whatever text the name label holds at that moment, then reused as the
    /// prefix of the purchased line.
    /// </summary>
    string                      mPurchasedString = string.Empty;
    #endregion

    #region MOD
    /// <summary>
    /// Goes true when OnlineSetItemsAvailableInShop has filled the slots, and is polled through
    /// AreShopItemsSet. Start sets it to false, so items applied before Start would read as unset.
    /// </summary>
    bool     mShopItemsSetFlag = false;
    /// <summary>
    /// Chooses the mod-aware paths: the first turn offers only mod items, and the cap at 20 keeps
    /// mod items before base ones.
    /// </summary>
    bool     mUseModItems = false;

    /// <summary>
    /// Runs before Start and before any UseModItems call: it resets the catalogue to base items and
    /// creates the no-repeat lists the dialogue pickers need.
    /// </summary>
    private void Awake()
    {
        // Creating instance for referencing
        Instance = this;
        mUseModItems = false;
        ItemsToUseRuntime = Items;
        // Initializing the Shop text typewriter component
        mShopTextTypewriter = ItemInfoDescriptionLabel.GetComponent<TypewriterEffect>();
        mGreetingsOccurredInThisRun = new List<int>();
        mByesOccurredInThisRun = new List<int>();
        mNothingsOccurredInThisRun = new List<int>();
    }
    #endregion MOD

    /// <summary>
    /// Use this for initialization
    /// Set Shopkeeper mood sprites
    /// </summary>
    void Start ()
	{
        // Rebuilds the mood dictionary and caches every FX element's components, and must finish
        // before any FX or dialogue method runs.
        mShopItemsSetFlag = false;
        mShopkeeperSpritesDict = new Dictionary<string, Sprite>();
        // So we can load correct external file names for diferent languages
        for (int i = 0; i < ShopkeeperMoodSprites.Length; i++)
        {
            string lSpriteName = ShopkeeperMoodSprites[i].name;
            // In non-English games the last three characters of the sprite name are dropped before
            // the key is taken, so a name ending in three extra characters still yields the plain
            // mood suffix.
            if (GeneralManager.Instance.GameLanguage != NGameConstants.ELanguage.English)
            {
                lSpriteName = lSpriteName.Substring(0, lSpriteName.Length - 3);
            }
            // Sprites inside an atlas or sprite sheet canbe named like 
            // path/spritesheetname/spritename
            // but we just want the sprite name, as we may reaplce spritesheets
            lSpriteName = lSpriteName.Substring(lSpriteName.LastIndexOf('_') + 1);
            // Dictionary.Add throws on a duplicate key, so two mood sprites ending in the same
            // suffix would abort Start at this point.
            mShopkeeperSpritesDict.Add(lSpriteName, ShopkeeperMoodSprites[i]);
        }
        // Set localization
        mPurchasedString = ItemInfoNameLabel.text;

        // Get Feedback Sprites and add them to lists
        // Go_UP
        #region STAT_CHANGE
        StatFeedbackSprites_GoUp = new UI2DSprite[StatFeedbackFxParent_GoUp.childCount];
        StatFeedbackTweensScale_GoUp = new TweenScale[StatFeedbackFxParent_GoUp.childCount];
        StatFeedbackTweensAlpha_GoUp = new TweenAlpha[StatFeedbackFxParent_GoUp.childCount];
        StatFeedbackTweensPos_GoUp = new TweenPosition[StatFeedbackFxParent_GoUp.childCount][];
        // Each child must carry UI2DSprite, TweenScale, TweenAlpha and TweenPosition; a missing
        // component leaves a null entry that fails later, when the effect plays.
        for (int i = 0; i < StatFeedbackFxParent_GoUp.childCount; i++)
        {
            StatFeedbackSprites_GoUp[i] = StatFeedbackFxParent_GoUp.GetChild(i).GetComponent<UI2DSprite>();
            StatFeedbackTweensScale_GoUp[i] = StatFeedbackSprites_GoUp[i].GetComponent<TweenScale>();
            StatFeedbackTweensAlpha_GoUp[i] = StatFeedbackSprites_GoUp[i].GetComponent<TweenAlpha>();
            StatFeedbackTweensPos_GoUp[i] = new TweenPosition[1];
            StatFeedbackTweensPos_GoUp[i][0] = StatFeedbackSprites_GoUp[i].GetComponent<TweenPosition>();
        }
        // Vibrate
        StatFeedbackSprites_Vibrate = new UI2DSprite[StatFeedbackFxParent_Vibrate.childCount];
        StatFeedbackTweensScale_Vibrate = new TweenScale[StatFeedbackFxParent_Vibrate.childCount];
        StatFeedbackTweensAlpha_Vibrate = new TweenAlpha[StatFeedbackFxParent_Vibrate.childCount];
        StatFeedbackTweensPos_Vibrate = new TweenPosition[StatFeedbackFxParent_Vibrate.childCount][];
        // Vibrate children may carry several TweenPosition components, and all of them are kept
        // for chaining.
        for (int i = 0; i < StatFeedbackFxParent_Vibrate.childCount; i++)
        {
            StatFeedbackSprites_Vibrate[i] = StatFeedbackFxParent_Vibrate.GetChild(i).GetComponent<UI2DSprite>();
            StatFeedbackTweensScale_Vibrate[i] = StatFeedbackSprites_Vibrate[i].GetComponent<TweenScale>();
            StatFeedbackTweensAlpha_Vibrate[i] = StatFeedbackSprites_Vibrate[i].GetComponent<TweenAlpha>();
            
            // We need alpha, scale and several position tweens that get chained
            StatFeedbackTweensPos_Vibrate[i] = StatFeedbackSprites_Vibrate[i].GetComponents<TweenPosition>();
        }
        // Throw
        StatFeedbackSprites_Throw = new UI2DSprite[StatFeedbackFxParent_Throw.childCount];
        StatFeedbackTweensScale_Throw = new TweenScale[StatFeedbackFxParent_Throw.childCount];
        StatFeedbackTweensAlpha_Throw = new TweenAlpha[StatFeedbackFxParent_Throw.childCount];
        StatFeedbackTweensPos_Throw = new TweenPosition[StatFeedbackFxParent_Throw.childCount][];
        // Throw children also need a TweenRotation, which ActivateStatFeedbackFx fetches at play
        // time instead of caching here.
        for (int i = 0; i < StatFeedbackFxParent_Throw.childCount; i++)
        {
            StatFeedbackSprites_Throw[i] = StatFeedbackFxParent_Throw.GetChild(i).GetComponent<UI2DSprite>();
            StatFeedbackTweensScale_Throw[i] = StatFeedbackSprites_Throw[i].GetComponent<TweenScale>();
            StatFeedbackTweensAlpha_Throw[i] = StatFeedbackSprites_Throw[i].GetComponent<TweenAlpha>();
            StatFeedbackTweensPos_Throw[i] = new TweenPosition[1];
            StatFeedbackTweensPos_Throw[i][0] = StatFeedbackSprites_Throw[i].GetComponent<TweenPosition>();
        }
        #endregion STAT_CHANGE
    }

    #region SHOP_UI
    // Choose up to 20 random items from items list
    public void ChooseItemsAvailable()
    {
        // Hides any effect still running from the previous visit; this relies on the caches built
        // in Start.
        DisableAllStatFx();
        // online
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            // In online play the list is not computed here; the request, with the local network
            // player's guid, goes to the online player object.
            GeneralManager.Instance.LocalOnlinePlayer.N_ChooseItemsAvailable(Network.player.guid);
        }
        // sp or hotseat mp
        else
        {
            // Offline and hotseat games compute the list from the globally locked item names and
            // apply it at once.
            OnlineSetItemsAvailableInShop(CalculateItemsAvailable(GeneralManager.Instance.LockedItems));
        }
    }
    /// <summary>
    /// Here we generate the items that will be
    /// available for sale in this next turn
    /// It will be a random set
    /// Locked items will NOT be considered
    /// </summary>
    /// <param name="aLockedItems"></param>
    /// <returns></returns>
    public int[] CalculateItemsAvailable(List<string> aLockedItems)
    {
        // Works on a copy so removals never touch the catalogue. Every removal loop below walks
        // backwards, so RemoveAt does not shift unvisited entries.
        List<CItemSprites> lTempItems = new List<CItemSprites>(ItemsToUseRuntime);
        // First eliminate bugged store items for Chinese translation
        if (GeneralManager.Instance.GameLanguage == NGameConstants.ELanguage.Chinese)
        {
            // In a Chinese-language game these twelve names are dropped before any other filter.
            for (int i = lTempItems.Count - 1; i >= 0; i--)
            {
                if (
                    lTempItems[i].itemName == "spellbook" ||
                    lTempItems[i].itemName == "present" ||
                    lTempItems[i].itemName == "lemon" ||
                    lTempItems[i].itemName == "drugs" ||
                    lTempItems[i].itemName == "fairybottle" ||
                    lTempItems[i].itemName == "lorecoupon" ||
                    lTempItems[i].itemName == "policereport" ||
                    lTempItems[i].itemName == "nobletitle" ||
                    lTempItems[i].itemName == "map" ||
                    lTempItems[i].itemName == "narratorhat" ||
                    lTempItems[i].itemName == "clash" ||
                    lTempItems[i].itemName == "slave"
                    )
                {
                    lTempItems.RemoveAt(i);
                    continue;
                }
            }
        }
        // Special items to remove with this expansion
        if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.DlcST)
        {
            // The DlcST expansion drops three names; because of the else-if, only one of the two
            // expansion filters ever applies.
            for (int i = lTempItems.Count - 1; i >= 0; i--)
            {
                if (
                   lTempItems[i].itemName == "darklord" ||
                   lTempItems[i].itemName == "floppy" ||
                   lTempItems[i].itemName == "spellbook"
                   )
                {
                    lTempItems.RemoveAt(i);
                    continue;
                }
            }
        }
        // Special items in the shop that some players don't like to have
        else if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.Vanilla)
        {
            // The Vanilla game drops these seven names, which also keeps them out of the narrative
            // turn rules later on.
            for (int i = lTempItems.Count - 1; i >= 0; i--)
            {
                if (
                   lTempItems[i].itemName == "drugs" ||
                   lTempItems[i].itemName == "fairybottle" ||
                   lTempItems[i].itemName == "lorecoupon" ||
                   lTempItems[i].itemName == "policereport" ||
                   lTempItems[i].itemName == "nobletitle" ||
                   lTempItems[i].itemName == "map" ||
                   lTempItems[i].itemName == "narratorhat"
                   )
                {
                    lTempItems.RemoveAt(i);
                    continue;
                }
            }
        }
        // Do a first round of filtering based on item merits
        // Mod-only items will be present at first turn regardless of the algorithm
        // See method ValidateItemsByTurnAlgorithm
        ValidateItemsByTurnAlgorithm(ref lTempItems);
        // Init list items "Knuth algorithm" shuffle:
        int n = lTempItems.Count;
        // Fisher–Yates shuffle: position n is swapped with a random k from 0 to n inclusive, since
        // Random.Range's int maximum is exclusive. With three items, n=2 picks k from {0,1,2},
        // then n=1 picks from {0,1}, giving each of the six orders equal chance.
        while (n > 1) {
            n--;
            int k = Random.Range(0, n + 1);
            CItemSprites value = lTempItems[k];
            lTempItems[k] = lTempItems[n];
            lTempItems[n] = value;
        }
        // Filter out locked items from shufled list
        for (int i = lTempItems.Count - 1; i >= 0; i--)
        {
            // Locked names are removed after the shuffle; removal keeps the relative order, so the
            // list stays random.
            if (aLockedItems.Contains(lTempItems[i].itemName))
            {
                lTempItems.RemoveAt(i);
            }
        }
        // Make sure Illuminati is not in the game if any plotline is active or ended
        for (int i = lTempItems.Count - 1; i >= 0; i--)
        {
            // Illuminati is dropped when the current player has an active or ended big plotline;
            // the break stops after the first match found from the end.
            if (lTempItems[i].itemName == "illuminati" && (
                GameManager.Instance.HasCurrentPlayerAnActiveBigPlotline() ||
                GameManager.Instance.HasCurrentPlayerAnEndedBigPlotline()
                ))
            {
                lTempItems.RemoveAt(i);
                break;
            }
        }
        // Make sure the narrator's hat is only offered when its plotline is waiting for it
        for (int i = lTempItems.Count - 1; i >= 0; i--)
        {
            if (lTempItems[i].itemName == "narratorhat")
            {
                // The hat stays only when the narrator plotline is unlocked, blocked waiting, and
                // has a penalty of zero or less; otherwise the first match from the end is
                // removed.
                bool narratorPlotlineUnlockedOK =
                    GeneralManager.Instance.Progress_IsNarratorPlotlineCurrentlyUnlocked &&
                    GeneralManager.Instance.Progress_NarratorPlotline_BlockedWaiting &&
                    (GeneralManager.Instance.Progress_NarratorPlotline_Penalty <= 0);
                if (!narratorPlotlineUnlockedOK)
                {
                    lTempItems.RemoveAt(i);
                    break;
                }
            }
        }
        // Too many items: drop the PR manager first
        if (lTempItems.Count > 20)
        {
            // Over the cap, the first "prmanager" entry is removed before any other trimming.
            for (int i = 0; i < lTempItems.Count; i++)
            {
                if (lTempItems[i].itemName == "prmanager")
                {
                    lTempItems.RemoveAt(i);
                    break;
                }
            }
            // Just in case?
            if (lTempItems.Count > 20)
            {
                // This is a design option
                if (!mUseModItems)
                {
                    // Without mods, the tail is cut to 20; since the list is shuffled, the dropped
                    // items are random.
                    GeneralManager.Instance.LogToFileOrConsole("Warning, more than 20 items available this turn. (" + lTempItems.Count + ")");
                    while (lTempItems.Count > 20)
                    {
                        lTempItems.RemoveAt(lTempItems.Count - 1);
                    }
                }
                // This removes base items first, keeping mod items in the shop
                else
                {
                    // With mods, mod items are counted so that base items can be removed first.
                    int modItemsAvailableInShop = 0;
                    for (int i = 0; i < lTempItems.Count; i++)
                    {
                        if (IsModItem(lTempItems[i].itemName))
                        {
                            modItemsAvailableInShop++;
                        }
                    }
                    // With at least 20 mod items, every base item goes and the tail is then cut to
                    // 20. For 25 items with 22 mod ones, 3 base items are removed, then 2 more
                    // from the tail.
                    if (modItemsAvailableInShop >= 20)
                    {
                        for (int i = lTempItems.Count - 1; i >= 0; i--)
                        {
                            if (!IsModItem(lTempItems[i].itemName))
                            {
                                lTempItems.RemoveAt(i);
                            }
                        }
                        while (lTempItems.Count > 20)
                        {
                            lTempItems.RemoveAt(lTempItems.Count - 1);
                        }
                    }
                    else
                    {
                        // Otherwise base items are removed from the back until 20 remain. For 23
                        // items with 5 mod ones, the last three base items go and all 5 mod items
                        // stay.
                        for (int i = lTempItems.Count - 1; i >= 0; i--)
                        {
                            if (!IsModItem(lTempItems[i].itemName))
                            {
                                lTempItems.RemoveAt(i);
                                if (lTempItems.Count <= 20)
                                {
                                    break;
                                }
                            }
                        }
                        // Final cut to 20 for any count still over the cap after the base-item
                        // pass.
                        if (lTempItems.Count > 20)
                        {
                            GeneralManager.Instance.LogToFileOrConsole("Warning, there should not be more than 20 items by now! (" + lTempItems.Count + ")");
                            while (lTempItems.Count > 20)
                            {
                                lTempItems.RemoveAt(lTempItems.Count - 1);
                            }
                        }
                    }
                }
            }
        }
        // Turns names back into positions in ItemsToUseRuntime: the first entry with that name
        // wins, and an unknown name is logged and becomes index 0.
        int[] toReturn = new int[lTempItems.Count];
        for (int j = 0; j < lTempItems.Count; j++)
        {
            bool found = false;
            for (int i = 0; i < ItemsToUseRuntime.Length; i++)
            {
                if (lTempItems[j].itemName == ItemsToUseRuntime[i].itemName)
                {
                    found = true;
                    toReturn[j] = i;
                    break;
                }
            }
            if (!found)
            {
                GeneralManager.Instance.LogToFileOrConsole("WARNING! Item not found: " + lTempItems[j].itemName);
                toReturn[j] = 0;
            }
        }
        return toReturn;
    }
    /// <summary>
    /// Take the provided array of items and make them visible in the shop UI
    /// </summary>
    /// <param name="aItemsAvailableIndices"></param>
    public void OnlineSetItemsAvailableInShop(int[] aItemsAvailableIndices)
    {    
        // Set items to be shown
        // create a list of what to show
        List<CItemSprites> lItemsToShow = new List<CItemSprites>();

        // build item index array
        for (int i = 0; i < aItemsAvailableIndices.Length; i++)
        {
            // An out-of-range index is logged and skipped, so later items move up one slot instead
            // of leaving a gap.
            int lItemIndex = aItemsAvailableIndices[i];
            if (lItemIndex < 0 || lItemIndex >= ItemsToUseRuntime.Length)
            {
                GeneralManager.Instance.LogToFileOrConsole("WARNING! Item index out of range: " + lItemIndex);
                continue;
            }
            lItemsToShow.Add(ItemsToUseRuntime[lItemIndex]);
        }
        // Fill this turn's 20 slots with the items to show
        mActiveItems = new CItemSprites[20];
        for (int i = 0; i < lItemsToShow.Count && i < mActiveItems.Length; i++)
        {
            mActiveItems[i] = lItemsToShow[i];
        }
        // Filter disabled items
        for (int i = 0; i < SoldOutSprites.Length; i++)
        {
            // All overlays are hidden first, so empty slots never keep last turn's overlay.
            SoldOutSprites[i].enabled = false;
        }
        for (int i = 0; i < mActiveItems.Length; i++)
        {
            // A slot with an item gets its small sprite and an enabled button; an empty slot is
            // blanked and disabled.
            if (mActiveItems[i] != null && mActiveItems[i].smallSprite != null)
            {
                ItemsUiSprites[i].sprite2D = mActiveItems[i].smallSprite;
                ItemsButtons[i].isEnabled = true;
            }
            else
            {
                ItemsUiSprites[i].sprite2D = null;
                ItemsButtons[i].isEnabled = false;
            }
        }
        for (int i = 0; i < mActiveItems.Length; i++)
        {
            // If there is a sprite there
            if (mActiveItems[i] != null && mActiveItems[i].smallSprite != null)
            {
                // Overlay priority is owned, then too expensive, then narrative. A narrative item
                // the player cannot afford shows ExpensiveSprite, and an owned item shows
                // SoldOutSprite whatever the money.
                if (GameManager.Instance.SomeoneHasItem(mActiveItems[i].itemName))
                {
                    SoldOutSprites[i].enabled = true;
                    SoldOutSprites[i].sprite2D = SoldOutSprite;
                }
                else if (!IsMoneyEnoughForItem(mActiveItems[i]))
                {
                    SoldOutSprites[i].enabled = true;
                    SoldOutSprites[i].sprite2D = ExpensiveSprite;
                }
                else if (IsNarrativeItem(mActiveItems[i].itemName))
                {
                    SoldOutSprites[i].enabled = true;
                    SoldOutSprites[i].sprite2D = NarrativeItem;
                }
                else
                {
                    SoldOutSprites[i].enabled = false;
                }
            }
        }
        // Signals to AreShopItemsSet callers that the slots are ready.
        mShopItemsSetFlag = true;
    }
    /// <summary>
    /// Joins the indexes with semicolons and no trailing separator, e.g. {3,17,5} becomes "3;17;5".
    /// </summary>
    public string ConvertToOnlineString_ItemsAvailableIndices(int[] aItemsAvailableIndices)
    {
        string lOnlineString = string.Empty;
        for (int i = 0; i < aItemsAvailableIndices.Length; i++)
        {
            lOnlineString += aItemsAvailableIndices[i].ToString();
            if (i < aItemsAvailableIndices.Length - 1)
            {
                lOnlineString += ";";
            }
        }
        return lOnlineString;
    }
    /// <summary>
    /// Reverses the join: each token that is empty or not an integer becomes 0, so "3;x;5" gives
    /// {3,0,5} and the array length always equals the token count.
    /// </summary>
    public int[] ParseOnlineString_ItemsAvailableIndices(string aStringList)
    {
        List<int> lList = new List<int>();
        char[] delimiterChars = { ';' };
        string[] lStringArray = aStringList.Split(delimiterChars);
        for (int i = 0; i < lStringArray.Length; i++)
        {
            int lParsedIndex;
            if (lStringArray[i] != string.Empty &&
                lStringArray[i] != null &&
                int.TryParse(lStringArray[i], out lParsedIndex))
            {
                lList.Add(lParsedIndex);
            }
            else
            {
                lList.Add(0);
            }
        }
        int[] lIntArray = new int[lList.Count];
        for (int i = 0; i < lList.Count; i++)
        {
            lIntArray[i] = lList[i];
        }
        return lIntArray;
    }
    /// <summary>
    /// Polled to learn whether OnlineSetItemsAvailableInShop has run since the last reset.
    /// </summary>
    public bool AreShopItemsSet()
    {
        return mShopItemsSetFlag;
    }
    /// <summary>
    /// Cleared so the next visit waits for a fresh item list.
    /// </summary>
    public void ResetShopItemsSetFlag()
    {
        mShopItemsSetFlag = false;
    }
    /// <summary>
    /// Blocks purchase when any player owns the item or the current player cannot pay; the
    /// narrative overlay alone does not block.
    /// </summary>
    bool IsItemUnavailableForCurrentPlayer(CItemSprites aItem)
    {
        if (GameManager.Instance.SomeoneHasItem(aItem.itemName))
        {
            return true;
        }
        if (!IsMoneyEnoughForItem(aItem))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Reads the current player's Money stat; a price equal to the money is enough, e.g. 10 money
    /// buys a 10-price item.
    /// </summary>
    bool IsMoneyEnoughForItem(CItemSprites aItem)
    {
        return (StatsManager.Instance.GetStatInt(GameManager.Instance.CurrentPlayerColor, NGameConstants.EStat.Money) >= aItem.price);
    }
    /// <summary>
    /// Enable the buttons of the slots holding an item, disable the rest
    /// </summary>
    public void EnableActiveItemsButtons()
    {
        // Turns each slot's button back on only if it holds an item with a small sprite; this
        // needs mActiveItems to be set.
        for (int i = 0; i < mActiveItems.Length; i++)
        {
            ItemsButtons[i].isEnabled = (mActiveItems[i] != null && mActiveItems[i].smallSprite != null);
        }
    }
    /// <summary>
    /// Filter items according to the current turn, the game mode
    /// and what the players already own
    /// </summary>
    void ValidateItemsByTurnAlgorithm(ref List<CItemSprites> lItemsToCheck)
    {
        // On the first turn only mod items are offered
        if (mUseModItems && GameManager.Instance.CurrentTurn == 0)
        {
            // On turn 0 with mods active, only mod items survive; the per-name rules below then
            // apply to them too.
            for (int i = lItemsToCheck.Count - 1; i >= 0; i--)
            {
                if (!IsModItem(lItemsToCheck[i].itemName))
                {
                    lItemsToCheck.RemoveAt(i);
                }
            }
        }
        for (int i = lItemsToCheck.Count - 1; i >= 0; i--)
        {
            string lName = lItemsToCheck[i].itemName;
            // Items found inside the present are never sold directly
            bool lIsPresentContent = false;
            // A name listed in ShopChristmasPresentItems is never sold directly.
            for (int j = 0; j < NGameConstants.GameConstants.ShopChristmasPresentItems.Length; j++)
            {
                if (lName == NGameConstants.GameConstants.ShopChristmasPresentItems[j])
                {
                    lIsPresentContent = true;
                    break;
                }
            }
            if (lIsPresentContent)
            {
                lItemsToCheck.RemoveAt(i);
                continue;
            }
            // The present can only be opened once per player
            if (lName == "present" && MapNavigation.Instance.DidPlayerOpenedPresent(GameManager.Instance.CurrentPlayerColor))
            {
                // The present is withheld once the current player has opened one.
                lItemsToCheck.RemoveAt(i);
                continue;
            }
            // These two names never pass this filter.
            if (lName == "slave" || lName == "clash")
            {
                lItemsToCheck.RemoveAt(i);
                continue;
            }
            // Mutually exclusive items
            if ((lName == "darklord" && GameManager.Instance.SomeoneHasItem("spellbook")) ||
                (lName == "spellbook" && GameManager.Instance.SomeoneHasItem("darklord")) ||
                (lName == "resurrect" && GameManager.Instance.SomeoneHasItem("lorecoupon")) ||
                (lName == "lorecoupon" && (GameManager.Instance.SomeoneHasItem("resurrect") || GameManager.Instance.SomeoneHasItem("valeriedate"))))
            {
                // Pairs that exclude each other: darklord and spellbook, resurrect and lorecoupon,
                // and lorecoupon and valeriedate, each judged by what any player already owns.
                lItemsToCheck.RemoveAt(i);
                continue;
            }
            // Narrative items need enough turns left for their events
            bool lRemove = false;
            // Turn windows by game mode, tested in order: four-event items, then three-event
            // items, then plotline items, then drugs. Any mode without a case removes nothing
            // here.
            switch (GeneralManager.Instance.CurrentGameMode)
            {
                // Four-event items stay through turn 2 and three-event items through turn 4;
                // plotline items appear from turn 2, and drugs only on turns 3 and 4.
                case NGameConstants.EGameMode.MultiRegular:
                case NGameConstants.EGameMode.SingleShort:
                    if (IsNarrativeItemWithEvents_4(lName))
                    {
                        lRemove = GameManager.Instance.CurrentTurn > 2;
                    }
                    else if (IsNarrativeItemWithEvents_3(lName))
                    {
                        lRemove = GameManager.Instance.CurrentTurn > 4;
                    }
                    else if (IsPlotlineRequiredItem(lName))
                    {
                        lRemove = GameManager.Instance.CurrentTurn < 2;
                    }
                    else if (lName == "drugs")
                    {
                        lRemove = GameManager.Instance.CurrentTurn < 3 || GameManager.Instance.CurrentTurn > 4;
                    }
                    break;
                // Four-event items are never offered and three-event items only up to turn 1;
                // plotline items appear from turn 2, and drugs only up to turn 1.
                case NGameConstants.EGameMode.MultiShort:
                    if (IsNarrativeItemWithEvents_4(lName))
                    {
                        lRemove = true;
                    }
                    else if (IsNarrativeItemWithEvents_3(lName))
                    {
                        lRemove = GameManager.Instance.CurrentTurn > 1;
                    }
                    else if (IsPlotlineRequiredItem(lName))
                    {
                        lRemove = GameManager.Instance.CurrentTurn < 2;
                    }
                    else if (lName == "drugs")
                    {
                        lRemove = GameManager.Instance.CurrentTurn > 1;
                    }
                    break;
                // Four-event items stay through turn 9 and three-event items through turn 11;
                // plotline items appear from turn 3, and drugs only on turns 12 and 13.
                case NGameConstants.EGameMode.SingleRegular:
                    if (IsNarrativeItemWithEvents_4(lName))
                    {
                        lRemove = GameManager.Instance.CurrentTurn > 9;
                    }
                    else if (IsNarrativeItemWithEvents_3(lName))
                    {
                        lRemove = GameManager.Instance.CurrentTurn > 11;
                    }
                    else if (IsPlotlineRequiredItem(lName))
                    {
                        lRemove = GameManager.Instance.CurrentTurn < 3;
                    }
                    else if (lName == "drugs")
                    {
                        lRemove = GameManager.Instance.CurrentTurn < 12 || GameManager.Instance.CurrentTurn > 13;
                    }
                    break;
            }
            if (lRemove)
            {
                lItemsToCheck.RemoveAt(i);
            }
        }
    }
    /// <summary>
    /// Narrative items whose events need four turns
    /// </summary>
    public bool IsNarrativeItemWithEvents_4(string aItemName)
    {
        // Names are lower-cased first, so "Floppy" and "floppy" both match.
        string lName = aItemName.ToLower();
        return lName == "illuminati" ||
            lName == "floppy" ||
            lName == "policereport" ||
            lName == "lorecoupon";
    }
    /// <summary>
    /// Narrative items whose events need three turns
    /// </summary>
    public bool IsNarrativeItemWithEvents_3(string aItemName)
    {
        // Lower-cased comparison, like the four-event list; a name found here and in no earlier
        // list falls under the three-turn windows.
        string lName = aItemName.ToLower();
        return lName == "fanfic" ||
            lName == "corpse" ||
            lName == "blanket" ||
            lName == "resurrect" ||
            lName == "card" ||
            lName == "darklord" ||
            lName == "spellbook" ||
            lName == "nobletitle" ||
            lName == "map" ||
            lName == "fairybottle" ||
            lName == "lemon";
    }
    /// <summary>
    /// Items that need a plotline to be useful
    /// </summary>
    public bool IsPlotlineRequiredItem(string aItemName)
    {
        // Items that are only offered from a mode's minimum turn onward.
        string lName = aItemName.ToLower();
        return lName == "cocaine" ||
            lName == "penguin" ||
            lName == "tampon";
    }
    public bool IsNarrativeItem(string aItemName)
    {
        // Upper-cased comparison; this list only decides the narrative overlay and is separate
        // from the two turn-window lists.
        aItemName = aItemName.ToUpper();
        return aItemName == "ILLUMINATI" ||
            aItemName == "DARKLORD" ||
            aItemName == "FANFIC" ||
            aItemName == "CORPSE" ||
            aItemName == "FLOPPY" ||
            aItemName == "BLANKET" ||
            aItemName == "CARD" ||
            aItemName == "RESURRECT" ||
            aItemName == "CLASH" ||
            aItemName == "SPELLBOOK" ||
            aItemName == "DRAWING" ||
            aItemName == "CAGANER" ||
            aItemName == "MINDCONTROL" ||
            aItemName == "VALERIEDATE" ||
            aItemName == "DRUGS" ||
            aItemName == "FAIRYBOTTLE" ||
            aItemName == "LORECOUPON" ||
            aItemName == "POLICEREPORT" ||
            aItemName == "NOBLETITLE" ||
            aItemName == "MAP" ||
            aItemName == "LEMON";
    }
    /// <summary>
    /// Set the selected item based on its button game object
    /// </summary>
    public void SetSelectedItem(GameObject aItemGO)
    {
        // The slot number is read from the button object's name, from its fifth character on, e.g.
        // four prefix characters followed by "12" give slot 12. A non-numeric tail makes int.Parse
        // throw.
        mSelectedIntemIndex = int.Parse(aItemGO.name.Substring(4));
        if (mActiveItems[mSelectedIntemIndex] == null || mActiveItems[mSelectedIntemIndex].smallSprite == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. Selecting non existing item", true);
            SetSelectedItemNone();
            return;
        }
        // The name label is not set here: the ItemDescription dialogue below fills it from the
        // selected slot.
        LargeItemSprite.sprite2D = mActiveItems[mSelectedIntemIndex].bigSprite;
        ItemPriceSprite.enabled = true;
        ItemPriceLabel.text = "$" + mActiveItems[mSelectedIntemIndex].price;
        SetShopkeeperDialogue(mActiveItems[mSelectedIntemIndex].narrariveDescription[GeneralManager.Instance.GameLanguage],
            mActiveItems[mSelectedIntemIndex].shopkeeperMood,
            NGameConstants.EShopDialogueType.ItemDescription);
    }
    /// <summary>
    /// Set no item as selected
    /// </summary>
    public void SetSelectedItemNone()
    {
        // Resets the cursor and blanks the big sprite, both labels, the typewriter and the price
        // display.
        mSelectedIntemIndex = -1;
        LargeItemSprite.sprite2D = null;
        ItemInfoNameLabel.text = string.Empty;
        ItemInfoDescriptionLabel.text = string.Empty;
        // Clears the typewriter's own state as well as the label text, so no half-typed line
        // resumes later.
        mShopTextTypewriter.ResetToEmpty();
        ItemPriceLabel.text = string.Empty;
        ItemPriceSprite.enabled = false;
    }
    /// <summary>
    /// Searches the full catalogue rather than this turn's slots; the first matching name wins, and
    /// a miss is only logged.
    /// </summary>
    public void ForceSetBigSpriteItem(string aItemName)
    {
        for (int i = 0; i < ItemsToUseRuntime.Length; i++)
        {
            if (ItemsToUseRuntime[i].itemName == aItemName)
            {
                LargeItemSprite.sprite2D = ItemsToUseRuntime[i].bigSprite;
                return;
            }
        }
        GeneralManager.Instance.LogToFileOrConsole("ERROR. Force setting non existing item: " + aItemName, true);
    }
    /// <summary>
    /// The ItemDescription dialogue reads mActiveItems at the current cursor, so slots and a valid
    /// selection must exist; afterwards the name label is overwritten with the forced item's own
    /// name.
    /// </summary>
    public void ForceSetItemDialogue(string aItemName)
    {
        for (int i = 0; i < ItemsToUseRuntime.Length; i++)
        {
            if (ItemsToUseRuntime[i].itemName == aItemName)
            {
                SetShopkeeperDialogue(ItemsToUseRuntime[i].narrariveDescription[GeneralManager.Instance.GameLanguage],
                    ItemsToUseRuntime[i].shopkeeperMood,
                    NGameConstants.EShopDialogueType.ItemDescription);
                ItemInfoNameLabel.text = ItemsToUseRuntime[i].narrativeName[GeneralManager.Instance.GameLanguage];
                return;
            }
        }
        GeneralManager.Instance.LogToFileOrConsole("ERROR. Force setting non existing item: " + aItemName, true);
    }
    /// <summary>
    /// Grants the catalogue item to the current player without charging money or touching the shop
    /// state.
    /// </summary>
    public void ForcePlayerGotItem(string aItemName)
    {
        for (int i = 0; i < ItemsToUseRuntime.Length; i++)
        {
            if (ItemsToUseRuntime[i].itemName == aItemName)
            {
                GameManager.Instance.SetPlayerGotItem(
                    GameManager.Instance.CurrentPlayerColor, 
                    ItemsToUseRuntime[i].itemName, 
                    ItemsToUseRuntime[i].smallSprite);
                return;
            }
        }
        GeneralManager.Instance.LogToFileOrConsole("ERROR. Force getting non existing item: " + aItemName, true);
    }
    public void ConfirmSelectedItem(GameObject aItemGO)
    {
        // Online mode: first blocks input to keep UI in sync,
        // without waiting for server
        if (GeneralManager.Instance.IsInOnlineMode)
        {
            // Input is locked before any check, so the online UI stays in step while the action
            // resolves.
            GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
        }
        // The pressed button's slot must equal the selection made earlier; a mismatch is logged
        // and nothing is bought.
        int lItemIndex = int.Parse(aItemGO.name.Substring(4));
        if (lItemIndex != mSelectedIntemIndex)
        {
            GeneralManager.Instance.LogToFileOrConsole("Inconsistent item selected!");
            return;
        }
        if (mActiveItems[lItemIndex] == null || mActiveItems[lItemIndex].smallSprite == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. Purchasing non existing item", true);
            ExitShopWithoutBuying();
            return;
        }
        // An owned or unaffordable item only plays a refusal sound; the shop stays open with the
        // selection kept.
        if (IsItemUnavailableForCurrentPlayer(mActiveItems[lItemIndex]))
        {
            AudioController.Play("Game_TryBuyUnavailableItem");
            return;
        }
        // The present is not added to the inventory; it is handled through
        // SetShopWaitingForPresent below.
        if (mActiveItems[lItemIndex].itemName != "present")
        {
            GameManager.Instance.SetPlayerGotItem(GameManager.Instance.CurrentPlayerColor, mActiveItems[lItemIndex].itemName, mActiveItems[lItemIndex].smallSprite);
        }
        AudioController.Play("Game_BuyItem");
        // At least a FEW buying voice feedbacks
        float lRnd = Random.value;
        if (lRnd < 0.25f)
        {
            AudioController.Play("SK_thanks");
        }
        else if (lRnd < 0.5f)
        {
            AudioController.Play("SK_gator");
        }
        else if (lRnd < 0.75f)
        {
            AudioController.Play("SK_refunds");
        }
        else
        {
            AudioController.Play("SK_cya");
        }
        // The price comes off after the item is granted, then the map's cash display is refreshed.
        StatsManager.Instance.DecreaseStat(GameManager.Instance.CurrentPlayerColor, NGameConstants.EStat.Money, mActiveItems[lItemIndex].price);
        MapNavigation.Instance.SetCurrentPlayerShopCash();
        // Let the map know we are waiting for an action after shop
        MapNavigation.Instance.SetShopWaitingForAction(true, true);
        // The purchased line that follows keeps the selected slot, which SetShopkeeperDialogue
        // needs to show the bought item's name.
        if (mActiveItems[lItemIndex].itemName == "present")
        {
            MapNavigation.Instance.SetShopWaitingForPresent();
        }
        // Randomize selection of bye dialogue here
        SetShopkeeperDialogue(GetByeDialogue(),
            "hello",
                NGameConstants.EShopDialogueType.Purchased);
    }
    public void ExitShopWithoutBuying()
    {
        // Online mode: first blocks input to keep UI in sync,
        // without waiting for server
        if (GeneralManager.Instance.IsInOnlineMode)
        {
            GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
        }
        // Clearing the cursor first means the farewell dialogue never names an item.
        mSelectedIntemIndex = -1;
        // The visit is counted before the count is read below, so the third consecutive failed
        // visit already reaches the threshold.
        GameManager.Instance.RegisterUnsuccesfullShopVisitForPlayer(GameManager.Instance.CurrentPlayerColor);
        // At least a FEW cancelled voice feedbacks
        float lRnd = Random.value;
        // Thresholds of 0.33 and 0.66 split the three reactions into near-equal thirds.
        if (lRnd < 0.33f)
        {
            AudioController.Play("SKex_annoyed");
        }
        else if (lRnd < 0.66f)
        {
            AudioController.Play("SKex_distracted");
        }
        else
        {
            AudioController.Play("SKex_eyeroll");
        }
        MapNavigation.Instance.SetShopWaitingForAction(true, true);
        // The && operators bind before ||, so this means either online with the shopkeeper
        // unlocked, or offline with the unlock name present in a non-null list.
        if ((GeneralManager.Instance.IsInOnlineMode && GeneralManager.Instance.IsOnlineShopkeeperUnlocked()) ||
            !GeneralManager.Instance.IsInOnlineMode && 
            GeneralManager.Instance.Progress_UnlockablesUnlocked != null && 
            GeneralManager.Instance.Progress_UnlockablesUnlocked.Contains("UNLOCK_SECRETENDING_SHOPKEEPER"))
        {
            // At three or more failed visits, e.g. this visit being the third, the reserved final
            // line is shown; otherwise a random line from the rest.
            if (GameManager.Instance.GetUnsuccesfullShopVisitsForPlayer(GameManager.Instance.CurrentPlayerColor) >= 3)
            {
                SetShopkeeperDialogue(GetFinalNothingDialogue(),
                    "disgust",
                    NGameConstants.EShopDialogueType.ExitWithoutBuying);
            }
            else
            {
                // Noting to buy dialogue - same as other "exit-withough-buy" dialogues
                // but with a disgusted shopkeeper
                SetShopkeeperDialogue(GetNothingDialogue(),
                    "disgust",
                    NGameConstants.EShopDialogueType.ExitWithoutBuying);
            }
        }
        else
        {
            // Noting to buy dialogue - same as other "exit-withough-buy" dialogues
            // but with a disgusted shopkeeper
            SetShopkeeperDialogue(GetNothingDialogue(),
                "disgust",
                NGameConstants.EShopDialogueType.ExitWithoutBuying);
        }
    }

    /// <summary>
    /// True for any cursor other than -1, including the default 0 before the first selection.
    /// </summary>
    public bool HasAnItemSelected()
    {
        return (mSelectedIntemIndex != -1);
    }
    /// <summary>
    /// Returns the grandparent of slot 0's sprite, which is taken to be the first button object.
    /// </summary>
    public GameObject GetFirstItemButtonGO()
    {
        return ItemsUiSprites[0].transform.parent.parent.gameObject;
    }
    /// <summary>
    /// Shuffles the 20 slot numbers, then returns the first slot that holds an item, has an enabled
    /// button and is available to the current player. It returns null when no slot qualifies.
    /// </summary>
    public GameObject GetRandomItemButtonGO()
    {
        List<int> lIndices = new List<int>();
        for (int i = 0; i < 20; i++)
        {
            lIndices.Add(i);
        }
        // Knuth algorithm shuffle:
        int n = lIndices.Count;
        while (n > 1)
        {
            n--;
            int k = Random.Range(0, n + 1);
            int value = lIndices[k];
            lIndices[k] = lIndices[n];
            lIndices[n] = value;
        }
        // Now go through the array it will be not deterministic and will return the first available
        for (int i = 0; i < mActiveItems.Length; i++)
        {
            if (mActiveItems[lIndices[i]] != null &&
                mActiveItems[lIndices[i]].smallSprite != null &&
                ItemsButtons[lIndices[i]].isEnabled &&
                !IsItemUnavailableForCurrentPlayer(mActiveItems[lIndices[i]]))
            {
                // The button's first child is returned, and its name supplies the slot number, as
                // SetSelectedItem also expects.
                GameObject itemButton = ItemsButtons[lIndices[i]].transform.GetChild(0).gameObject;
                mSelectedIntemIndex = int.Parse(itemButton.name.Substring(4));
                return itemButton;
            }
        }
        // Giving up
        return null;
    }
    #endregion SHOP_UI
    #region SHOP_TEXT_SHOPKEEPER
    /// <summary>
    /// Show a shopkeeper line with the given mood
    /// </summary>
    /// <param name="aDialogueLine"></param>
    public void SetShopkeeperDialogue(string aDialogueLine, 
        string aShopkeeperMood,
        NGameConstants.EShopDialogueType aShopDialogueType, 
        bool aTextDelayed = false)
    {
        // First set item name based on dialogue type
        switch (aShopDialogueType)
        {
            // No item name for these
            case NGameConstants.EShopDialogueType.ExitWithoutBuying:
            // Greetings and leaving without buying show no item name.
            case NGameConstants.EShopDialogueType.Greeting:
                ItemInfoNameLabel.text = string.Empty;
                break;
            // Know the buying interest
            case NGameConstants.EShopDialogueType.ItemDescription:
                // This case reads mActiveItems at the cursor, so it needs a selection of 0 or more
                // and slots already set.
                if(mActiveItems[mSelectedIntemIndex] != null && mActiveItems[mSelectedIntemIndex].smallSprite != null)
                {
                    ItemInfoNameLabel.text = 
                        mActiveItems[mSelectedIntemIndex].narrativeName[GeneralManager.Instance.GameLanguage];
                }
                else
                {
                    GeneralManager.Instance.LogToFileOrConsole("ERROR. Non existing item", true);
                    ItemInfoNameLabel.text = string.Empty;
                }
                break;
            // Know what the player has just bought
            case NGameConstants.EShopDialogueType.Purchased:
                // A negative selected index means
                // we're not buying, so there is nothing
                // to display here.
                if (mSelectedIntemIndex >= 0)
                {
                    // Only a non-negative cursor shows a purchase line; -1 leaves the name label
                    // as it was.
                    if (mActiveItems[mSelectedIntemIndex] != null && mActiveItems[mSelectedIntemIndex].smallSprite != null)
                    {
                        // Builds the player colour tag, the purchased prefix and "[-]", which ends
                        // the NGUI colour, then the item name; so only the prefix is tinted.
                        ItemInfoNameLabel.text = 
                            NGameConstants.GameConstants.GetColorTagForPlayer(GameManager.Instance.CurrentPlayerColor) +
                            mPurchasedString + " [-]" + 
                            mActiveItems[mSelectedIntemIndex].narrativeName[GeneralManager.Instance.GameLanguage];
                    }
                    else
                    {
                        GeneralManager.Instance.LogToFileOrConsole("ERROR. Non existing item", true);
                        ItemInfoNameLabel.text = string.Empty;
                    }
                }
                break;
        }
        //  2-- Set Shopkeeper mood sprite, if any, based on dialogue passed in
        if(mShopkeeperSpritesDict.ContainsKey(aShopkeeperMood))
        {
            // The mood key picks a sprite; an unknown key is logged and the previous sprite stays.
            ShopkeeperUiSprite.sprite2D = mShopkeeperSpritesDict[aShopkeeperMood];
        }
        else
        {
            GeneralManager.Instance.LogToFileOrConsole("Error! Shopkeeper mood unkown! " + aShopkeeperMood);
        }        
        //  3-- Set dialogue body on typewriter
        mWaitingDelay = false;
        // Any line still typing is completed first, so the new text does not mix with the old.
        mShopTextTypewriter.Finish();
        // The selected slot is only read for a greeting with an item selected.
        if (aShopDialogueType == NGameConstants.EShopDialogueType.Greeting && mSelectedIntemIndex >= 0 &&
            mActiveItems[mSelectedIntemIndex].itemName == "present")
        {
            // If it's the special silent section the text is empty
            return;
        }
        // Then show its body description
        EventManager.Instance.ProcessTextTagsPatterns(ref aDialogueLine);
        // Lines normally start typing at once; the delayed path blanks the label for half a second
        // first.
        if (!aTextDelayed)
        {
            ItemInfoDescriptionLabel.text = aDialogueLine;
            mShopTextTypewriter.ResetToBeginningAndPlay();
        }
        else
        {
            // Unity stops a coroutine by name only if it was started by name, so both calls use
            // the string form; this cancels an earlier pending delayed line and shows only the
            // latest.
            StopCoroutine("CoTypewriteTextDelayed");
            StartCoroutine("CoTypewriteTextDelayed", aDialogueLine);
        }        
    }
    /// <summary>
    /// Picks the greeting line, keeping entry 0 for the very first visit.
    /// </summary>
    public string GetGreetingDialogue()
    {
        if(!PlayerPrefs.HasKey("VisitedShop"))
        {
            // The PlayerPrefs key persists across sessions, so entry 0 appears once per saved
            // profile.
            PlayerPrefs.SetInt("VisitedShop", 1);
            return  Greetings[0][GeneralManager.Instance.GameLanguage];

        }
        List<int> lIndices = new List<int>();
        // Entries from 1 up are drawn without repeats. With 4 greetings, the next three visits
        // show 1, 2 and 3 in random order, after which any of 1 to 3 may repeat.
        for (int i = 1; i < Greetings.Length; i++)
        {
            if (mGreetingsOccurredInThisRun.Contains(i))
            {
                continue;
            }
            lIndices.Add(i);
        }
        
        if (lIndices.Count > 0)
        {
            int lRnd = lIndices[Random.Range(0, lIndices.Count)];
            mGreetingsOccurredInThisRun.Add(lRnd);
            return Greetings[lRnd][GeneralManager.Instance.GameLanguage];
        }
        return Greetings[Random.Range(1, Greetings.Length)][GeneralManager.Instance.GameLanguage];
    }
    public string GetByeDialogue()
    {
        List<int> lIndices = new List<int>();
        // Every bye entry is eligible and drawn without repeats; once all are used, any entry may
        // repeat.
        for (int i = 0; i < Byes.Length; i++)
        {
            if (mByesOccurredInThisRun.Contains(i))
            {
                continue;
            }
            lIndices.Add(i);
        }
        if (lIndices.Count > 0)
        {
            int lRnd = lIndices[Random.Range(0, lIndices.Count)];
            mByesOccurredInThisRun.Add(lRnd);
            return Byes[lRnd][GeneralManager.Instance.GameLanguage];
        }
        return Byes[Random.Range(0, Byes.Length)][GeneralManager.Instance.GameLanguage];
    }
    // Leaving without buying; the last line is kept for the final visit
    public string GetNothingDialogue()
    {
        // Only entries 0 to Length-2 are drawn. With 5 entries, 0 to 3 rotate without repeats, and
        // entry 4 stays for the final line.
        List<int> lIndices = new List<int>();
        for (int i = 0; i < Nothings.Length - 1; i++)
        {
            if (mNothingsOccurredInThisRun.Contains(i))
            {
                continue;
            }
            lIndices.Add(i);
        }
        
        if (lIndices.Count > 0)
        {
            int lRnd = lIndices[Random.Range(0, lIndices.Count)];
            mNothingsOccurredInThisRun.Add(lRnd);
            return Nothings[lRnd][GeneralManager.Instance.GameLanguage];
        }
        return Nothings[Random.Range(0, Nothings.Length - 1)][GeneralManager.Instance.GameLanguage];
    }
    // The Redemption moment
    public string GetFinalNothingDialogue()
    {
        // The reserved last entry, shown after three or more failed visits.
        return Nothings[Nothings.Length - 1][GeneralManager.Instance.GameLanguage];
    }
    #endregion SHOP_TEXT_SHOPKEEPER

    #region STAT_ANIMATION
    /// <summary>
    /// Shortcut for a single rising effect at reference 0 with no variation.
    /// </summary>
    public void ActivateStatFeedbackFx(NGameConstants.EStat aStat)
    {
        ActivateStatFeedbackFx(aStat, EStatFxType.GoUp, true, aStatFxReferenceIndex: 0);
    }
    /// <summary>
    /// Plays one pooled stat effect of the given kind at the chosen reference: a free element is
    /// taken, or the one furthest through its alpha tween is reused. It then sets the sprite, size
    /// and position and restarts its scale, alpha and position tweens, adding the rotation tween
    /// for Throw.
    /// </summary>
    public void ActivateStatFeedbackFx(NGameConstants.EStat aStat,
        EStatFxType aStatFxType,
        bool aIncresingStat,
        int aStatFxReferenceIndex,
        float aVariationX = 0f,
        float aVariationY = 0f)
    {
        // Check there are references
        if (StatFeedbackReferences == null || aStatFxReferenceIndex >= StatFeedbackReferences.Length)
        {
            // A missing reference array or an index past its end quietly skips the effect.
            return;
        }
        // Get correct references
        UI2DSprite[] lSprites = null;
        TweenScale[] lTweensScale = null;
        TweenAlpha[] lTweensAlpha = null;
        TweenPosition[][] lTweensPos = null;
        switch (aStatFxType)
        {
            case EStatFxType.GoUp:
                lSprites = StatFeedbackSprites_GoUp;
                lTweensScale = StatFeedbackTweensScale_GoUp;
                lTweensAlpha = StatFeedbackTweensAlpha_GoUp;
                lTweensPos = StatFeedbackTweensPos_GoUp;
                break;
            case EStatFxType.Vibrate:
                lSprites = StatFeedbackSprites_Vibrate;
                lTweensScale = StatFeedbackTweensScale_Vibrate;
                lTweensAlpha = StatFeedbackTweensAlpha_Vibrate;
                lTweensPos = StatFeedbackTweensPos_Vibrate;
                break;
            case EStatFxType.Throw:
                lSprites = StatFeedbackSprites_Throw;
                lTweensScale = StatFeedbackTweensScale_Throw;
                lTweensAlpha = StatFeedbackTweensAlpha_Throw;
                lTweensPos = StatFeedbackTweensPos_Throw;
                break;
            default: break;
        }
        if(lSprites == null)
        {
            return;
        }
        // First find a free Stat Fx display element
        int lChosenIndex = -1;
        // An element that is inactive in the hierarchy counts as free.
        for (int i = 0; i < lSprites.Length; i++)
        {
            if(!lSprites[i].gameObject.activeInHierarchy)
            {
                lChosenIndex = i;
                break;
            }
        }
        // If there were no available display elements, find the first one that's
        // finishing its animation
        if (lChosenIndex == -1)
        {
            // Find the animation that is most complete
            // and take it over
            int lIndexToReset = -1;
            // With every element busy, the one with the highest alpha tweenFactor is taken over,
            // e.g. factors 0.2, 0.9 and 0.5 pick index 1. If all are at 0, no effect plays.
            float lLeastFactorAnimation = 0f;
            for (int i = 0; i < lTweensAlpha.Length; i++)
            {
                if (lTweensAlpha[i].tweenFactor > lLeastFactorAnimation)
                {
                    lLeastFactorAnimation = lTweensAlpha[i].tweenFactor;
                    lIndexToReset = i;
                }
            }
            // Give up
            if (lIndexToReset == -1)
            {
                return;
            }
            lChosenIndex = lIndexToReset;
        }
        // Now, Sprites array contains possible elements, and references array
        // contains sprites that will be used to see where sprite should go
        // and how big it should be (leveraging anchors to guarantee
        // resolution-independent actions)
        if (aIncresingStat)
        {
            // Sprite
            switch (aStat)
            {
                case NGameConstants.EStat.Smarts:
                    lSprites[lChosenIndex].sprite2D = SpriteStatFeedback_Good_Smarts;
                    break;
                case NGameConstants.EStat.Boldness:
                    lSprites[lChosenIndex].sprite2D = SpriteStatFeedback_Good_Boldness;
                    break;
                case NGameConstants.EStat.Creativity:
                    lSprites[lChosenIndex].sprite2D = SpriteStatFeedback_Good_Creativity;
                    break;
                case NGameConstants.EStat.Charm:
                    lSprites[lChosenIndex].sprite2D = SpriteStatFeedback_Good_Charm;
                    break;
                case NGameConstants.EStat.Fun:
                    lSprites[lChosenIndex].sprite2D = SpriteStatFeedback_Good_Fun;
                    break;
                case NGameConstants.EStat.Money:
                    lSprites[lChosenIndex].sprite2D = SpriteStatFeedback_Good_Money;
                    break;
                default:
                    break;
            }
        }
        else // decreasingStat
        {
            switch (aStat)
            {
                case NGameConstants.EStat.Smarts:
                    lSprites[lChosenIndex].sprite2D = SpriteStatFeedback_Bad_Smarts;
                    break;
                case NGameConstants.EStat.Boldness:
                    lSprites[lChosenIndex].sprite2D = SpriteStatFeedback_Bad_Boldness;
                    break;
                case NGameConstants.EStat.Creativity:
                    lSprites[lChosenIndex].sprite2D = SpriteStatFeedback_Bad_Creativity;
                    break;
                case NGameConstants.EStat.Charm:
                    lSprites[lChosenIndex].sprite2D = SpriteStatFeedback_Bad_Charm;
                    break;
                case NGameConstants.EStat.Fun:
                    lSprites[lChosenIndex].sprite2D = SpriteStatFeedback_Bad_Fun;
                    break;
                case NGameConstants.EStat.Money:
                    lSprites[lChosenIndex].sprite2D = SpriteStatFeedback_Bad_Money;
                    break;
                default:
                    break;
            }
        }
        // Copying the reference's size and world position makes the effect match that stat display
        // whatever the screen resolution.
        lSprites[lChosenIndex].width = StatFeedbackReferences[aStatFxReferenceIndex].width;
        lSprites[lChosenIndex].height = StatFeedbackReferences[aStatFxReferenceIndex].height;
        lSprites[lChosenIndex].transform.position = StatFeedbackReferences[aStatFxReferenceIndex].transform.position;
        // Get the GO active on the hierarchy
        lSprites[lChosenIndex].gameObject.SetActive(false);
        lSprites[lChosenIndex].gameObject.SetActive(true);
        // Scale the Animation to desired size
        lTweensScale[lChosenIndex].ResetAndPlayForward();
        // Animate it
        lTweensAlpha[lChosenIndex].ResetAndPlayForward();
        for (int i = 0; i < lTweensPos[lChosenIndex].Length; i++)
        {
            // Every position tween starts from the reference's local position.
            lTweensPos[lChosenIndex][i].from = StatFeedbackReferences[aStatFxReferenceIndex].transform.localPosition;
            // If passing movement variation params in parameters
            if (aVariationX != 0f || aVariationY != 0f)
            {
                // Variations are fractions of reference 0's width. For a GoUp or Throw element,
                // which has one position tween, 0.3 with a width of 100 shifts the target by 30
                // units.
                float lLocalWidth = StatFeedbackReferences[0].width;
                aVariationX = aVariationX * lLocalWidth;
                aVariationY = aVariationY * lLocalWidth;
            }
            switch (aStatFxType)
            {
                // GoUp keeps the reference's x plus variation and rises to the Up anchor's height
                // plus variation.
                case EStatFxType.GoUp:
                    lTweensPos[lChosenIndex][i].to = new Vector3(StatFeedbackReferences[aStatFxReferenceIndex].transform.localPosition.x + aVariationX,
                        StatFeedbackReferenceUp.transform.localPosition.y + aVariationY,
                        0);
                    break;
                case EStatFxType.Vibrate:
                    // If vibration FX, destination position should be the same as original, unless it's an effect involving time scale
                    if (lTweensPos[lChosenIndex][i].ignoreTimeScale)
                    {
                        // Tweens that ignore time scale end 0.15 units to the right of the
                        // reference, giving a small sideways shake.
                        lTweensPos[lChosenIndex][i].to = StatFeedbackReferences[aStatFxReferenceIndex].transform.localPosition + (Vector3.right * 0.15f);
                    }
                    else
                    {
                        lTweensPos[lChosenIndex][i].to = new Vector3(StatFeedbackReferences[aStatFxReferenceIndex].transform.localPosition.x + aVariationX,
                            StatFeedbackReferenceDown.transform.localPosition.y + aVariationY,
                            0);
                    }
                    break;
                case EStatFxType.Throw:
                    // Throw falls to the Down anchor's height, offset by the variations.
                    lTweensPos[lChosenIndex][i].to = new Vector3(StatFeedbackReferences[aStatFxReferenceIndex].transform.localPosition.x + aVariationX,
                        StatFeedbackReferenceDown.transform.localPosition.y + aVariationY,
                        0);
                    break;
                default:
                    break;
            }
            lTweensPos[lChosenIndex][i].ResetAndPlayForward();
        }
        // Throw elements must carry a TweenRotation, which is fetched here and not cached in
        // Start.
        if (aStatFxType == EStatFxType.Throw)
        {
            // For throws we gotta rotate randomly
            lSprites[lChosenIndex].GetComponent<TweenRotation>().ResetAndPlayForward();
        }
    }
    /// <summary>
    /// Always reuses element 0 of the GoUp pool without looking for a free element, and keeps that
    /// element's existing position tween targets.
    /// </summary>
    public void ActivateLoveFeedbackFx()
    {
        StatFeedbackSprites_GoUp[0].sprite2D = SpriteFeedback_Heart;
        // Make a Stat width half to set this one's width
        StatFeedbackSprites_GoUp[0].width = (int)(StatFeedbackReferences[0].width * 0.5f);
        // Both sides come from half of reference 0's width, giving a square, e.g. a width of 120
        // gives 60 by 60.
        StatFeedbackSprites_GoUp[0].height = (int)(StatFeedbackReferences[0].width * 0.5f);
        StatFeedbackSprites_GoUp[0].transform.position = StatFeedbackReferences[0].transform.position;
        // Get the GO active on the hierarchy
        StatFeedbackSprites_GoUp[0].gameObject.SetActive(false);
        StatFeedbackSprites_GoUp[0].gameObject.SetActive(true);
        // Scale the Animation to desired size
        StatFeedbackTweensScale_GoUp[0].ResetAndPlayForward();
        // Animate it
        StatFeedbackTweensAlpha_GoUp[0].ResetAndPlayForward();
        StatFeedbackTweensPos_GoUp[0][0].ResetAndPlayForward();
    }
    /// <summary>
    /// New Custom Fx
    /// </summary>
    public void CustomStatFeedbackFx_Throws(NGameConstants.EStat aStat,  int aStatFxReferenceIndex)
    {
        // Needs this component's GameObject to be active, since Unity only runs coroutines on
        // active objects.
        StartCoroutine(CoFxThrows(aStat, aStatFxReferenceIndex));
    }
    IEnumerator CoFxThrows(NGameConstants.EStat aStat, int aStatFxReferenceIndex)
    {
        // Fifteen falling effects, each offset by up to 0.4 reference widths on both axes, with a
        // wait of 0.075 to 0.15 seconds after each, so about 1.1 to 2.25 seconds in all.
        for (int i = 0; i < 15; i++)
        {
            ActivateStatFeedbackFx(aStat,
                EStatFxType.Throw, 
                aIncresingStat: false,
                aStatFxReferenceIndex: aStatFxReferenceIndex, 
                aVariationX: Random.Range(-0.4f, 0.4f), 
                aVariationY: Random.Range(-0.4f, 0.4f)); // Make a random variation on stat X and Y axis, Up or down
            yield return new WaitForSeconds(Random.Range(0.075f, 0.15f));
        }
    }
    public void CustomStatFeedbackFx_VibrateSequence(int aStatFxReferenceIndex)
    {
        StartCoroutine(CoFxVibrateSequence(aStatFxReferenceIndex));
    }
    /// <summary>
    /// Shakes five stat icons, Smarts through Fun, 0.3 seconds apart on the same reference, so the
    /// last starts 1.2 seconds after the first.
    /// </summary>
    IEnumerator CoFxVibrateSequence(int aStatFxReferenceIndex)
    {
        ActivateStatFeedbackFx(NGameConstants.EStat.Smarts, 
            EStatFxType.Vibrate,
            aIncresingStat: false, 
            aStatFxReferenceIndex: aStatFxReferenceIndex); 
        yield return new WaitForSeconds(0.3f);
        ActivateStatFeedbackFx(NGameConstants.EStat.Boldness, 
            EStatFxType.Vibrate,
            aIncresingStat: false, 
            aStatFxReferenceIndex: aStatFxReferenceIndex);
        yield return new WaitForSeconds(0.3f);
        ActivateStatFeedbackFx(NGameConstants.EStat.Creativity, 
            EStatFxType.Vibrate,
            aIncresingStat: false, 
            aStatFxReferenceIndex: aStatFxReferenceIndex);
        yield return new WaitForSeconds(0.3f);
        ActivateStatFeedbackFx(NGameConstants.EStat.Charm,
            EStatFxType.Vibrate,
            aIncresingStat: false,
            aStatFxReferenceIndex: aStatFxReferenceIndex);
        yield return new WaitForSeconds(0.3f);
        ActivateStatFeedbackFx(NGameConstants.EStat.Fun,
            EStatFxType.Vibrate,
            aIncresingStat: false,
            aStatFxReferenceIndex: aStatFxReferenceIndex);
    }
    public void CustomStatFeedbackFx_Ups(NGameConstants.EStat aStat, int aStatFxReferenceIndex)
    {
        StartCoroutine(CoFxUps(aStat, aStatFxReferenceIndex));
    }
    IEnumerator CoFxUps(NGameConstants.EStat aStat, int aStatFxReferenceIndex)
    {
        // Eight rising effects, each offset by up to 0.3 widths sideways and 0.5 widths above the
        // Up height, with a 0.1 to 0.2 second wait after each.
        for (int i = 0; i < 8; i++)
        {
            ActivateStatFeedbackFx(aStat,
                EStatFxType.GoUp, 
                aIncresingStat: true,
                aStatFxReferenceIndex: aStatFxReferenceIndex, 
                aVariationX: Random.Range(-0.3f, 0.3f), 
                aVariationY: 0.5f); // Make a random variation on stat X and Y axis, Up or down
            yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
        }
    }
    /// <summary>
    /// Deactivates every pooled element of all three kinds, which also marks them free for the next
    /// effect.
    /// </summary>
    public void DisableAllStatFx()
    {
        for (int i = 0; i < StatFeedbackSprites_GoUp.Length; i++)
        {
            StatFeedbackSprites_GoUp[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < StatFeedbackSprites_Vibrate.Length; i++)
        {
            StatFeedbackSprites_Vibrate[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < StatFeedbackSprites_Throw.Length; i++)
        {
            StatFeedbackSprites_Throw[i].gameObject.SetActive(false);
        }
    }
    #endregion STAT_ANIMATION

    #region UTILITY_CO
    /// <summary>
    /// Blanks the label for half a second and then types the line, with mWaitingDelay covering the
    /// pause.
    /// </summary>
    IEnumerator CoTypewriteTextDelayed(string aDialogueLine)
    {        
        mWaitingDelay = true;
        // Pause typewriter so the text does not pop up
        ItemInfoDescriptionLabel.text = string.Empty;
        // Resets the typewriter without playing, so nothing shows during the wait.
        mShopTextTypewriter.ResetToBeginning();
        // Small wait
        yield return new WaitForSeconds(0.5f);
        ItemInfoDescriptionLabel.text = aDialogueLine;
        // Play
        mShopTextTypewriter.ResetToBeginningAndPlay();
        mWaitingDelay = false;
    }
    #endregion UTILITY_CO

    #region TYPEWRITER
    /// <summary>
    /// Check if Shopkeeper dialogue is finished
    /// </summary>
    /// <returns></returns>
    public bool IsShopTextFinished()
    {
        // Passes through the typewriter's own finished state.
        return mShopTextTypewriter.IsTextFinished();
    }
    /// <summary>
    /// Force fast forwarding the Shopkeeper dialogue
    /// </summary>
    public void FinishShopText()
    {
        // During the delayed-text pause the line has not yet been assigned, so a skip request is
        // ignored.
        if (mWaitingDelay)
        {
            return;
        }
        mShopTextTypewriter.Finish();
    }
    #endregion TYPEWRITER

    #region MOD
    /// <summary>
    /// Instantiate a new itemArray containing mod-declared
    /// items along with the default ones
    /// </summary>
    public void UseModItems()
    {
        // Online games always use the base catalogue, so the index space equals Items.
        if (GeneralManager.Instance.IsInOnlineMode)
        {
            mUseModItems = false;
            ItemsToUseRuntime = Items;
            return;
        }
        // Do it only if a mod exists
        if (ModEventManager.Instance == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR, ModEventManager not present!", true);
            mUseModItems = false;
            ItemsToUseRuntime = Items;
            return;
        }
        else if (ModShopManager.Instance.ModItems.Length <= 0)
        {
            mUseModItems = false;
            ItemsToUseRuntime = Items;
            return;
        }
        else
        {
            // Base items keep their positions and mod items follow, so any index below
            // Items.Length means the same item in both arrays.
            mUseModItems = true;
            ItemsToUseRuntime = new CItemSprites[Items.Length + ModShopManager.Instance.ModItems.Length];
            // Declare a second item array with both default and mod items
            for (int i = 0; i < Items.Length; i++)
            {
                ItemsToUseRuntime[i] = Items[i];
            }
            for (int i = 0; i < ModShopManager.Instance.ModItems.Length; i++)
            {
                ItemsToUseRuntime[Items.Length + i] = ModShopManager.Instance.ModItems[i];
            }
        }
    }
    public bool IsUsingModItems()
    {
        return mUseModItems;
    }
    /// <summary>
    /// With mods on, any name not in Items, compared case-insensitively, counts as a mod item; with
    /// mods off, it is always false.
    /// </summary>
    public bool IsModItem(string aItem)
    {
        if (mUseModItems)
        {
            for (int i = 0; i < Items.Length; i++)
            {
                if (aItem.ToUpper() == Items[i].itemName.ToUpper())
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }
    void OnDestroy()
    {
        // Clears the singleton so nothing reaches this component after it is destroyed.
        Instance = null;
    }
    #endregion
}
