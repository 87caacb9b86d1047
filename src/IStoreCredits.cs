/*
 * Describes the store's catalogue as one virtual currency and 23 goods. Each of the 22 character
 * IDs is a lifetime good costing 100 of that currency. Remove-ad is a lifetime good priced 0.99 on
 * the market.
 */
using Soomla.Store;
using System.Collections.Generic;

/// <summary>
/// The store's items: the coin currency, the characters at 100 coins each, and remove-ad sold on the market.
/// </summary>
public class IStoreCredits : IStoreAssets
{
	static readonly string[] characters = {
		IStoreIDS.CHARACTER_1, IStoreIDS.CHARACTER_2, IStoreIDS.CHARACTER_3, IStoreIDS.CHARACTER_4, IStoreIDS.CHARACTER_5,
		IStoreIDS.CHARACTER_6, IStoreIDS.CHARACTER_7, IStoreIDS.CHARACTER_8, IStoreIDS.CHARACTER_9, IStoreIDS.CHARACTER_10,
		IStoreIDS.CHARACTER_11, IStoreIDS.CHARACTER_12, IStoreIDS.CHARACTER_13, IStoreIDS.CHARACTER_14, IStoreIDS.CHARACTER_15,
		IStoreIDS.CHARACTER_16, IStoreIDS.CHARACTER_17, IStoreIDS.CHARACTER_18, IStoreIDS.CHARACTER_19, IStoreIDS.CHARACTER_20,
		IStoreIDS.CHARACTER_21, IStoreIDS.CHARACTER_22
	};

	public VirtualCurrency[] GetCurrencies()
	{
		return new VirtualCurrency[] { new VirtualCurrency(IStoreIDS.VIRTUAL_CURRENCY) };
	}

	public PurchasableVirtualItem[] GetGoods()
	{
		List<PurchasableVirtualItem> goods = new List<PurchasableVirtualItem>();
		foreach (string id in characters)
		{
			// As a LifetimeVG, each character is simply owned or not, which IStore.IsPurchased
			// tests as a balance above 0.
			goods.Add(new LifetimeVG(id, new PurchaseWithVirtualItem(IStoreIDS.VIRTUAL_CURRENCY, 100)));
		}
		// The market product ID is BUILD_ID with REMOVE_AD appended, while the store item itself
		// keeps the bare REMOVE_AD ID.
		goods.Add(new LifetimeVG(IStoreIDS.REMOVE_AD, new PurchaseWithMarket(IStoreIDS.BUILD_ID + IStoreIDS.REMOVE_AD, 0.99)));
		return goods.ToArray();
	}
}
