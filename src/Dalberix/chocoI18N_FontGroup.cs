/*
 * Caches one TextMeshPro font asset from Resources, building its path from a fixed prefix plus a
 * per-language suffix. GetFont loads only when the requested language differs from the current
 * one. LoadFont unloads the previous asset before loading the new one. Release drops the asset and
 * resets the language and name, so the next request loads afresh.
 */
using TMPro;
using UnityEngine;

namespace Dalberix
{
    public class chocoI18N_FontGroup
    {
        private TextMeshProFont m_Font;
        private eCHOCO_LANGUAGE m_CurrentLanguage = eCHOCO_LANGUAGE.UNDEFINED;
        private string m_FontName;
        private string m_FontPathPref;

        public chocoI18N_FontGroup(string pathPrefix)
        {
            m_FontPathPref = pathPrefix;
        }

        /// <summary>
        /// Indexed by the integer value of eCHOCO_LANGUAGE, so a language whose value is outside
        /// these twelve entries throws; languages with an empty suffix all resolve to the bare
        /// prefix path.
        /// </summary>
        static readonly string[] s_LanguageFontSuffix = new string[] {
            "", "",	"", "", "", "", "", "_RU", "_TR", "_JA", "_ZH", "_ZH_HANT"
        };

        public void Release()
        {
            if (m_Font != null)
            {
                Resources.UnloadAsset(m_Font);
            }
            m_CurrentLanguage = eCHOCO_LANGUAGE.UNDEFINED;
            m_FontName = null;
            m_Font = null;
        }

        public void LoadFont(eCHOCO_LANGUAGE language)
        {
            if (language == m_CurrentLanguage && m_Font != null)
                return;

            m_CurrentLanguage = language;

            string fontName = m_FontPathPref + s_LanguageFontSuffix[(int)m_CurrentLanguage];
            // Different languages that map to the same path keep the loaded asset, e.g. switching
            // between two empty-suffix languages reuses the prefix font without touching
            // Resources.
            if (fontName == m_FontName)
                return;

            m_FontName = fontName;

            // The old asset is unloaded before the replacement loads, so only one font per group
            // stays held.
            if (m_Font != null)
            {
                Resources.UnloadAsset(m_Font);
                m_Font = null;
            }

            m_Font = Resources.Load<TextMeshProFont>(fontName);
        }

        public TextMeshProFont GetFont(eCHOCO_LANGUAGE language)
        {
            if (language != m_CurrentLanguage)
            {
                LoadFont(language);
            }

            return m_Font;
        }
    }
}
