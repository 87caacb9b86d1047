/*
 * Starts the OneSignal SDK using the static app id and no notification handler.
 */
using UnityEngine;

public class PushNotification : MonoBehaviour
{
    public static string appId = "YOUR_ONESIGNAL_APP_ID";
    public static string googleProjectNumber = "YOUR_GOOGLE_PROJECT_NUMBER";

    public static void Init()
    {
		OneSignal.StartInit(appId, null)
			.EndInit();
    }
}
