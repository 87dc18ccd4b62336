/*
 * Tests the shop by calling its methods directly and checking the player's money, items, progress
 * and labels. Prepare puts the managers on an inactive holder, gives Blue a stat table, and then
 * starts a 20-slot shop for one frame, so each test that uses mShop or SlotOf must call it first.
 * The third test builds a full scene through GameLoopTests.Scene instead and makes only the shop
 * by hand.
 */
using System.Collections.Generic;
using System.Linq;
using NGameConstants;
using UnityEngine;
using Xunit;

// A13: the shop: items offered this turn, buying one.
public class ShopTests
{
	/// <summary>
	/// Set by Prepare or by the third test; SlotOf and the asserts read it.
	/// </summary>
	ShopManager	mShop;
	GameManager	mGame;

	/// <summary>
	/// Wraps a string as a dictionary holding English only, the form every shop text takes here.
	/// </summary>
	static TextLangDictionary Text(string aText)
	{
		TextLangDictionary tText = new TextLangDictionary();
		tText.Add(ELanguage.English, aText);
		return tText;
	}

	/// <summary>
	/// The narrative name is the item name in upper case, which is why the first test expects
	/// "ROSE". The sprite comes from Items/&lt;name&gt;, and SlotOf later finds a slot by its shown
	/// sprite's name.
	/// </summary>
	static ShopManager.CItemSprites Item(string aName, int aPrice)
	{
		ShopManager.CItemSprites tItem = new ShopManager.CItemSprites();
		tItem.itemName		= aName;
		tItem.price			= aPrice;
		tItem.smallSprite	= Resources.Load<Sprite>("Items/" + aName);
		tItem.narrativeName	= Text(aName.ToUpper());
		tItem.narrariveDescription	= Text("A " + aName + ".");
		tItem.shopkeeperMood		= "hello";
		return tItem;
	}

	// Blue, with $10, in the school scene's shop; the other managers sit on an inactive holder.
	void Prepare(params ShopManager.CItemSprites[] aItems)
	{
		TestSupport.NewEngine();
		GameObject tHolder = new GameObject("Managers");
		// Components added to an inactive object get no Awake or Start, so each singleton below is
		// assigned by hand.
		tHolder.SetActive(false);
		GeneralManager.Instance		= tHolder.AddComponent<GeneralManager>();
		// An empty list, so no offered item is treated as locked.
		GeneralManager.Instance.LockedItems = new List<string>();
		StatsManager.Instance		= tHolder.AddComponent<StatsManager>();
		mGame = GameManager.Instance	= tHolder.AddComponent<GameManager>();
		EventManager.Instance		= tHolder.AddComponent<EventManager>();
		MapNavigation.Instance		= tHolder.AddComponent<MapNavigation>();
		TestSupport.Link(MapNavigation.Instance, "ShopCashLabel", "ShopItemsContainer", "ShopExitButtonUiSprite", "ShopCashBoxUiSprite", "ShopLargeItem",
			"ShopLargeItemAdjuster", "ShopLargeItemTweenP", "ShopLargeItemTweenH", "ShopLargeItemBuyReference", "ShopLargeItemShopReference");
		MapNavigation.Instance.ShopLargeItemTweenH.gameObject.AddComponent<UI2DSprite>();
		mGame.ActivePlayers = new List<EPlayerColor> { EPlayerColor.Blue };
		TestSupport.Set(mGame, "mPlayersItems", new Dictionary<EPlayerColor, List<string>>());
		Dictionary<EStat, int> tStats = new Dictionary<EStat, int>();
		// Every stat, money included, starts at 10, so Blue has $10; buying the $4 rose leaves the
		// 6 asserted later.
		foreach (EStat tStat in System.Enum.GetValues(typeof(EStat)))
		{
			tStats[tStat] = 10;
		}
		TestSupport.Set(StatsManager.Instance, "mStatsDictionary_Blue", tStats);
		TestSupport.Link(StatsManager.Instance, "Stat_Money_Blue", "StatsPanel_Blue_GO");
		// Built last, because the shop starts during the RunFrame inside Shop and needs the
		// managers above to be in place.
		mShop = Shop(aItems);
	}

	// The scene's shop with its 20 slots, started.
	static ShopManager Shop(ShopManager.CItemSprites[] aItems)
	{
		GameObject tShopGo = new GameObject("Shop");
		// Kept inactive while its fields are linked; SetActive(true) and one frame then start it
		// with everything set.
		tShopGo.SetActive(false);
		ShopManager tShop = tShopGo.AddComponent<ShopManager>();
		TestSupport.Link(tShop, "ItemInfoNameLabel", "ItemInfoDescriptionLabel", "LargeItemSprite", "ItemPriceSprite", "ItemPriceLabel",
			"ShopkeeperUiSprite", "StatFeedbackFxParent_GoUp", "StatFeedbackFxParent_Vibrate", "StatFeedbackFxParent_Throw");
		tShop.ItemInfoDescriptionLabel.gameObject.AddComponent<TypewriterEffect>();
		Transform tRow				= PlayerStage.Child<Transform>("Row", PlayerStage.Child<Transform>("Shelf"));
		// Slots are named Item0 to Item19 under Shelf/Row; the tests take Substring(4) of that
		// name, for example "Item7" gives 7, to index the parallel SoldOutSprites array.
		tShop.ItemsUiSprites		= Enumerable.Range(0, 20).Select(i => PlayerStage.Child<UI2DSprite>("Item" + i, tRow)).ToArray();
		tShop.ItemsButtons			= tShop.ItemsUiSprites.Select(s => s.gameObject.AddComponent<UIButton>()).ToArray();
		tShop.SoldOutSprites		= tShop.ItemsUiSprites.Select(s => new GameObject("SoldOut").AddComponent<UI2DSprite>()).ToArray();
		tShop.ShopkeeperMoodSprites	= new Sprite[0];
		tShop.Byes					= new[] { Text("Bye.") };
		tShop.Items					= aItems;
		tShopGo.SetActive(true);
		EngineLoop.RunFrame();
		return tShop;
	}

	GameObject SlotOf(string aName)
	{
		// First throws if no slot shows a sprite with that name.
		return mShop.ItemsUiSprites.First(s => s.sprite2D != null && s.sprite2D.name == aName).gameObject;
	}

	[Fact]
	public void BuyingAnOfferedItemGivesItToThePlayerForItsPrice()
	{
		// The crown's price of 50 is more than Blue's $10, while the rose's price of 4 is less.
		Prepare(Item("rose", 4), Item("crown", 50));

		mShop.ChooseItemsAvailable();
		GameObject tRose = SlotOf("rose");
		// The crown's sold-out mark is expected on and the rose's off.
		Assert.True(mShop.SoldOutSprites[int.Parse(SlotOf("crown").name.Substring(4))].enabled);
		Assert.False(mShop.SoldOutSprites[int.Parse(tRose.name.Substring(4))].enabled);
		mShop.SetSelectedItem(tRose);
		Assert.Equal("$4", mShop.ItemPriceLabel.text);
		// Selecting shows the price, and confirming buys: 10 − 4 = 6.
		mShop.ConfirmSelectedItem(tRose);

		Assert.Equal(6, StatsManager.Instance.GetStatInt(EPlayerColor.Blue, EStat.Money));
		Assert.True(mGame.DoesPlayerHaveItem(EPlayerColor.Blue, "rose"));
		Assert.Contains("ROSE", GeneralManager.Instance.Progress_ItemsBought_ItemName);
		Assert.EndsWith("ROSE", mShop.ItemInfoNameLabel.text);
	}

	// Locked items, items the expansion leaves out, those only sold inside the present, and past
	// 20 the PR manager first, then the tail of the shuffle.
	[Fact]
	public void OnlyTwentyAllowedItemsAreOffered()
	{
		// 25 items: the four named ones are each excluded, which leaves 21 gifts for 20 slots, so
		// exactly one gift is dropped.
		Prepare(new[] { "locked", "map", "slave", "prmanager" }.Concat(Enumerable.Range(0, 21).Select(i => "gift" + i)).Select(n => Item(n, 1)).ToArray());

		// CalculateItemsAvailable returns indices into Items, which are mapped back to names here.
		string[] tOffered = mShop.CalculateItemsAvailable(new List<string> { "locked" }).Select(i => mShop.Items[i].itemName).ToArray();

		Assert.Equal(20, tOffered.Distinct().Count());
		Assert.All(tOffered, n => Assert.StartsWith("gift", n));
	}

	// Opened from its place on the map, the shop greets the player and shows their cash; one advance
	// shows the shelves.
	[Fact]
	public void TheShopGreetsWithThePlayersCashThenAnAdvanceShowsTheShelves()
	{
		// The full scene supplies the managers and MapNavigation; the shop made after it uses
		// them, with LockedItems reset.
		GameLoopTests.Scene(string.Empty);
		GeneralManager.Instance.LockedItems = new List<string>();
		mShop = Shop(new[] { Item("rose", 4) });
		mShop.Greetings = new[] { Text("Welcome!") };
		MapNavigation tMap = MapNavigation.Instance;

		// The evening's turn begins: Red goes to the shop's place.
		typeof(GameManager).GetProperty("mCurrentTurn", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(GameManager.Instance, 2);
		// The location method's name is built from this turn's shop location and called by
		// reflection.
		TestSupport.Call(tMap, "ConfirmLocation" + GameManager.Instance.GetShopLocationForThisTurn());
		EngineLoop.Run(120);
		Assert.Equal("Welcome!", mShop.ItemInfoDescriptionLabel.text);
		// The cash label comes from the scene's player, not from the $10 Prepare gives.
		Assert.EndsWith("$5[-]", tMap.ShopCashLabel.text);
		Assert.False(tMap.ShopItemsContainer.activeSelf);

		// The input manager is added only after the greeting shows, and Return is held for two
		// frames to advance it.
		new GameObject("Input").AddComponent<InputManager>();
		Input.SetKey(KeyCode.Return, true);
		EngineLoop.Run(2);
		Assert.True(tMap.ShopItemsContainer.activeSelf);
	}
}
