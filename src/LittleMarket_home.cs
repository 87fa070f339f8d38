/*
 * Home button that leaves for the "Title" scene in two presses. A first press on its collider
 * slides "home" by -0.15 in x. A second press slides it back, fades spritefade_general to opaque
 * and resets shared globals; once that fade is complete, coShowPub shows an interstitial ad and
 * loads Title after the ad closes. A press that misses the collider calls close_home, and no input
 * is read while move, options or fl_payer is 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LittleMarket_home : MonoBehaviour
{

    public Camera m_ViewCamera;
    public int nextlevel;
    /// <summary>
    /// Press counter that cycles 1, 2, 1. Because it is static, it keeps its value across scene
    /// loads, so after a return from Title a press takes it from 2 to 3, which wraps to 1.
    /// </summary>
    public static int nb_touch = 0;

    //-------------------------------------------------
    // Use this for initialization
    void Start()
    {
        m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
        nextlevel = 0;
    }

    //-------------------------------------------------
    void Update()
    {

        RaycastHit hitInfo;
        Ray ray;
        float delta = Time.deltaTime * 60;

        // Each press sets move to 1, and this guard drops input until move is 0 again.
        if (MyProject.Common2.LittleMarket_globales2.move == 1)
        {
            return;
        }

        if (MyProject.Common2.LittleMarket_globales2.options == 1)
        {
            return;
        }

        if (MyProject.Common2.LittleMarket_globales2.fl_payer == 1)
        {
            return;
        }

        // Returns while waiting, so no press is handled during the fade; coShowPub is started once
        // because nextlevel is cleared first.
        if (nextlevel == 1)
        {
            GameObject l_oObj = GameObject.Find("spritefade_general");
            tk2dSprite l_oSpriteRend = l_oObj.GetComponent<tk2dSprite>();
            if (l_oSpriteRend.color.a >= 1)
            {
                nextlevel = 0;
                StartCoroutine(coShowPub());
            }
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);

            if (GetComponent<Collider>().Raycast(ray, out hitInfo, 1e+08f) == true)
            {
                nb_touch++;
                if (nb_touch > 2)
                {
                    nb_touch = 1;
                }

                switch (nb_touch)
                {
                    case 1:
                        LittleMarket_tools2.Play_sfx("clic_sfx");
                        MyProject.Common2.LittleMarket_globales2.move = 1;
                        StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("home", -0.15f, 0.0f, 8 * delta));
                        break;
                    case 2:
                        LittleMarket_tools2.Play_sfx("clic_sfx");
                        MyProject.Common2.LittleMarket_globales2.move = 1;
                        StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("home", 0.15f, 0.0f, 8 * delta));
                        StartCoroutine(LittleMarket_fade_general2.Fade(1.0f, 0.0f));
                        MyProject.Common2.LittleMarket_globales2.state_tirette_menu = 0;
                        nextlevel = 1;

                        LittleMarket_tools2.Clear_Coches();

                        // Before leaving for Title, payment, flags, list, pickup and popup state
                        // are cleared and valide_marchands[0] is set to 1.
                        MyProject.Common2.LittleMarket_globales2.fl_payer = 0;
                        MyProject.Common2.LittleMarket_globales2.Flags = 0;
                        MyProject.Common2.LittleMarket_globales2.liste = 0;
                        MyProject.Common2.LittleMarket_globales2.fl_pickup = 0;
                        MyProject.Common2.LittleMarket_globales2.valide_marchands[0] = 1;
                        MyProject.Common2.LittleMarket_globales2.popup = 0;

                        break;
                }
            }
            else
            {
                // Runs on any press that misses this collider, including presses on other objects.
                LittleMarket_tools2.close_home();
            }
        }
    }

    System.Collections.IEnumerator coShowPub()
    {
        // Yields one frame after asking for the ad before the first visibility check, then polls
        // every frame.
        Dalberix.chocoPub.GetInstance().Interstitial_Show("BACK");
        yield return null;
        // Wait until interstitial is gone
        while (Dalberix.chocoPub.GetInstance().Interstitial_isVisible())
        {
            yield return null;
        }
        
        Application.LoadLevel("Title");
    }
}
