/*
 * Sets up Batch push notifications and decides, across launches, when to ask the player for
 * permission. Awake adds the BatchPlugin. Start calls the empty Apple-notification hook and then
 * InitPushPlugin, which builds a Config from values read through chocoGAM, may show an OK/NO
 * alert, and applies the config. State survives between launches in PlayerPrefs, under keys
 * prefixed with the bundle identifier: a finished flag, a launch counter and a decline counter.
 */
using UnityEngine;
using Batch;
using chocoApple;

namespace Dalberix
{
    public class chocoPush : MonoBehaviour
    {
        /// <summary>
        /// Assigned only by GetInstance.
        /// </summary>
        public static chocoPush s_Instance = null;

        Batch.BatchPlugin m_BatchPlugin;

        void Awake()
        {
            // Added here so the plugin exists before Start and the alert callback use it.
            m_BatchPlugin = gameObject.AddComponent<Batch.BatchPlugin>();
        }

        void Start()
        {
            chocoPush_ShowAppleNotification();
            chocoPush_InitPushPlugin();
        }

        public void chocoPush_ShowAppleNotification()
        {
        }


        string chocoPush_GetPushKey()
        {
            return chocoProjectPrefs.GetString(eCHOCO_PREF.BUNDLE_IDENTIFIER) + "_PushFinished";
        }

        string chocoPush_GetLaunchKey()
        {
            return chocoProjectPrefs.GetString(eCHOCO_PREF.BUNDLE_IDENTIFIER) + "_PushLaunch";
        }

        string chocoPush_GetTrigKey()
        {
            return chocoProjectPrefs.GetString(eCHOCO_PREF.BUNDLE_IDENTIFIER) + "_PushTrig";
        }

        string chocoPush_GetShowKey()
        {
            return chocoProjectPrefs.GetString(eCHOCO_PREF.BUNDLE_IDENTIFIER) + "_PushShow";
        }

        bool chocoPush_onPopupNotification(eCHOCO_POPUP_BUTTON button)
        {
            // OK registers for remote notifications and marks the flow finished, which stops
            // further prompts.
            if (button == eCHOCO_POPUP_BUTTON.OK)
            {
                m_BatchPlugin.Push.RegisterForRemoteNotifications();

                PlayerPrefs.SetInt(chocoPush_GetPushKey(), 1);
            }
            else
            {
                int show = PlayerPrefs.GetInt(chocoPush_GetShowKey(), 0);
                ++show;
                PlayerPrefs.SetInt(chocoPush_GetShowKey(), show);

                // The fourth decline also marks the flow finished. Earlier declines reset the
                // launch counter, so counting starts over.
                if (show == 4)
                {
                    PlayerPrefs.SetInt(chocoPush_GetPushKey(), 1);
                }
                else
                {
                    PlayerPrefs.SetInt(chocoPush_GetLaunchKey(), 0);
                }
            }
            return true;
        }

        public void chocoPush_InitPushPlugin()
        {
            int iPushLaunchCount = chocoGAM.GetPushLaunchCount();
            // The raw flags are cast to eChocoPush_NotificationFlags and converted per platform
            // below.
            eChocoPush_NotificationFlags eflags = (eChocoPush_NotificationFlags)(chocoGAM.GetPushFlags());
            Config conf = new Config(BatchConst.BATCH_API_KEY);

            conf.IOSPushOptionFlags = GetNotificationType_iOS(eflags);
            conf.AndroidPushSmallIconResource = "drawable/icon";
            conf.AndroidPushNotificationDefaults = 0;
            conf.AndroidPushNotificationFlags = 16;
            conf.AndroidPushNotificationType = GetNotificationType_Android(eflags);

            // Example with a launch count of 3: the first two launches store 1 and 2. The third
            // reaches 3, resets the counter to 0 and shows the alert. A count of 0 never prompts.
            bool bPush = PlayerPrefs.GetInt(chocoPush_GetPushKey()) == 1;
            if (bPush == false)
            {
                if (iPushLaunchCount > 0)
                {
                    int iLaunch = PlayerPrefs.GetInt(chocoPush_GetLaunchKey());
                    ++iLaunch;
                    if (iLaunch >= iPushLaunchCount)
                    {
                        PlayerPrefs.SetInt(chocoPush_GetLaunchKey(), 0);
                        chocoApple.AppleAlert.DisplayAlert("Notification", "Do you wanna get Notice?", new string[] { "OK", "NO" }, chocoPush_onPopupNotification);
                    }
                    else
                    {
                        PlayerPrefs.SetInt(chocoPush_GetLaunchKey(), iLaunch);
                    }
                }
            }
            else
            {
                // Once the flow is finished, a launch count of 0 switches off every notification
                // type and the "Default" category.
                if (iPushLaunchCount == 0)
                {
                    conf.IOSPushOptionFlags = Batch.IOSNotificationType.None;
                    conf.AndroidPushNotificationType = Batch.AndroidNotificationType.None;

                    m_BatchPlugin.Push.DisableForCategories(new string[]{"Default"});
                }
            }


            //Use this one to disable the auto-open of a landing URL, if your app contains one
            conf.AndroidOpenLandingURLAutomatically = false;

            // Applied whether or not the alert was shown.
            m_BatchPlugin.SetConfig(conf);
        }

        /// <summary>
        /// Only ALERT, VIBRATE, LIGHTS and SOUND map to Android; BADGE is dropped.
        /// </summary>
        private Batch.AndroidNotificationType GetNotificationType_Android(eChocoPush_NotificationFlags flags)
        {
            AndroidNotificationType t = Batch.AndroidNotificationType.None;
            if ((flags & eChocoPush_NotificationFlags.ALERT) == eChocoPush_NotificationFlags.ALERT)
            {
                t |= AndroidNotificationType.Alert;
            }
            if ((flags & eChocoPush_NotificationFlags.VIBRATE) == eChocoPush_NotificationFlags.VIBRATE)
            {
                t |= AndroidNotificationType.Vibrate;
            }
            if ((flags & eChocoPush_NotificationFlags.LIGHTS) == eChocoPush_NotificationFlags.LIGHTS)
            {
                t |= AndroidNotificationType.Lights;
            }
            if ((flags & eChocoPush_NotificationFlags.SOUND) == eChocoPush_NotificationFlags.SOUND)
            {
                t |= AndroidNotificationType.Sound;
            }
            return t;
        }

        /// <summary>
        /// iOS maps ALERT, BADGE and SOUND; VIBRATE and LIGHTS are ignored.
        /// </summary>
        private Batch.IOSNotificationType GetNotificationType_iOS(eChocoPush_NotificationFlags flags)
        {
            IOSNotificationType t = Batch.IOSNotificationType.None;
            if ((flags & eChocoPush_NotificationFlags.ALERT) == eChocoPush_NotificationFlags.ALERT)
            {
                t |= IOSNotificationType.Alert;
            }
            if ((flags & eChocoPush_NotificationFlags.BADGE) == eChocoPush_NotificationFlags.BADGE)
            {
                t |= IOSNotificationType.Badge;
            }
            if ((flags & eChocoPush_NotificationFlags.SOUND) == eChocoPush_NotificationFlags.SOUND)
            {
                t |= IOSNotificationType.Sound;
            }
            return t;
        }

        /// <summary>
        /// Lazily finds an existing chocoPush, or creates one on a new "Choco_Push" object kept
        /// across scene loads. Adding the component runs its Awake at once, and Start runs before
        /// its first update.
        /// </summary>
        public static chocoPush GetInstance()
        {
            if (s_Instance == null)
            {
                s_Instance = GameObject.FindObjectOfType<chocoPush>();
                if (s_Instance == null)
                {
                    GameObject go = new GameObject("Choco_Push");
                    GameObject.DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<chocoPush>();
                }
            }

            return s_Instance;
        }
    }
}
