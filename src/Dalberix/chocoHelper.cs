/*
 * Extension and math helpers: toggling a GameObject's renderers and colliders, an elastic ease-out
 * curve, and text setters for tk2d and TextMeshPro meshes. The tk2d setters size maxChars to the
 * new string and call Commit so the mesh is rebuilt at once. SetColouredText turns a custom colour
 * tag into tk2d inline colour codes, but only when the shared regex finds a complete tag.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using TMPro;

namespace Dalberix
{
    public static class chocoHelper
    {
        /// <summary>
        /// Group 1 is the whole opening tag, groups 2 to 4 are the decimal red, green and blue, and
        /// group 5 is the closing tag. The enclosed text may contain no '&lt;', so nested tags do
        /// not match.
        /// </summary>
        static Regex s_regexColor = new Regex(@"(<color:([0-9]+),([0-9]+),([0-9]+)>)[^<]*(</color>)");

        public static void SetVisible(this GameObject go, bool bVisible)
        {
            if (go == null)
                return;

            Renderer[] mr = go.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < mr.Length; ++i)
            {
                mr[i].enabled = bVisible;
                // Colliders are reached only through each renderer's own subtree, so a collider
                // with no Renderer at or above it under go keeps its state.
                Collider[] cols = mr[i].GetComponentsInChildren<Collider>();
                for (int j = 0; j < cols.Length; ++j)
                    cols[j].enabled = bVisible;
            }

            if (go.GetComponent<Renderer>() != null)
                go.GetComponent<Renderer>().enabled = bVisible;


        }



        /// <summary>
        /// t is elapsed time, b the start value, c the total change, d the duration, a the
        /// amplitude and p the period; passing 0 for a or p picks defaults.
        /// </summary>
        public static float ElasticeaseOut(float t, float b, float c, float d, float a, float p)
        {
            if (t == 0)
            {
                return b;
            }

            if ((t = t / d) == 1)
            {
                return b + c;
            }

            if (p == 0)
            {
                p = d * 0.3f;
            }
            float s = 0f;

            // With a = c and s = p/4, the sine at t=0 is sin(-π/2) = -1, so the result is -c + c +
            // b = b, matching the start.
            if (a == 0f || a < Mathf.Abs(c))
            {
                a = c;
                s = p / 4f;
            }
            else
            {
                s = p / (2f * Mathf.PI) * Mathf.Asin(c / a);
            }

            return (a * Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * d - s) * (2f * Mathf.PI) / p) + c + b);
        }

        public static void SetFont(this tk2dTextMesh textMesh, tk2dFontData fontData)
        {
            textMesh.font = fontData;
        }

        public static tk2dFontData GetFont(this tk2dTextMesh textMesh)
        {
            return textMesh.font;
        }

        public static void SetText(this tk2dTextMesh textMesh, string text)
        {
            textMesh.text = text;
            // maxChars follows the string length so the mesh holds every character; a null text
            // throws here on Length.
            textMesh.maxChars = text.Length;
            textMesh.Commit();
        }

        public static TMPro.TextMeshProFont GetFont(this TMPro.TextMeshPro textMesh)
        {
            return textMesh.font;
        }


        public static float GetFontSize(this TMPro.TextMeshPro textMesh)
        {
            return textMesh.fontSize;
        }

        public static void SetText(this TMPro.TextMeshPro textMesh, string text)
        {
            textMesh.text = text;
        }

        public static void SetText(this TMPro.TextMeshPro textMesh, chocoI18N_String chocoString, float? fontSize = null)
        {
            if (chocoString == null)
            {
                textMesh.text = string.Empty;
            }
            else
            {
                textMesh.font = chocoString.m_Font;
                textMesh.text = chocoString.m_String;

                if (fontSize.HasValue)
                {
                    textMesh.fontSize = fontSize.Value;
                }
            }
        }

        /// <summary>
        /// 하나의 텍스트에서 위치별로 다른 칼라값을 넣을 수 있다.
        /// 
        /// 사용법
        /// &lt;color:133,217,32&gt;텍스트&lt;/color&gt;
        /// </summary>
        public static void SetColouredText(this tk2dTextMesh textMesh, string text, Color baseCol)
        {
            // Example: "Hi <color:255,0,0>red</color>!" with a white base becomes "^CFFFFFFFFHi
            // ^CFF0000FFred^CFFFFFFFF!". The base code is put first, each closing tag switches
            // back to it, and each opening tag becomes its own code.
            Match m = s_regexColor.Match(text);
            if (m.Success)
            {
                textMesh.inlineStyling = true;
                textMesh.color = Color.white;

                int iRed = Mathf.FloorToInt(baseCol.r * 255f);
                int iGreen = Mathf.FloorToInt(baseCol.g * 255f);
                int iBlue = Mathf.FloorToInt(baseCol.b * 255f);

                string inlineColorStart = "^C" + iRed.ToString("X2") + iGreen.ToString("X2") + iBlue.ToString("X2") + "FF";

                text = inlineColorStart + text.Replace("</color>", inlineColorStart);

                // One pass per colour tag in the text: NextMatch steps to the next tag.
                for (; m.Success; m = m.NextMatch())
                {
                    // These groups come from the match on the original string. The opening tag is
                    // still present because only closing tags were rewritten. byte.Parse throws
                    // for a component above 255.
                    byte r = byte.Parse(m.Groups[2].Value);
                    byte g = byte.Parse(m.Groups[3].Value);
                    byte b = byte.Parse(m.Groups[4].Value);

                    inlineColorStart = "^C" + r.ToString("X2") + g.ToString("X2") + b.ToString("X2") + "FF";

                    // Replace swaps every copy of this exact tag, so a repeated tag is handled on
                    // its first pass.
                    text = text.Replace(m.Groups[1].Value, inlineColorStart);
                }

                textMesh.inlineStyling = true;
            }

            textMesh.text = text;
            textMesh.maxChars = text.Length;
            textMesh.Commit();
        }
    }
}
