// Stand-in for the ad network's SDK: an ad service is not rebuilt. It shows no ad, and no rewarded video is ready
// unless a test's own call makes one ready.
using System;

public static class AdNetwork
{
	static bool videoReady;

	public static void Initialize()
	{
		Console.WriteLine("ads: started");
	}

	public static bool IsRewardedVideoReady() => videoReady;

	public static void MakeVideoReadyForTest(bool ready) { videoReady = ready; }
}
