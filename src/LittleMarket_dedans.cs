/*
 * Shows and swings the object "caba" and, when this object's collider is pressed, flies the fruits
 * on the scale toward one point. On each frame with Mode_Game at 0, "caba" is hidden while the
 * shared fruits count is negative; otherwise it is shown and rocked about its z axis between about
 * -8 and +8 degrees. A press, unless fl_payer or Flags is 1, detaches the objects fruits_0 to
 * fruits_9, renames them toto0 to toto9 and animates them. It then sets fruits, nb_fruits and
 * balance to -1 and calls the shared tools. The four state_game cases differ only in the offset
 * added to balance to form id.
 */
using UnityEngine;

using System;
using LitJson;

public class LittleMarket_dedans : MonoBehaviour
{

    /// <summary>
    /// Swing direction, shared by every instance because it is static: 0 turns z upward until it
    /// passes 8, and 1 turns it downward until it drops below -8.
    /// </summary>
    public static int fl = 0;

    /// <summary>
    /// Euler angles applied to caba; only z ever changes, so caba turns about its own z axis.
    /// </summary>
    public Vector3 vect;
    public Camera m_ViewCamera;
    public RaycastHit hitInfo;
    public Ray ray;
    public GameObject obj_balance;
    public GameObject obj_cherche;
    public GameObject obj_toto;
    public GameObject obj_clone;

    // Use this for initialization
    void Start()
    {
        // Needs a scene object named "Camera"; its camera turns the mouse position into the ray
        // tested in Update.
        m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();

        GameObject obj = GameObject.Find("caba");
        // Hidden at start; Update shows it again on the first frame where Mode_Game is 0 and
        // fruits is not negative.
        LittleMarket_Helper.SetVisible(obj, false);

        vect.x = 0;
        vect.y = 0;
        vect.z = 0;

    }

    void Update()
    {

        GameObject obj;
        Vector3 vs;
        Vector3 vs2;

        obj = GameObject.Find("caba");
        // Scales per-frame steps to a 60 fps rate: delta is about 1 at 60 fps and about 2 at 30
        // fps, so the swing keeps the same speed over time.
        float delta = Time.deltaTime * 60;

        // Returns before any visibility change, so in any other mode caba keeps whatever
        // visibility it last had and presses are ignored.
        if (MyProject.Common2.LittleMarket_globales2.Mode_Game >= 1)
        {
            return;
        }

        // After a press sets fruits to -1, the next frame lands here and keeps caba hidden until
        // fruits becomes 0 or more.
        if (MyProject.Common2.LittleMarket_globales2.fruits < 0)
        {
            LittleMarket_Helper.SetVisible(obj, false);
            return;
        }
        else
        {
            LittleMarket_Helper.SetVisible(obj, true);
        }

        // Moves 1.5 degrees per delta, and the limit is tested after the step, so z overshoots by
        // up to one step; for example, at 60 fps from 0 it reaches 9 on the sixth frame before
        // turning back.
        switch (fl)
        {
            case 0:
                vect.z += (1.5f * delta);
                if (vect.z > 8)
                {
                    fl = 1;
                }
                break;
            case 1:
                vect.z -= (1.5f * delta);
                if (vect.z < -8)
                {
                    fl = 0;
                }
                break;
        }

        Quaternion rotation = Quaternion.Euler(vect);
        obj.transform.localRotation = rotation;

        // These checks come after the swing, so caba keeps rocking while fl_payer or Flags is 1;
        // only the press handling is skipped.
        if (MyProject.Common2.LittleMarket_globales2.fl_payer == 1)
        {
            return;
        }

        if (MyProject.Common2.LittleMarket_globales2.Flags == 1)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);

            // Tests the ray against this object's collider only, with an effectively unlimited
            // distance, so presses elsewhere are ignored.
            if (GetComponent<Collider>().Raycast(ray, out hitInfo, 1e+08f) == true)
            {
                // Flight speed for the first fruit found. Each fruit found lowers it by 0.8, so
                // found fruits get 9, 8.2, 7.4 and so on, times delta.
                float vt = 9.0f;
                // Rotation given to the fruits: z starts at 0 and grows by 100 degrees per fruit
                // found.
                vs.x = 0;
                vs.y = 0;
                vs.z = 0;

                // Common scale given to every moved fruit.
                vs2.x = 0.6f;
                vs2.y = 0.6f;
                vs2.z = 1.0f;

                long i;

                // Clears fruit left from the previous tap, whatever slots are empty.
                LittleMarket_tools2.clear_toto();

                // The sound and the clearing run before the switch, so a state_game outside 1 to 4
                // still plays the sound but moves nothing and leaves the globals unchanged.
                LittleMarket_tools2.Play_sfx("sfx_go_basket");
                switch (MyProject.Common2.LittleMarket_globales2.state_game)
                {
                    case 1:
                        // HASARD
                        MyProject.Common2.LittleMarket_globales2.id = MyProject.Common2.LittleMarket_globales2.balance;
                        for (i = 0; i < 10; i++)
                        {
                            // Missing slots are skipped and neither lower vt nor turn vs.
                            obj_balance = GameObject.Find("fruits_" + i);
                            if (obj_balance != null)
                            {
                                // Detaching keeps the world position, so from here localPosition
                                // is in world space and the fruit no longer follows its former
                                // parent.
                                obj_balance.transform.parent = null;
                                // The new name takes the object out of the fruits_ search on later
                                // presses, and it is the name passed to MoveSpriteXY below.
                                obj_balance.name = "toto" + i;

                                Vector3 vr;
                                vr = obj_balance.transform.localPosition;
                                // Gives each slot its own depth: slot 0 gets -13.05 and slot 9
                                // gets -13.14.
                                vr.z = -13.05f - (i / 100.0f);
                                obj_balance.transform.localPosition = vr;

                                obj_balance.transform.localScale = vs2;
                                Quaternion rx = Quaternion.Euler(vs);
                                obj_balance.transform.localRotation = rx;
                                // Starts one coroutine per fruit, all heading toward (0.791,
                                // 0.804); the speed is fixed at start from this frame's delta.
                                StartCoroutine(LittleMarket_tools2.MoveSpriteXY("toto" + i, 0.791f, 0.804f, vt * delta, true, false));

                                vt -= 0.8f;
                                vs.z = vs.z + 100.0f;
                            }
                        }

                        // A negative fruits count makes the next frame hide caba and skip all
                        // input until a new count is set.
                        MyProject.Common2.LittleMarket_globales2.fruits = -1;
                        MyProject.Common2.LittleMarket_globales2.nb_fruits = -1;
                        MyProject.Common2.LittleMarket_globales2.balance = -1;
                        // These calls run after id is set and after the fruits have been detached
                        // and renamed.
                        LittleMarket_tools2.Clear_target_balance();
                        MyProject.Common2.LittleMarket_globales2.panier = 1;
                        LittleMarket_tools2.Place_objet("payer", -1.435f, -0.073f);
                        LittleMarket_tools2.Ajoute_a_la_liste();
                        LittleMarket_tools2.Clear_poids();
                        break;
                    // Same steps as case 1; only the id offset of 15 differs.
                    case 2:
                        // PORTION
                        MyProject.Common2.LittleMarket_globales2.id = 15 + MyProject.Common2.LittleMarket_globales2.balance;
                        for (i = 0; i < 10; i++)
                        {
                            obj_balance = GameObject.Find("fruits_" + i);
                            if (obj_balance != null)
                            {
                                obj_balance.transform.parent = null;
                                obj_balance.name = "toto" + i;

                                Vector3 vr;
                                vr = obj_balance.transform.localPosition;
                                vr.z = -13.05f - (i / 100.0f);
                                obj_balance.transform.localPosition = vr;

                                obj_balance.transform.localScale = vs2;
                                Quaternion rx = Quaternion.Euler(vs);
                                obj_balance.transform.localRotation = rx;
                                StartCoroutine(LittleMarket_tools2.MoveSpriteXY("toto" + i, 0.791f, 0.804f, vt * delta, true, false));

                                vt -= 0.8f;
                                vs.z = vs.z + 100.0f;
                            }
                        }

                        MyProject.Common2.LittleMarket_globales2.fruits = -1;
                        MyProject.Common2.LittleMarket_globales2.nb_fruits = -1;
                        MyProject.Common2.LittleMarket_globales2.balance = -1;
                        LittleMarket_tools2.Clear_target_balance();
                        MyProject.Common2.LittleMarket_globales2.panier = 1;
                        LittleMarket_tools2.Place_objet("payer", -1.435f, -0.073f);
                        LittleMarket_tools2.Ajoute_a_la_liste();
                        LittleMarket_tools2.Clear_poids();
                        break;
                    // Same steps, with an id offset of 30.
                    case 3:
                        // UNITAIRE
                        MyProject.Common2.LittleMarket_globales2.id = 30 + MyProject.Common2.LittleMarket_globales2.balance;
                        for (i = 0; i < 10; i++)
                        {
                            obj_balance = GameObject.Find("fruits_" + i);
                            if (obj_balance != null)
                            {
                                obj_balance.transform.parent = null;
                                obj_balance.name = "toto" + i;

                                Vector3 vr;
                                vr = obj_balance.transform.localPosition;
                                vr.z = -13.05f - (i / 100.0f);
                                obj_balance.transform.localPosition = vr;

                                obj_balance.transform.localScale = vs2;
                                Quaternion rx = Quaternion.Euler(vs);
                                obj_balance.transform.localRotation = rx;
                                StartCoroutine(LittleMarket_tools2.MoveSpriteXY("toto" + i, 0.791f, 0.804f, vt * delta, true, false));

                                vt -= 0.8f;
                                vs.z = vs.z + 100.0f;
                            }
                        }

                        MyProject.Common2.LittleMarket_globales2.fruits = -1;
                        MyProject.Common2.LittleMarket_globales2.nb_fruits = -1;
                        MyProject.Common2.LittleMarket_globales2.balance = -1;
                        LittleMarket_tools2.Clear_target_balance();
                        MyProject.Common2.LittleMarket_globales2.panier = 1;
                        LittleMarket_tools2.Place_objet("payer", -1.435f, -0.073f);
                        LittleMarket_tools2.Ajoute_a_la_liste();
                        LittleMarket_tools2.Clear_poids();
                        break;
                    // Same steps, with an id offset of 45.
                    case 4:
                        // IMPOSE
                        MyProject.Common2.LittleMarket_globales2.id = 45 + MyProject.Common2.LittleMarket_globales2.balance;
                        for (i = 0; i < 10; i++)
                        {
                            obj_balance = GameObject.Find("fruits_" + i);
                            if (obj_balance != null)
                            {
                                obj_balance.transform.parent = null;
                                obj_balance.name = "toto" + i;

                                Vector3 vr;
                                vr = obj_balance.transform.localPosition;
                                vr.z = -13.05f - (i / 100.0f);
                                obj_balance.transform.localPosition = vr;

                                obj_balance.transform.localScale = vs2;
                                Quaternion rx = Quaternion.Euler(vs);
                                obj_balance.transform.localRotation = rx;
                                StartCoroutine(LittleMarket_tools2.MoveSpriteXY("toto" + i, 0.791f, 0.804f, vt * delta, true, false));

                                vt -= 0.8f;
                                vs.z = vs.z + 100.0f;
                            }
                        }

                        MyProject.Common2.LittleMarket_globales2.fruits = -1;
                        MyProject.Common2.LittleMarket_globales2.nb_fruits = -1;
                        MyProject.Common2.LittleMarket_globales2.balance = -1;
                        LittleMarket_tools2.Clear_target_balance();
                        MyProject.Common2.LittleMarket_globales2.panier = 1;
                        LittleMarket_tools2.Place_objet("payer", -1.435f, -0.073f);
                        LittleMarket_tools2.Ajoute_a_la_liste();
                        LittleMarket_tools2.Clear_poids();
                        break;
                }
            }
        }
    }
}
