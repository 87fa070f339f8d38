/*
 * Fades the sprite on the object "spritefade" to fully transparent at start; other scripts can
 * also start the static Fade coroutine to move its alpha toward any target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using LitJson;

//-------------------------------------------------
public class LittleMarket_fade2 : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(Fade(0, 1));
    }

    void Update()
    {

    }

    public static IEnumerator Fade(float target, int mode)
    {
        GameObject obj = GameObject.Find("spritefade");

        tk2dSprite sprt = obj.GetComponent<tk2dSprite>();
        Color color = sprt.color;

        // Alpha moves by 0.04 every 0.03 s and is clamped at target so the exact comparison can
        // end; going from 1 to 0 takes about 25 steps, at least 0.75 s.
        while (color.a != target)
        {
            if (color.a > target)
            {
                color.a -= 0.04f;
                if (color.a < target)
                {
                    color.a = target;
                }
            }
            else
            {
                color.a += 0.04f;
                if (color.a > target)
                {
                    color.a = target;
                }
            }
            sprt.color = color;
            yield return new WaitForSeconds(0.03f);
        }
    }
}
