using Soomla.Store;

/// <summary>
/// The game's calls to the store, over Soomla's inventory.
/// </summary>
public class IStore
{
	public static bool IsPurchased(string id)
	{
		return GetBalance(id) > 0;
	}

	public static void Give(string id, int amount)
	{
		StoreInventory.GiveItem(id, amount);
	}

	public static int GetBalance(string id)
	{
		return StoreInventory.GetItemBalance(id);
	}

	public static void Buy(string id)
	{
		StoreInventory.BuyItem(id);
	}

	public static void Restore()
	{
		SoomlaStore.RestoreTransactions();
	}
}
