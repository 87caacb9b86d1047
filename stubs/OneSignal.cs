// Stand-in for the OneSignal push SDK: nothing is sent or received; starting it prints the app id.
using System;

public class OneSignal
{
	string appId;

	public static OneSignal StartInit(string appId, Action<string> notificationReceived)
	{
		return new OneSignal { appId = appId };
	}

	public void EndInit()
	{
		Console.WriteLine("push: started for app " + appId);
	}
}
