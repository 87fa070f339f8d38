/*
 * Fills a TextMeshPro on the same GameObject with the string found in chocoI18N under a prefix and
 * key. Awake caches the mesh and its starting font size, then registers with chocoI18N. OnDestroy
 * unregisters it. Start calls SetupText once, and SetupText is public so it can be run again to
 * refresh the text.
 */
using UnityEngine;

namespace Dalberix
{
    /// <summary>
    /// Localization manager to be placed attach to any GameObject with TextMeshPro component
    /// It will load the correct text according to the current language.
    /// If you don't specify the key the current asset will be used with the key.
    /// and it's making your asset's as red color.
    /// </summary>
    public class chocoI18N_UIText : MonoBehaviour
    {
        /// <summary>
        /// Initialized dictionary name
        /// </summary>
        public string m_Prefix;

        /// <summary>
        /// The key to be used to look up the text in the dictionaries.
        /// </summary>
        public string m_Key;

        /// <summary>
        /// Caching variable to speed up
        /// </summary>
        private TMPro.TextMeshPro m_Mesh;

        /// <summary>
        /// Default FontSize
        /// </summary>
        private float m_FontSize;

        private void Awake()
        {
            m_Mesh = gameObject.GetComponent<TMPro.TextMeshPro>();
            // Without a TextMeshPro the component disables itself before registering, so Start,
            // and with it SetupText, never runs against a null mesh.
            if (m_Mesh == null)
            {
                enabled = false;
                return;
            }

            // Read once before any localized text is applied, so every later SetText call gets the
            // same baseline size.
            m_FontSize = chocoHelper.GetFontSize(m_Mesh);


            chocoI18N.RegisterLocalizedText(this);
        }

        private void Start()
        {
            SetupText();
        }

        void OnDestroy()
        {
            chocoI18N.UnregisterLocalizedText(this);
        }

        public void SetupText()
        {
            // With no key, the mesh's current text becomes the key and turns red to mark it as
            // unkeyed. Because m_Key is then set, later calls skip this branch.
            if (string.IsNullOrEmpty(m_Key))
            {
                m_Key = m_Mesh.text;
                m_Mesh.color = Color.red;
            }


            chocoI18N_String chocoString = new chocoI18N_String(m_Prefix, m_Key, -1);
            // The lookup writes its result into chocoString through the ref parameter, and that
            // struct is then handed to SetText.
            chocoI18N.GetStringWithKey(ref chocoString);
            chocoHelper.SetText(m_Mesh, chocoString, m_FontSize);
        }
    }
}
