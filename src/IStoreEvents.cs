/*
 * Connects Soomla store events to the game's ads, currency display, offers and popups. Start
 * subscribes the handlers and initializes the store if needed, and OnDestroy unsubscribes them.
 * When the store is ready, it sets up ads, the currency display, a starter character, offers and
 * push notifications. Ad-removal purchases, balance changes, cancellations, errors and restore
 * results either update services or show a one-button popup. Restore handlers are attached
 * separately through InitializeRestoreTransactionEvents.
 */
using UnityEngine;
using Soomla.Store;

public class IStoreEvents : MonoBehaviour
{
	/// <summary>
	/// Static, so it is shared by every instance, and the restore handlers are attached at most
	/// once even if this component is created again.
	/// </summary>
	private static bool isRestoreTransactionInitialized = false;

	private void Start()
	{
		// Handlers are attached before Initialize so the initialized event is not missed. OnDestroy
		// detaches them.
		StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
		StoreEvents.OnItemPurchaseStarted += OnItemPurchaseStarted;
		StoreEvents.OnItemPurchased += OnItemPurchased;
		StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
		StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
		StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;

		// Skips Initialize when the store is already initialized, so a second instance does not
		// initialize it again.
		if (!SoomlaStore.Initialized)
		{
			SoomlaStore.Initialize(new IStoreCredits());
		}
	}

	private void OnDestroy()
	{
		StoreEvents.OnSoomlaStoreInitialized -= OnSoomlaStoreInitialized;
		StoreEvents.OnItemPurchaseStarted -= OnItemPurchaseStarted;
		StoreEvents.OnItemPurchased -= OnItemPurchased;
		StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
		StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
		StoreEvents.OnUnexpectedStoreError -= OnUnexpectedStoreError;
	}

	public void InitializeRestoreTransactionEvents()
	{
		if (!isRestoreTransactionInitialized)
		{
			isRestoreTransactionInitialized = true;
			StoreEvents.OnRestoreTransactionsStarted += OnRestoreTransactionsStarted;
			StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
		}
	}

	void OnSoomlaStoreInitialized()
	{
		AdService.Instance.Init();
		AdService.CheckToRemoveAd();
		UIPurchase.UpdateCurrencyInfo();

		// Gives the starter character for free if it is not yet owned, before the next step
		// applies the last saved character.
		if (!IStore.IsPurchased(IStoreIDS.CHARACTER_1))
		{
			IStore.Give(IStoreIDS.CHARACTER_1, 1);
		}

		PurchaseManager.Instance.SetLastSavedCharacterToGamePlay();
		IncentiveService.Instance.CheckOffer();
		PushNotification.Init();
	}

	void OnItemPurchaseStarted(PurchasableVirtualItem pv)
	{
	}

	void OnItemPurchased(PurchasableVirtualItem pv, string payload)
	{

		// Only the ad-removal item is handled here; other purchases get no reaction from this
		// handler.
		if (pv.ID == IStoreIDS.REMOVE_AD)
		{
			AdService.CheckToRemoveAd();
			AnalyticsService.Report("ad_remove_purchased");
			PopUp.Instance.Open(string.Empty, "SUCCESSFULLY PURCHASED!!", string.Empty, "OK", false,
				(isSubmitClicked) =>
				{

				}, (isCancelClicked) =>
				{

				});
		}
	}

	void OnCurrencyBalanceChanged(VirtualCurrency vc, int balance, int amountAdded)
	{
		UIPurchase.UpdateCurrencyInfo();
		IncentiveService.Instance.CheckOffer();
	}

	void OnRestoreTransactionsStarted()
	{
	}

	void OnMarketPurchaseCancelled(PurchasableVirtualItem pv)
	{
		// Both popup callbacks are empty, so the OK button only closes the message.
		PopUp.Instance.Open(string.Empty, "THERE WAS A PROBLEM DURING PURCHASE!", string.Empty, "OK", false,
				(isSubmitClicked) =>
				{

				}, (isCancelClicked) =>
				{

				});
	}

	void OnRestoreTransactionsFinished(bool success)
	{
		if (success)
		{
			PopUp.Instance.Open(string.Empty, "SUCCESSFULLY RESTORED!!", string.Empty, "OK", false,
				(isSubmitClicked) =>
				{

				}, (isCancelClicked) =>
				{

				});
		}
		else
		{
			PopUp.Instance.Open(string.Empty, "THERE WAS A PROBLEM DURING RESTORE!", string.Empty, "OK", false,
				(isSubmitClicked) =>
				{

				}, (isCancelClicked) =>
				{

				});
		}
	}

	/// <summary>
	/// The error code is not shown; the player sees the same message as for a cancelled purchase.
	/// </summary>
	void OnUnexpectedStoreError(int error)
	{
		PopUp.Instance.Open(string.Empty, "THERE WAS A PROBLEM DURING PURCHASE!", string.Empty, "OK", false,
				(isSubmitClicked) =>
				{

				}, (isCancelClicked) =>
				{

				});
	}
}
