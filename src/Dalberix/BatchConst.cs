using UnityEngine;

namespace Dalberix
{
    /// <summary>
    /// The Batch API key of this platform, read from the project prefs (empty when they hold none).
    /// </summary>
    public static class BatchConst
    {
        public static string BATCH_API_KEY
        {
            get
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    return chocoProjectPrefs.GetString(eCHOCO_PREF.BATCH_APIKEY_ANDROID);
                }
                return chocoProjectPrefs.GetString(eCHOCO_PREF.BATCH_APIKEY_IOS);
            }
        }
    }
}
