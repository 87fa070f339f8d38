/*
 * Keeps one process-wide current language and a table of text dictionaries keyed by prefix, and
 * routes every text lookup through them. The static constructor picks the language from the device
 * setting, registers the common dictionary with the shared font group and loads it before any
 * caller can query. SetLanguage reloads each registered dictionary, then asks each registered UI
 * text to set itself up again, and only then notifies subscribers, so handlers read texts already
 * in the new language. Lookups that find no dictionary or no entry return a visible marker string
 * instead of null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dalberix
{
    public static class chocoI18N
    {
        // Static Members
        public static string kCommonPrefix = "ChocoCommon";
        static string m_CommonPath = "Dalberix/Text/ChocoCommon_";
        static string m_CommonFontPath = "Dalberix/Fonts/chocoFont_SDF";

        /// <summary>
        /// Dictionaries keyed by the prefix callers pass to lookups; a prefix appears at most once
        /// because RegisterDictionary returns the existing entry instead of adding a second.
        /// </summary>
        static Dictionary<string, chocoI18N_Dictionary> m_DictionaryList;
        /// <summary>
        /// UI texts that get SetupText after each language change; the list accepts the same text
        /// twice, in which case it is set up twice per change.
        /// </summary>
        static List<chocoI18N_UIText> m_TextList;

        /// <summary>
        /// Stays null while nobody is subscribed, which SendLanguageChangedEvent checks before
        /// invoking.
        /// </summary>
        static event LanguageChangedHandler m_LanguageChangeHandler;
        public delegate void LanguageChangedHandler(eCHOCO_LANGUAGE language);

        static eCHOCO_LANGUAGE m_Language;
        static chocoI18N_FontGroup m_FontGroup;


        // Constructor
        static chocoI18N()
        {
            m_DictionaryList = new Dictionary<string, chocoI18N_Dictionary>();
            m_TextList = new List<chocoI18N_UIText>();
            m_FontGroup = new chocoI18N_FontGroup(m_CommonFontPath);
            // Runs before ReloadTexts so the common dictionary is first loaded in the device
            // language, not in the enum's default value.
            InitLanguage();
            chocoI18N_Dictionary commonDic = RegisterDictionary(kCommonPrefix, m_CommonPath, eCHOCO_LANGUAGE.EN);
            commonDic.AttachFontGroup(m_FontGroup);
            // Loads only the dictionaries present at this moment, which is just the common one.
            ReloadTexts();
        }

        // Method
        static public void RegisterToLanguageChangedEvent(LanguageChangedHandler handler)
        {
            m_LanguageChangeHandler += handler;
        }

        static public void UnregisterFromLanguageChangedEvent(LanguageChangedHandler handler)
        {
            m_LanguageChangeHandler -= handler;
        }

        static void SendLanguageChangedEvent()
        {
            if (m_LanguageChangeHandler != null)
            {
                m_LanguageChangeHandler(m_Language);
            }
        }

        private static void InitLanguage()
        {
            // Maps Unity's reported device language to a supported one; Chinese and
            // ChineseSimplified both give ZH, ChineseTraditional gives ZH_HANT, and any language
            // not listed, such as Korean, falls back to EN.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French:
                    m_Language = eCHOCO_LANGUAGE.FR;
                    break;
                case SystemLanguage.German:
                    m_Language = eCHOCO_LANGUAGE.DE;
                    break;
                case SystemLanguage.Spanish:
                    m_Language = eCHOCO_LANGUAGE.ES;
                    break;
                case SystemLanguage.Italian:
                    m_Language = eCHOCO_LANGUAGE.IT;
                    break;
                case SystemLanguage.Portuguese:
                    m_Language = eCHOCO_LANGUAGE.PT;
                    break;
                case SystemLanguage.Dutch:
                    m_Language = eCHOCO_LANGUAGE.NL;
                    break;
                case SystemLanguage.Russian:
                    m_Language = eCHOCO_LANGUAGE.RU;
                    break;
                case SystemLanguage.Turkish:
                    m_Language = eCHOCO_LANGUAGE.TR;
                    break;
                case SystemLanguage.Japanese:
                    m_Language = eCHOCO_LANGUAGE.JA;
                    break;
                case SystemLanguage.Chinese:
                    m_Language = eCHOCO_LANGUAGE.ZH;
                    break;
                case SystemLanguage.ChineseTraditional:
                    m_Language = eCHOCO_LANGUAGE.ZH_HANT;
                    break;
                case SystemLanguage.ChineseSimplified:
                    m_Language = eCHOCO_LANGUAGE.ZH;
                    break;
                default:
                    m_Language = eCHOCO_LANGUAGE.EN;
                    break;
            }
        }

        // Change the current language and refresh all texts
        public static void SetLanguage(eCHOCO_LANGUAGE language)
        {
            // Setting the current language again does nothing: no reload, no text refresh and no
            // event.
            if (language == m_Language) return;

            m_Language = language;

            // Dictionaries are reloaded first so that both SetupText and the event handlers read
            // strings in the new language.
            ReloadTexts();
            UpdateLocalizedText();
            SendLanguageChangedEvent();
        }

        public static eCHOCO_LANGUAGE GetLanguage()
        {
            return m_Language;
        }

        public static string GetCommonPrefix()
        {
            return kCommonPrefix;
        }

        // Create and Register new dictionnary
        public static chocoI18N_Dictionary RegisterDictionary(string prefix, string pathPrefix, eCHOCO_LANGUAGE defaultLanguage)
        {
            chocoI18N_Dictionary dic;

            // A second registration with the same prefix returns the existing dictionary and
            // ignores the new path and default language, so two components registering
            // "chocoEnterEmail" share one instance.
            if (m_DictionaryList.TryGetValue(prefix, out dic))
            {
                return dic;
            } 

            // This method does not call Load on the new dictionary; ReloadTexts does, on the next
            // SetLanguage.
            dic = new chocoI18N_Dictionary(prefix, pathPrefix, defaultLanguage);
            m_DictionaryList.Add(prefix, dic);

            return dic;
        }

        public static void UnregisterDictionary(string prefix)
        {
            chocoI18N_Dictionary dic;

            if (!m_DictionaryList.TryGetValue(prefix, out dic))
            {
                return;
            }

            // Releases the dictionary's data before dropping it from the table; an unknown prefix
            // returns above without effect.
            dic.Release();
            m_DictionaryList.Remove(prefix);
        }

        public static void Reset()
        {
            // Forgets the registered UI texts only; dictionaries, language and event subscribers
            // are kept.
            m_TextList.Clear();
        }


        public static void UnregisterLocalizedText(chocoI18N_UIText text)
        {
            // List.Remove drops only the first matching entry, so a text registered twice stays
            // registered once.
            m_TextList.Remove(text);
        }

        public static void RegisterLocalizedText(chocoI18N_UIText text)
        {
            m_TextList.Add(text);
        }

        private static void UpdateLocalizedText()
        {
            foreach (var text in m_TextList)
            {
                text.SetupText();
            }
        }

        // Load text data from localized file
        private static void ReloadTexts()
        {
            foreach (var kvp in m_DictionaryList)
            {
                kvp.Value.Load(m_Language);
            }
        }

        // Unload all text data
        private static void ClearAllTexts()
        {
            foreach (var kvp in m_DictionaryList)
            {
                kvp.Value.Release();
            }
        }

        // Get Text from dictionary
        public static string GetTextWithKey(string prefix, string key)
        {
            string text = null;

            chocoI18N_Dictionary dic;
            if (m_DictionaryList.TryGetValue(prefix, out dic))
            {
                text = dic.GetTextWithKey(key, m_Language);
            }

            // A missing dictionary and a missing key both end here; key "TITLE" would come back as
            // "XXX [TITLE]", making untranslated keys visible on screen.
            return text ?? ("XXX [" + key + "]");
        }


        public static chocoI18N_String GetStringWithKey(ref chocoI18N_String chocoString)
        {
            chocoI18N_Dictionary dic;
            // With an unknown prefix the string is returned as passed, untouched.
            if (m_DictionaryList.TryGetValue(chocoString.m_Prefix, out dic))
            {
                dic.GetStringWithKey(ref chocoString, m_Language);
            }

            return chocoString;
        }

    }
}
