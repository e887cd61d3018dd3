/*
 * Starts the push notification service with the app and project identifiers once Unity calls
 * Start.
 */
using UnityEngine;

public class PushNotificationsController : SingletonMonoBehaviour<PushNotificationsController> 
{
	public const string appId = "YOUR_ONESIGNAL_APP_ID";
	public const string googlePN = "YOUR_GOOGLE_PROJECT_NUMBER";
	void Start()
	{
		OneSignal.Init(appId, googlePN);
    }
}
