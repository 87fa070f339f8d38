/*
 * Loads a per-language table of key=value strings from a Resources text asset and answers key
 * lookups from it. It reloads whenever a caller asks for a language other than the current one.
 * Load falls back to the default language when the requested file is missing, so the requested
 * language (m_CurrentLanguage) and the language actually loaded (m_LoadedLanguage) can differ. The
 * font taken from the attached font group follows the loaded language.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalberix
{
    public class chocoI18N_Dictionary
    {
        private eCHOCO_LANGUAGE m_DefaultLanguage;
        private eCHOCO_LANGUAGE m_CurrentLanguage;
        private eCHOCO_LANGUAGE m_LoadedLanguage;
        private string m_Prefix;
        private string m_PathPrefix;

        private chocoI18N_FontGroup m_FontGroup;
        private Dictionary<string, string> m_TextDictionary = new Dictionary<string, string>();

        public chocoI18N_Dictionary(string prefix, string pathPrefix, eCHOCO_LANGUAGE defaultLanguage)
        {
            m_Prefix = prefix;
            m_PathPrefix = pathPrefix;
            m_DefaultLanguage = defaultLanguage;
            m_CurrentLanguage = eCHOCO_LANGUAGE.UNDEFINED;
            m_LoadedLanguage = eCHOCO_LANGUAGE.UNDEFINED;
        }

        /// <summary>
        /// Indexed by the integer value of eCHOCO_LANGUAGE, so the enum order must match this list
        /// and any language passed to Load must map to one of its twelve entries. The chosen entry
        /// completes the resource path, for example pathPrefix + "strings_de".
        /// </summary>
        static readonly string[] s_LanguagePrefix = new string[] {
            "fr", "en", "de", "es", "it", "pt", "nl", "ru", "tr", "ja", "zh" ,"zh_hant"
        };
        public string GetPrefix()
        {
            return m_Prefix;
        }

        public void AttachFontGroup(chocoI18N_FontGroup fontGroup)
        {
            m_FontGroup = fontGroup;
        }

        public void Load(eCHOCO_LANGUAGE language)
        {
            // m_CurrentLanguage is set before the load succeeds, so a failed or fallback load is
            // not retried for the same language on later calls.
            if (m_CurrentLanguage == language)
                return;

            m_CurrentLanguage = language;
            m_TextDictionary.Clear();
            string path = m_PathPrefix + "strings_" + s_LanguagePrefix[(int)language];

            TextAsset textAsset = Resources.Load<TextAsset>(path);

            // Example: French is requested, no French file exists and the English default does.
            // m_CurrentLanguage stays French while m_LoadedLanguage becomes English.
            if (textAsset == null)
            {
                language = m_DefaultLanguage;
                path = m_PathPrefix + "strings_" + s_LanguagePrefix[(int)language];
                textAsset = Resources.Load<TextAsset>(path);

                if (textAsset == null)
                {
                    m_LoadedLanguage = eCHOCO_LANGUAGE.UNDEFINED;
                    return;
                }
            }


            string[] lines = textAsset.text.Split('\n');

            foreach (string line in lines)
            {
                // Splits only at the first '=', so "a=b=c" gives key "a" and value "b=c". Lines
                // without '=' are skipped, and a repeated key keeps its last value.
                string[] keyValue = line.Split(new char[] { '=' }, 2);
                if (keyValue.Length != 2)
                    continue;
               
                // Turns each backslash followed by n in the file into a real line break.
                m_TextDictionary[keyValue[0]] = keyValue[1].Replace("\\n", "\n");
            }


            // The text is already copied into the dictionary, so the asset can be released here.
            Resources.UnloadAsset(textAsset);
            textAsset = null;
            lines = null;
            m_LoadedLanguage = language;
        }

        public void Release()
        {
            m_TextDictionary.Clear();
            if (m_FontGroup != null)
                m_FontGroup.Release();
        }

        public string GetTextWithKey(string key, eCHOCO_LANGUAGE language)
        {
            if (m_CurrentLanguage != language)
            {
                Load(language);
            }

            string textString = null;

            // Returns null for an unknown key, unlike GetStringWithKey, which returns a
            // placeholder.
            if (m_TextDictionary.TryGetValue(key, out textString) == false)
                return null;

            return textString;
        }

        public eCHOCO_LANGUAGE GetLoadedLanguage()
        {
            return m_LoadedLanguage;
        }

        public void GetStringWithKey(ref chocoI18N_String chocoString, eCHOCO_LANGUAGE language)
        {
            if (m_CurrentLanguage != language)
            {
                Load(language);
            }

            //try catch is strongly cost for memory 
            string stringValue = null;
            if (m_TextDictionary.TryGetValue(chocoString.m_Key, out stringValue) == false)
            {
                // A missing key is shown as the key in brackets, e.g. "title" becomes "[title]".
                stringValue = "[" + chocoString.m_Key + "]";
            }

            chocoString.m_String = stringValue;
            // The font comes from the language actually loaded, so text from the fallback language
            // gets the fallback language's font.
            chocoString.m_Font = (m_FontGroup != null) ? m_FontGroup.GetFont(m_LoadedLanguage) : null;
        }
    }
}
