/*
 * Registers an email with a remote web service. SOWS_RegisterEmail must run as a coroutine. It
 * builds a GET URL from the email, device data and stored PlayerPrefs values, and waits for the
 * WWW request. It then sets a static flag on enteremailmodule: ErrorDisplay on a network error or
 * a body of exactly "ERROR", and GoodDisplay otherwise.
 */
using UnityEngine;
using System.Text;
using System.Collections;
using Dalberix;

public class webservice_put : MonoBehaviour {

	static public string s_mailURL;
	
	public static IEnumerator SOWS_RegisterEmail(string email, string app, string version)
	{
		Debug.Log("Webservice launched");
		
		string lang = SOWS_GetLanguageCode(Application.systemLanguage);
		string gender = string.Empty;
		string birthdate = string.Empty;
		string firstName = "Android - ";
		firstName += SystemInfo.deviceModel;
		// Missing PlayerPrefs keys read as empty strings, so with none set the last name is just
		// "__".
		string lastName = PlayerPrefs.GetString("publisher") + "_" + PlayerPrefs.GetString("market") + "_" + PlayerPrefs.GetString("appid");
		// lang, app and version are appended as given, without escaping, and gender and birthdate
		// are sent empty.
		string urlBase = "https://www.games-studio.example/in-game/register-email.php?email=" + WWW.EscapeURL(email) + "&first-name=" + WWW.EscapeURL(firstName) + "&last-name=" + WWW.EscapeURL(lastName) + "&lang=" + lang + "&app=" + app + "&app-version=" + version + "&device-model=" + WWW.EscapeURL(SystemInfo.deviceModel) + "&system-version=" + WWW.EscapeURL(SystemInfo.operatingSystem) + "&gender=" + gender + "&birthdate=" + birthdate;
		Debug.Log(urlBase);
		// Keeps the last built URL in a static field.
		s_mailURL = urlBase;
		WWW www = new WWW(urlBase);
		yield return www;
		 
		if (www.error != null) 
		{
			Debug.Log("Webservice failed");
			Debug.LogWarning(www.error);
			enteremailmodule.ErrorDisplay =true;
		}
		else
		{
			Debug.Log(www.text);
			if (www.text == "ERROR")
			{
				enteremailmodule.ErrorDisplay =true;
			}
			else
			{
				enteremailmodule.GoodDisplay =true;
			}
		}
	}

	/// <summary>
	/// Maps ten system languages to two-letter ISO 639-1 codes. Any other language, including
	/// Unknown, falls back to "en".
	/// </summary>
	public static string SOWS_GetLanguageCode(SystemLanguage lang)
	{
		if (lang == SystemLanguage.Chinese) 			// Chinois
			return "zh";
		if (lang == SystemLanguage.Dutch) 				// Néerlandais
			return "nl";
		if (lang == SystemLanguage.English)				// Anglais
			return "en";
		if (lang == SystemLanguage.French)				// Français
			return "fr";
		if (lang == SystemLanguage.German)				// Allemand
			return "de";
		if (lang == SystemLanguage.Italian)				// Italien
			return "it";
		if (lang == SystemLanguage.Japanese) 			// Japonais
			return "ja";
		if (lang == SystemLanguage.Portuguese) 			// Portugais
			return "pt";
		if (lang == SystemLanguage.Russian) 			// Russe
			return "ru";
		if (lang == SystemLanguage.Spanish)				// Espagnol
			return "es";
		return "en";
	}
}
