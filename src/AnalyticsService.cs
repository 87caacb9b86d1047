/// <summary>
/// Passes an event name straight to Analytics.LogEvent.
/// </summary>
public class AnalyticsService
{
	public static void Report(string eventName)
	{
		Analytics.LogEvent(eventName);
	}
}
