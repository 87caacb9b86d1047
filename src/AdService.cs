/*
 * Keeps the first AdService as Instance. isAdRemoved changes only when CheckToRemoveAd reads the
 * store's remove-ad balance.
 */
using UnityEngine;

public class AdService : MonoBehaviour
{
	public static AdService Instance;

	/// <summary>
	/// Ads are off once remove-ad is owned.
	/// </summary>
	public static bool isAdRemoved;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	public void Init()
	{
		AdNetwork.Initialize();
	}

	public static void CheckToRemoveAd()
	{
		isAdRemoved = IStore.IsPurchased(IStoreIDS.REMOVE_AD);
	}

	public static bool IsVideoAvailable()
	{
		return AdNetwork.IsRewardedVideoReady();
	}
}
