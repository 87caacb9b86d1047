/*
 * Checks the store flows: the start-up grant and equipped character, remove-ad purchases that
 * fail, succeed or hit a store error, restores, the shop scroll snap, and buying or equipping
 * characters with coins. Billing test hooks choose each outcome, and each popUp sound line in
 * printed stands for one shown dialog.
 */
using Soomla.Store;
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
	[Fact]
	public void StartUpGivesChar1PutsTheLastCharacterOnTheBallAndStartsTheServices()
	{
		// The saved name goes on the ball at start even though char3 is still locked in the shop
		// below.
		PlayerPrefs.SetString("last_player_saved_", "char3");
		Start();
		Assert.True(IStore.IsPurchased("char1"));
		Assert.Equal("char3", Ball);
		Assert.Equal("0", ScoreManager.Instance.UIGamePlayRuby.text);
		Assert.Contains("ads: started", printed.ToString());
		Assert.Contains("push: started for app YOUR_ONESIGNAL_APP_ID", printed.ToString());
	}

	[Fact]
	public void RemoveAdIsUnpaidOnTheMarket()
	{
		Start();
		// Without AnswerPaidForTest the purchase comes back unpaid, and only the error dialog
		// appears.
		PurchaseManager.Instance.RemoveAd();
		Run();
		Assert.Equal("THERE WAS A PROBLEM DURING PURCHASE!", Dialog);
		Assert.False(IStore.IsPurchased(IStoreIDS.REMOVE_AD));
		Assert.False(AdService.isAdRemoved);
	}

	[Fact]
	public void RemoveAdPaidTurnsAdsOffAndAStoreErrorShowsTheProblem()
	{
		Start();
		Billing.AnswerPaidForTest();
		PurchaseManager.Instance.RemoveAd();
		Run();
		Assert.True(AdService.isAdRemoved);
		Assert.Contains("analytics: ad_remove_purchased", printed.ToString());
		Assert.Equal("SUCCESSFULLY PURCHASED!!", Dialog);
		PopUp.Instance.Submit();
		Run();
		Billing.RaiseStoreErrorForTest(1);
		Run();
		Assert.Equal("THERE WAS A PROBLEM DURING PURCHASE!", Dialog);

		// The scene reloaded: the old store events go with their object, and the new one handles each event once.
		Object.Destroy(Find("IStoreEvents"));
		new GameObject("IStoreEvents").AddComponent<IStoreEvents>();
		Run();
		Billing.RaiseStoreErrorForTest(1);
		// Three sounds: the success dialog, the first error, and one from the new events object,
		// so the destroyed handler no longer answers; the sound prints without running frames.
		Assert.Equal(3, Count("sound: popUp"));
	}

	[Fact]
	public void RestoreShowsOneDialogEachTime()
	{
		Start();
		PurchaseManager.Instance.RestorePurchase();
		Run();
		Assert.Equal("SUCCESSFULLY RESTORED!!", Dialog);
		PopUp.Instance.Submit();
		Run();
		PurchaseManager.Instance.RestorePurchase();
		Run();
		// Each restore shows its own dialog, so two restores give two sounds.
		Assert.Equal(2, Count("sound: popUp"));
	}

	[Fact]
	public void FailedRestoreShowsTheProblem()
	{
		Start();
		Billing.FailRestoreForTest();
		PurchaseManager.Instance.RestorePurchase();
		Run();
		Assert.Equal("THERE WAS A PROBLEM DURING RESTORE!", Dialog);
	}

	[Fact]
	public void ShopCentresTheLastCharacterSpinsItAndEquipsOwnedOnesOnly()
	{
		PlayerPrefs.SetString("last_player_saved_", "char3");
		Start();
		PurchaseManager.Instance.ViewItems(Find("Shop").GetComponent<Canvas>());
		Run();
		ScrollRectSnap snap = Find("ScrollRectSnap").GetComponent<ScrollRectSnap>();
		ItemInfo char1 = Find("char1").GetComponent<ItemInfo>(), char2 = Find("char2").GetComponent<ItemInfo>(), char3 = Find("char3").GetComponent<ItemInfo>();
		Assert.Equal(22, snap.items.Length);
		Assert.Equal(PurchaseManager.Instance.unlockedColor, char1.material.color);
		Assert.False(char1.locker.activeSelf);
		Assert.Equal(PurchaseManager.Instance.lockedColor, char3.material.color);
		Assert.True(char3.locker.activeSelf);
		// The saved char3 is centred at scale 1.5 and its mesh is turned away from identity.
		Assert.Same(char3.gameObject, snap.selectedItem);
		Assert.Equal(1.5f, char3.transform.localScale.x, 3);
		Assert.NotEqual(Quaternion.identity, char3.itemMeshObject.transform.localRotation);

		// Dragging by 100 moves the selection one item to char2, plays one change sound, and
		// returns char3 to scale 1 and no rotation.
		snap.Drag(100);
		Run();
		Assert.Same(char2.gameObject, snap.selectedItem);
		Assert.Equal(1, Count("sound: changeItem"));
		Assert.Equal(1f, char3.transform.localScale.x, 3);
		Assert.Equal(1f, char3.itemMeshObject.transform.localRotation.w, 3);
		// char2 is locked, so the ball keeps char3; the next drag reaches the owned char1, which
		// is equipped and saved.
		Assert.Equal("char3", Ball);

		snap.Drag(100);
		Run();
		Assert.Equal("char1", Ball);
		Assert.Equal("char1", PlayerPrefs.GetString("last_player_saved_"));
	}

	[Fact]
	public void BuyingACharacterTakes100CoinsUnlocksAndEquipsIt()
	{
		Start();
		IStore.Give(IStoreIDS.VIRTUAL_CURRENCY, 100);
		// Selecting a locked item with 100 coins buys it for the full 100, unlocks it, and equips
		// it.
		Find("char5").GetComponent<ItemInfo>().Select();
		Run();
		Assert.True(IStore.IsPurchased("char5"));
		Assert.Equal(0, Coins);
		Assert.Contains("sound: unlock", printed.ToString());
		Assert.Equal("char5", Ball);
		Assert.Equal("char5", PlayerPrefs.GetString("last_player_saved_"));
		Assert.Equal(PurchaseManager.Instance.unlockedColor, Find("char5").GetComponent<ItemInfo>().material.color);
	}

	[Fact]
	public void SelectingWithout100CoinsOpensTheCoinBoxAndAnOwnedOneIsEquipped()
	{
		Start();
		IStore.Give(IStoreIDS.VIRTUAL_CURRENCY, 99);
		Find("char5").GetComponent<ItemInfo>().Select();
		Run();
		Assert.False(IStore.IsPurchased("char5"));
		Assert.Equal(99, Coins);
		// One coin short, the item stays locked, the balance is unchanged, and the coin box opens
		// instead.
		Assert.True(IncentivePopUp.Instance.coinPopUpBox.activeInHierarchy);
		Assert.Equal("char1", Ball);

		IStore.Give("char6", 1);
		// An owned item is equipped and saved at once, with no frames run.
		Find("char6").GetComponent<ItemInfo>().Select();
		Assert.Equal("char6", Ball);
		Assert.Equal("char6", PlayerPrefs.GetString("last_player_saved_"));
	}
}
