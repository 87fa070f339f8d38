// Stand-in for the Batch push-notification plug-in: BatchPlugin keeps the config it is given and
// logs it; its push module records the registration for remote notifications and the disabled
// categories. No notification is ever delivered.
using System.Collections.Generic;
using UnityEngine;

namespace Batch
{
	public class Config
	{
		public string APIKey { get; private set; }
		public AndroidNotificationType AndroidPushNotificationType;
		public IOSNotificationType IOSPushOptionFlags;
		public bool AndroidOpenLandingURLAutomatically;
		public int AndroidPushNotificationDefaults;
		public int AndroidPushNotificationFlags;
		public string AndroidPushSmallIconResource;

		public Config(string apiKey)
		{
			APIKey = apiKey;
		}
	}

	public class PushModule
	{
		public bool Registered { get; private set; }
		public List<string> DisabledCategories { get; private set; }

		public PushModule()
		{
			DisabledCategories = new List<string>();
		}

		public void RegisterForRemoteNotifications()
		{
			Registered = true;
			Debug.Log("[push] registered");
		}

		public void DisableForCategories(string[] categories)
		{
			foreach (string category in categories)
				if (!DisabledCategories.Contains(category))
					DisabledCategories.Add(category);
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
