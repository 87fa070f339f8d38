/*
 * Help icon. A press on its collider, when move is 0, plays a click, puts
 * "bulle_options_little_choix" at (8.0, -0.921), sets move to 1 and slides
 * "bulle_options_little_aide1" to (-1.099, -0.921). It also shows "aide_fleched", hides
 * "aide_flecheg" and resets id_aide to 0.
 */
using UnityEngine;

public class LittleMarket_icone_aide : MonoBehaviour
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
    }

    void Update()
    {

        float delta = Time.deltaTime * 60;

        if (MyProject.Common2.LittleMarket_globales2.move == 1)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);

            if (GetComponent<Collider>().Raycast(ray, out hitInfo, 1e+08f) == true)
            {
                LittleMarket_tools2.Play_sfx("clic_sfx");

                LittleMarket_tools2.Place_objet("bulle_options_little_choix", 8.0f, -0.921f);

                // move is set before the slide starts, so from the next frame this icon, the
                // avatar and credits icons and the home button all ignore presses.
                MyProject.Common2.LittleMarket_globales2.move = 1;

                StartCoroutine(LittleMarket_tools2.MoveSpriteXY("bulle_options_little_aide1", -1.099f, -0.921f, 24.0f * delta, true, false));

                obj = GameObject.Find("aide_fleched");
                LittleMarket_Helper.SetVisible(obj, true);

                obj = GameObject.Find("aide_flecheg");
                LittleMarket_Helper.SetVisible(obj, false);

                MyProject.Common2.LittleMarket_globales2.id_aide = 0;
            }
        }
    }

}
