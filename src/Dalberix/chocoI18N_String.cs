/*
 * Holds one localized text request and its result: the prefix and key go in, and
 * chocoI18N_Dictionary.GetStringWithKey fills in the text and font.
 */
using TMPro;
using UnityEngine;

namespace Dalberix
{
    /// <summary>
    /// Localization String structure to be used with chocoI18N.cs
    /// </summary>
    public class chocoI18N_String
    {
        public string m_Prefix;
        public string m_Key;
        public string m_String;
        public TextMeshProFont m_Font;
        public float m_Size;

        public chocoI18N_String()
        {
        }

        public chocoI18N_String(string prefix, string key, float size = -1)
        {
            m_Prefix = prefix;
            m_Key = key;
            // Size is -1 when the caller gives none.
            m_Size = size;
        }
    }
}
