/*
 * Debug overlay that lets a tester switch the localization language at run time. While hidden,
 * each OnGUI call checks for a two-finger touch; when one is seen the menu opens and
 * chocoInput.Lock is called, and the Exit button closes it and calls chocoInput.Unlock, so the two
 * calls stay paired. Each language button calls chocoI18N.SetLanguage, which ignores the language
 * already active.
 */
using UnityEngine;

namespace Dalberix
{
    public class chocoI18N_Debug : MonoBehaviour
    {
        public bool m_bDisplayMenu = false;

        private void OnGUI()
        {
            if (m_bDisplayMenu == false)
            {
                // Input.touches is sampled at this OnGUI call, so exactly two fingers are needed;
                // one or three do not open the menu.
                m_bDisplayMenu = (Input.touches.Length == 2);
                if (m_bDisplayMenu)
                    chocoInput.Lock();
            }
            else
            {
                // The menu fills the bottom third of the screen and each of its three rows is a
                // third of that; on a 1080-pixel-high screen the area is 360 pixels and each
                // button 120.
                int height = Screen.height / 3;
                int elemHeight = height / 3;

                GUILayout.BeginArea(new Rect(0, Screen.height - height, Screen.width, height));

                // First Line
                GUILayout.BeginHorizontal();
                {
                    if (GUILayout.Button("FR", GUILayout.Height(elemHeight)))
                        chocoI18N.SetLanguage(eCHOCO_LANGUAGE.FR);
                    if (GUILayout.Button("EN", GUILayout.Height(elemHeight)))
                        chocoI18N.SetLanguage(eCHOCO_LANGUAGE.EN);
                    if (GUILayout.Button("DE", GUILayout.Height(elemHeight)))
                        chocoI18N.SetLanguage(eCHOCO_LANGUAGE.DE);
                    if (GUILayout.Button("ES", GUILayout.Height(elemHeight)))
                        chocoI18N.SetLanguage(eCHOCO_LANGUAGE.ES);
                    if (GUILayout.Button("IT", GUILayout.Height(elemHeight)))
                        chocoI18N.SetLanguage(eCHOCO_LANGUAGE.IT);
                    if (GUILayout.Button("PT", GUILayout.Height(elemHeight)))
                        chocoI18N.SetLanguage(eCHOCO_LANGUAGE.PT);
                }
                GUILayout.EndHorizontal();

                // Second Lines
                GUILayout.BeginHorizontal();
                {
                    if (GUILayout.Button("NL", GUILayout.Height(elemHeight)))
                        chocoI18N.SetLanguage(eCHOCO_LANGUAGE.NL);
                    if (GUILayout.Button("RU", GUILayout.Height(elemHeight)))
                        chocoI18N.SetLanguage(eCHOCO_LANGUAGE.RU);
                    if (GUILayout.Button("TR", GUILayout.Height(elemHeight)))
                        chocoI18N.SetLanguage(eCHOCO_LANGUAGE.TR);
                    if (GUILayout.Button("ZH", GUILayout.Height(elemHeight)))
                        chocoI18N.SetLanguage(eCHOCO_LANGUAGE.ZH);
                    if (GUILayout.Button("ZH_HANT", GUILayout.Height(elemHeight)))
                        chocoI18N.SetLanguage(eCHOCO_LANGUAGE.ZH_HANT);
                }
                GUILayout.EndHorizontal();

                if (GUILayout.Button("Exit", GUILayout.Height(elemHeight)))
                {
                    m_bDisplayMenu = false;
                    chocoInput.Unlock();
                }

                GUILayout.EndArea();
            }
        }
    }
}
