using UnityEngine;

namespace Dalberix
{
    /// <summary>
    /// Push settings of the app. A value saved in PlayerPrefs under the prefs key name (for
    /// example "push_notifflags") wins over the project prefs; with neither, the value is 0.
    /// </summary>
    public static class chocoGAM
    {
        /// <summary>
        /// Launches between two push permission prompts; 0 means never prompt.
        /// </summary>
        public static int GetPushLaunchCount()
        {
            return GetInt(eCHOCO_PREF.PUSH_IOS_LAUNCHOUNT);
        }

        /// <summary>
        /// The notification kinds as eChocoPush_NotificationFlags bits.
        /// </summary>
        public static int GetPushFlags()
        {
            return GetInt(eCHOCO_PREF.PUSH_NOTIF_FLAGS);
        }

        static int GetInt(eCHOCO_PREF pref)
        {
            string key = chocoProjectPrefs.GetKey(pref);
            if (PlayerPrefs.HasKey(key))
            {
                return PlayerPrefs.GetInt(key);
            }

            int value;
            return int.TryParse(chocoProjectPrefs.GetString(pref), out value) ? value : 0;
        }
    }
}
