// Stand-in for the Batch push-notification plug-in: BatchPlugin keeps the config it is given and
// logs it; its push module records the registration for remote notifications and logs the disabled
// categories. No notification is ever delivered.
using UnityEngine;

namespace Batch
{
	public class Config
	{
		public AndroidNotificationType AndroidPushNotificationType;
		public IOSNotificationType IOSPushOptionFlags;
		public bool AndroidOpenLandingURLAutomatically;
		public int AndroidPushNotificationDefaults;
		public int AndroidPushNotificationFlags;
		public string AndroidPushSmallIconResource;

		public Config(string apiKey)
		{
		}
	}

	public class PushModule
	{
		public bool Registered { get; private set; }

		public void RegisterForRemoteNotifications()
		{
			Registered = true;
			Debug.Log("[push] registered");
		}

		public void DisableForCategories(string[] categories)
		{
			Debug.Log("[push] disabled for " + string.Join(",", categories));
		}
	}

	public class BatchPlugin : MonoBehaviour
	{
		public PushModule Push { get; private set; }
		public Config Config { get; private set; }

		public BatchPlugin()
		{
			Push = new PushModule();
		}

		public void SetConfig(Config config)
		{
			Config = config;
			Debug.Log("[push] config android=" + config.AndroidPushNotificationType + " ios=" + config.IOSPushOptionFlags);
		}
	}

	public class CodeErrorInfo
	{
	}

	public class Feature
	{
	}

	public class Offer
	{
	}
}
