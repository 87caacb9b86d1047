public class UIPurchase
{
	public static void UpdateCurrencyInfo()
	{
		ScoreManager.Instance.UIGamePlayRuby.text = IStore.GetBalance(IStoreIDS.VIRTUAL_CURRENCY).ToString();
	}

	/// <summary>
	/// Opens the coin dialog when a character costs more coins than the player has.
	/// </summary>
	public static void NotEnoughVC()
	{
		IncentivePopUp.Instance.OpenCoinPopUp();
	}
}
