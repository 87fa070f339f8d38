/*
 * Fades the sprite on "fade_menu" to transparent when the scene starts. After an optional delay,
 * the static Fade steps alpha by 0.04 every 0.03 s toward target. The game-mode buttons start it
 * with target 1 and load the next scene once alpha reaches 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using LitJson;

//-------------------------------------------------
public class LittleMarket_fade_menu : MonoBehaviour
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
        GameObject obj = GameObject.Find("fade_menu");

        tk2dSprite sprt = obj.GetComponent<tk2dSprite>();
        Color color = sprt.color;

        // A time of 0 skips the wait.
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
