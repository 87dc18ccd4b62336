using System.Collections.Generic;
using System.Linq;
using NGameConstants;
using UnityEngine;
using Xunit;

// A13: the shop: items offered this turn, buying one.
public class ShopTests
{
	ShopManager	mShop;
	GameManager	mGame;

	static TextLangDictionary Text(string aText)
	{
		TextLangDictionary tText = new TextLangDictionary();
		tText.Add(ELanguage.English, aText);
		return tText;
	}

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
		tHolder.SetActive(false);
		GeneralManager.Instance		= tHolder.AddComponent<GeneralManager>();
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
		foreach (EStat tStat in System.Enum.GetValues(typeof(EStat)))
		{
			tStats[tStat] = 10;
		}
		TestSupport.Set(StatsManager.Instance, "mStatsDictionary_Blue", tStats);
		TestSupport.Link(StatsManager.Instance, "Stat_Money_Blue", "StatsPanel_Blue_GO");

		GameObject tShopGo = new GameObject("Shop");
		tShopGo.SetActive(false);
		mShop = tShopGo.AddComponent<ShopManager>();
		TestSupport.Link(mShop, "ItemInfoNameLabel", "ItemInfoDescriptionLabel", "LargeItemSprite", "ItemPriceSprite", "ItemPriceLabel",
			"ShopkeeperUiSprite", "StatFeedbackFxParent_GoUp", "StatFeedbackFxParent_Vibrate", "StatFeedbackFxParent_Throw");
		mShop.ItemInfoDescriptionLabel.gameObject.AddComponent<TypewriterEffect>();
		mShop.ItemsUiSprites		= Enumerable.Range(0, 20).Select(i => new GameObject("Item" + i).AddComponent<UI2DSprite>()).ToArray();
		mShop.ItemsButtons			= mShop.ItemsUiSprites.Select(s => s.gameObject.AddComponent<UIButton>()).ToArray();
		mShop.SoldOutSprites		= mShop.ItemsUiSprites.Select(s => new GameObject("SoldOut").AddComponent<UI2DSprite>()).ToArray();
		mShop.ShopkeeperMoodSprites	= new Sprite[0];
		mShop.Byes					= new[] { Text("Bye.") };
		mShop.Items					= aItems;
		tShopGo.SetActive(true);
		EngineLoop.RunFrame();
	}

	GameObject SlotOf(string aName)
	{
		return mShop.ItemsUiSprites.First(s => s.sprite2D != null && s.sprite2D.name == aName).gameObject;
	}

	[Fact]
	public void BuyingAnOfferedItemGivesItToThePlayerForItsPrice()
	{
		Prepare(Item("rose", 4), Item("crown", 50));

		mShop.ChooseItemsAvailable();
		GameObject tRose = SlotOf("rose");
		Assert.True(mShop.SoldOutSprites[int.Parse(SlotOf("crown").name.Substring(4))].enabled);
		Assert.False(mShop.SoldOutSprites[int.Parse(tRose.name.Substring(4))].enabled);
		mShop.SetSelectedItem(tRose);
		Assert.Equal("$4", mShop.ItemPriceLabel.text);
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
		Prepare(new[] { "locked", "map", "slave", "prmanager" }.Concat(Enumerable.Range(0, 21).Select(i => "gift" + i)).Select(n => Item(n, 1)).ToArray());

		string[] tOffered = mShop.CalculateItemsAvailable(new List<string> { "locked" }).Select(i => mShop.Items[i].itemName).ToArray();

		Assert.Equal(20, tOffered.Distinct().Count());
		Assert.All(tOffered, n => Assert.StartsWith("gift", n));
	}
}
