using System;
using System.Text;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine;

namespace Dalberix
{
    /**
     * 
     * @brief 프로젝트가 시작될때 로딩하는 프로젝트 prefs
     * 
     */
    public class chocoProjectPrefs
    {
        /// <summary>
        /// The order must match eCHOCO_PREF, because GetKey indexes by (int)pref.
        /// </summary>
        private static readonly string[] s_Keys = new string[] {
            "publisher",    // (String) Name of publisher (returned by API)
            "productName",  // (String) Name of Product  (returned by API)
            "bundleIdentifier", // (String) Bundle identifier (Android only)
            "bundleVersion",    // (String) Bundle version (Android only)
            "liteVersion",  // (Bool) Indicate if it's a "lite" version
            "crossmarket_productid",  // (String) Unique Product ID
            "market",  // (eCHOCO_MARKET) Where does it go ?
            "googleanalyticskey",   // (String) Product key (returned by API)

            //- Ads
            "ads_norlatrokey",   // (String) Norlatro API Key (Needed for native ads)
            "ads_unityads_gameid", // (String) Unity Ads game ID (Needed for Unity ads)
            "ads_mopub_initerstialkey", //(String) Mopub Initerstial API Key (Needed for Mopub ads)
            "ads_mopub_bannerkey_phone", //(String) Mopub Banner API Key (Phone) (Needed for Mopub ads)
            "ads_mopub_bannerkey_tablet", //(String) Mopub Banner API Key (Tablet) (Needed for Mopub ads)

            //- Push
            "push_gcmsenderid", // (String) Project ID in Google services settings
            "push_notifflags",  // (Int) 0: no notification / 1: show notification / 2: play sound / lighup screen / vibrate
            "push_ios_launchcount", // (int) iOS how many times open before requesting push permission

            "batch_apikey_ios", // (String) The Batch API key to launch in iOS
            "batch_apikey_android" // (String) The Batch API key to launch in Android
        };
        private static Dictionary<string, string> s_PrefsDic = null;

        /// <summary>
        /// Loads the bundled prefs on first use of any lookup.
        /// </summary>
        public static bool HasKey(eCHOCO_PREF pref)
        {
            if (s_PrefsDic == null)
            {
                LoadFile();
            }

            string key = GetKey(pref);
            return s_PrefsDic.ContainsKey(key);
        }

        /// <summary>
        /// This maps an enum value to its key name and does not read the file.
        /// </summary>
        public static string GetKey(eCHOCO_PREF pref)
        {
            return s_Keys[(int)pref];
        }

        public static string GetString(eCHOCO_PREF pref)
        {
            if (s_PrefsDic == null)
            {
                LoadFile();
            }

            string key = GetKey(pref);
            if (s_PrefsDic.ContainsKey(key))
            {
                return s_PrefsDic[key];
            }

            // An absent key gives an empty string rather than null.
            return string.Empty;
      }



        #region Private

        static T LoadResource<T>(string path) where T : UnityEngine.Object
        {
            T resource = Resources.Load<T>(path);

            return resource;
        }

        static void LoadFile()
        {
            // If the "projectPrefs" text resource is absent, the dictionary stays empty, so HasKey
            // is false and GetString returns empty for every key.
            TextAsset textAsset = LoadResource<TextAsset>("projectPrefs");

            s_PrefsDic = new Dictionary<string, string>();
            if (textAsset != null)
            {
                string decrypt = Decrypt(textAsset.text);
                // Splits on either \r or \n. A CRLF file yields empty tokens between lines, which
                // the loop skips.
                string[] tok = Regex.Split(decrypt, @"[\r\n]");
                int cnt = tok.Length;
                // Lines are read last to first, so for a key that appears twice the earliest
                // line's value wins.
                while (cnt > 0)
                {
                    --cnt;

                    if (string.IsNullOrEmpty(tok[cnt]))
                        continue;

                    // Each non-empty line must contain '=', and only the text between the first
                    // and second '=' is kept as the value. For example, "a=b=c" stores "b" under
                    // "a".
                    string[] kv = Regex.Split(tok[cnt], "=");
                    s_PrefsDic[kv[0]] = kv[1];
                }
            }
        }

        static string Decrypt(string toDecrypt)
        {
            const string key = "YOUR_PROJECT_PREFS_DECRYPTION_KEY";

            // Only the first 16 bytes of the key are used, which gives a 128-bit Rijndael key. The
            // encrypting side must use the same key, mode and padding.
            var keyArray = Encoding.UTF8.GetBytes(key.Length > 16 ? key.Substring(0, 16) : key);
            // The resource text must be Base64 of the encrypted bytes, and the decrypted bytes are
            // read as UTF-8.
            var toEncryptArray = Convert.FromBase64String(toDecrypt);

            var rDel = new RijndaelManaged();
            rDel.Key = keyArray;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;

            var cTransform = rDel.CreateDecryptor();
            var resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

            return Encoding.UTF8.GetString(resultArray);
        }

        #endregion // Private
    }
}
