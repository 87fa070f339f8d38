/*
 * Credits icon. A press on its collider, when move is 0, resets the "texte_credits" text to y
 * 0.026, sets credits_en_cours to 1 and credits_fini to 0, and slides the credits bubble in. From
 * then on, each frame shows the text and scrolls it up, setting credits_fini once y passes 2.75.
 * This script never clears credits_en_cours.
 */
using UnityEngine;

public class LittleMarket_icone_credits : MonoBehaviour
{

    public GameObject objthis;
    public GameObject obj;
    public GameObject obj_src;
    public Vector3 vec;
    public Vector3 vec_src;
    public Vector3 vec_select;
    public Camera m_ViewCamera;
    public RaycastHit hitInfo;
    public Ray ray;

    // Use this for initialization
    void Start()
    {
        objthis = this.gameObject;
        m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();

        obj = GameObject.Find("texte_credits");
        LittleMarket_Helper.SetVisible(obj, false);
    }

    void Update()
    {

        float delta = Time.deltaTime * 60;

        // The guard comes before the scroll, so the credits stop moving while move is 1.
        if (MyProject.Common2.LittleMarket_globales2.move == 1)
        {
            return;
        }

        if (MyProject.Common2.LittleMarket_globales2.credits_en_cours == 1)
        {
            obj = GameObject.Find("texte_credits");
            LittleMarket_Helper.SetVisible(obj, true);
            vec = obj.transform.localPosition;
            // At 0.004 per delta, going from 0.026 to past 2.75 takes about 681 steps, roughly 11
            // s at 60 fps.
            vec.y = vec.y + 0.004f * delta;
            obj.transform.localPosition = vec;
            if (vec.y > 2.75)
            {
                MyProject.Common2.LittleMarket_globales2.credits_fini = 1;
            }
            // Returning here ignores presses while the credits run.
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);

            if (GetComponent<Collider>().Raycast(ray, out hitInfo, 1e+08f) == true)
            {
                LittleMarket_tools2.Play_sfx("clic_sfx");

                obj = GameObject.Find("texte_credits");
                vec = obj.transform.localPosition;
                vec.y = 0.026f;
                obj.transform.localPosition = vec;
                MyProject.Common2.LittleMarket_globales2.credits_en_cours = 1;
                MyProject.Common2.LittleMarket_globales2.credits_fini = 0;

                LittleMarket_tools2.Place_objet("bulle_options_little_choix", 8.0f, -0.921f);

                MyProject.Common2.LittleMarket_globales2.move = 1;

                StartCoroutine(LittleMarket_tools2.MoveSpriteXY("bulle_options_little_credits", -1.099f, -0.921f, 24.0f * delta, true, false));
            }
        }
    }

}
