// Stand-in for the analytics SDK: an event is printed, not sent.
using System;

public static class Analytics
{
	public static void LogEvent(string eventName)
	{
		Console.WriteLine("analytics: " + eventName);
	}
}
