// Stand-in for the Soomla Store SDK (Soomla.Store). The virtual economy is done for real, its balances kept in
// PlayerPrefs; billing on the market is a stand-in that answers unpaid, and only a test's own call changes that.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		VirtualCurrency[] GetCurrencies();
		PurchasableVirtualItem[] GetGoods();
	}

	public class VirtualCurrency
	{
		public string ID;
		public VirtualCurrency(string itemId) { ID = itemId; }
	}

	public class PurchaseType
	{
	}

	public class PurchaseWithVirtualItem : PurchaseType
	{
		public string TargetItemId;
		public int Amount;
		public PurchaseWithVirtualItem(string targetItemId, int amount) { TargetItemId = targetItemId; Amount = amount; }
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public string ProductId;
		public double Price;
		public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }
	}

	public class PurchasableVirtualItem
	{
		public string ID;
		public PurchaseType PurchaseType;
	}

	/// <summary>
	/// A good owned once and for good: its balance is 0 or 1.
	/// </summary>
	public class LifetimeVG : PurchasableVirtualItem
	{
		public LifetimeVG(string itemId, PurchaseType purchaseType) { ID = itemId; PurchaseType = purchaseType; }
	}

	public static class StoreEvents
	{
		public static Action OnSoomlaStoreInitialized, OnRestoreTransactionsStarted;
		public static Action<PurchasableVirtualItem> OnItemPurchaseStarted, OnMarketPurchaseCancelled;
		public static Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		public static Action<bool> OnRestoreTransactionsFinished;
		public static Action<int> OnUnexpectedStoreError;
	}

	public static class SoomlaStore
	{
		public static bool Initialized;
		internal static Dictionary<string, object> items = new Dictionary<string, object>();

		public static void Initialize(IStoreAssets storeAssets)
		{
			foreach (VirtualCurrency currency in storeAssets.GetCurrencies())
			{
				items[currency.ID] = currency;
			}
			foreach (PurchasableVirtualItem good in storeAssets.GetGoods())
			{
				items[good.ID] = good;
			}
			Initialized = true;
			StoreEvents.OnSoomlaStoreInitialized?.Invoke();
		}

		/// <summary>
		/// Gives back the market goods that billing recorded as paid.
		/// </summary>
		public static void RestoreTransactions()
		{
			StoreEvents.OnRestoreTransactionsStarted?.Invoke();
			if (!Billing.restoreFails)
			{
				Billing.paidItems.Where(id => StoreInventory.GetItemBalance(id) == 0).ToList().ForEach(id => StoreInventory.GiveItem(id, 1));
			}
			StoreEvents.OnRestoreTransactionsFinished?.Invoke(!Billing.restoreFails);
		}

		/// <summary>
		/// A fresh start for tests: no items, no handlers, billing back to unpaid.
		/// </summary>
		public static void ResetForTest()
		{
			Initialized = false;
			items.Clear();
			typeof(StoreEvents).GetFields().ToList().ForEach(f => f.SetValue(null, null));
			Billing.answersPaid = Billing.restoreFails = false;
			Billing.paidItems.Clear();
		}
	}

	public static class StoreInventory
	{
		const string BALANCE = "soomla_balance_";

		public static int GetItemBalance(string itemId) => PlayerPrefs.GetInt(BALANCE + itemId);

		public static void GiveItem(string itemId, int amount)
		{
			object item = SoomlaStore.items[itemId];
			int balance = item is LifetimeVG ? 1 : GetItemBalance(itemId) + amount;
			PlayerPrefs.SetInt(BALANCE + itemId, balance);
			if (item is VirtualCurrency currency)
			{
				StoreEvents.OnCurrencyBalanceChanged?.Invoke(currency, balance, amount);
			}
		}

		/// <summary>
		/// A good priced in virtual currency is paid here, and refused when the balance is short; one sold on the
		/// market goes to billing.
		/// </summary>
		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = (PurchasableVirtualItem)SoomlaStore.items[itemId];
			StoreEvents.OnItemPurchaseStarted?.Invoke(item);
			if (item.PurchaseType is PurchaseWithVirtualItem price)
			{
				if (GetItemBalance(price.TargetItemId) < price.Amount)
				{
					Debug.Log("store: not enough " + price.TargetItemId + " to buy " + itemId);
					return;
				}
				GiveItem(price.TargetItemId, -price.Amount);
				GiveItem(itemId, 1);
				StoreEvents.OnItemPurchased?.Invoke(item, string.Empty);
			}
			else
			{
				Billing.Purchase(item);
			}
		}
	}

	/// <summary>
	/// Billing on the market, a stand-in: it answers unpaid. Only a test's own call makes it answer paid, makes a
	/// restore fail or raises a store error.
	/// </summary>
	public static class Billing
	{
		internal static bool answersPaid, restoreFails;
		internal static List<string> paidItems = new List<string>();

		internal static void Purchase(PurchasableVirtualItem item)
		{
			if (!answersPaid)
			{
				StoreEvents.OnMarketPurchaseCancelled?.Invoke(item);
				return;
			}
			paidItems.Add(item.ID);
			StoreInventory.GiveItem(item.ID, 1);
			StoreEvents.OnItemPurchased?.Invoke(item, string.Empty);
		}

		public static void AnswerPaidForTest() { answersPaid = true; }
		public static void FailRestoreForTest() { restoreFails = true; }
		public static void RaiseStoreErrorForTest(int code) { StoreEvents.OnUnexpectedStoreError?.Invoke(code); }
	}
}
