/*
 * Registers an email address with a remote web endpoint from a Unity coroutine, then reports the
 * outcome through static flags on enteremailmodule. SOWS_RegisterEmail builds a GET query from the
 * email, app details, stored PlayerPrefs values and device info, using SOWS_GetLanguageCode to
 * turn the system language into a two-letter code.
 */
using System.Collections;
using UnityEngine;

/**
	Webservice

*/
namespace Dalberix
{
    public class webservice_put : MonoBehaviour
    {

        // MAIL
        public static string s_mailURL;

        /// <summary>
        /// Must be started with StartCoroutine, since it pauses at the yield until the request
        /// completes; callers see the outcome only through the enteremailmodule flags.
        /// </summary>
        static public IEnumerator SOWS_RegisterEmail(string email, string app, string version)
        {
            Debug.Log("Webservice launched");

            string lang = SOWS_GetLanguageCode(Application.systemLanguage);
            string gender = "";
            string birthdate = "";

            string firstName = "Android - ";
            firstName += SystemInfo.deviceModel;
            // A missing PlayerPrefs key reads as an empty string, so with none set this becomes
            // "__".
            string lastName = PlayerPrefs.GetString("publisher") + '_' + PlayerPrefs.GetString("market") + '_' + PlayerPrefs.GetString("appid");


            // lang, app and version are inserted without escaping, so they must already be
            // URL-safe.
            string urlBase = ("https://www.publisher.example/in-game/register-email.php?email=" + WWW.EscapeURL(email) +
            "&first-name=" + WWW.EscapeURL(firstName) + "&last-name=" + WWW.EscapeURL(lastName)
            + "&lang=" + lang + "&app=" + app + "&app-version=" + version +
            "&device-model=" + WWW.EscapeURL(SystemInfo.deviceModel) + "&system-version=" + WWW.EscapeURL(SystemInfo.operatingSystem)
            + "&gender=" + gender + "&birthdate=" + birthdate);
            Debug.Log(urlBase);



            // Holds only the most recent URL; each call overwrites it.
            s_mailURL = urlBase;

            WWW www = new WWW(urlBase);

            yield return www;

            // check for errors
            if (www.error != null)
            {
                Debug.Log("Webservice failed");
                Debug.LogWarning(www.error);
                enteremailmodule.ErrorDisplay = true;
            }
            else
            {
                Debug.Log(www.text);
                // A transport error and an exact "ERROR" body both count as failure; any other
                // body, even an empty one, sets GoodDisplay.
                if (www.text == "ERROR")
                    enteremailmodule.ErrorDisplay = true;
                else
                    enteremailmodule.GoodDisplay = true;
            }
        }

        static public string SOWS_GetLanguageCode(SystemLanguage lang)
        {
            if (lang == SystemLanguage.Chinese)
                return "zh";
            if (lang == SystemLanguage.Dutch)
                return "nl";
            if (lang == SystemLanguage.English)
                return "en";
            if (lang == SystemLanguage.French)
                return "fr";
            if (lang == SystemLanguage.German)
                return "de";
            if (lang == SystemLanguage.Italian)
                return "it";
            if (lang == SystemLanguage.Japanese)
                return "ja";
            if (lang == SystemLanguage.Portuguese)
                return "pt";
            if (lang == SystemLanguage.Russian)
                return "ru";
            if (lang == SystemLanguage.Spanish)
                return "es";
            // Any unlisted language, including Unknown, falls back to English.
            return "en";
        }


    }
}
