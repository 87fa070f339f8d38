/*
 * Fades the sprite on "spritefade_general" to transparent at start. The static Fade coroutine is
 * also started by the home button with target 1; it first waits the given delay and then steps
 * alpha toward target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using LitJson;

//-------------------------------------------------
public class LittleMarket_fade_general2 : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(Fade(0, 0));
    }

    void Update()
    {

    }

    public static IEnumerator Fade(float target, float time)
    {
        GameObject obj = GameObject.Find("spritefade_general");

        tk2dSprite sprt = obj.GetComponent<tk2dSprite>();
        // The colour is read once, so two Fade coroutines running on this sprite at the same time
        // each step their own copy and overwrite each other's writes.
        Color color = sprt.color;

        if (time != 0)
        {
            yield return new WaitForSeconds(time);
        }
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
