/*
 * Avatar icon. Start fills two labels from language keys, and each frame copies name_player into
 * "texte_name_little". A press on its collider, when move is 0, moves the choice bubble to (8.0,
 * -0.921), sets move and slides "bulle_options_little_avatar" in. It then calls
 * LittleMarket_savefile.Load and places "selection_avatar" over the object named "client" plus
 * avatar.
 */
using UnityEngine;

public class LittleMarket_icone_avatar : MonoBehaviour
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

        LittleMarket_tools2.Change_Texte_Texte("texte_choisis_little", LittleMarket_languagetreatment.GetTextWithKey("INTRO_TUTO4_AVATAR"));
        LittleMarket_tools2.Change_Texte_Texte("texte_2points_little", LittleMarket_languagetreatment.GetTextWithKey("INTRO_TUTO4_AVATAR_NAME"));
    }

    void Update()
    {

        float delta = Time.deltaTime * 60;

        // Runs before the move guard, so the name label is refreshed even while a slide is in
        // progress.
        LittleMarket_tools2.Change_Texte_Texte("texte_name_little", MyProject.Common2.LittleMarket_globales2.name_player);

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

                MyProject.Common2.LittleMarket_globales2.move = 1;

                StartCoroutine(LittleMarket_tools2.MoveSpriteXY("bulle_options_little_avatar", -1.099f, -0.921f, 24.0f * delta, true, false));

                LittleMarket_savefile.Load();

                obj = GameObject.Find("selection_avatar");
                vec = obj.transform.localPosition;
                // avatar is read after Load; for avatar 3 the marker goes to "client3", shifted by
                // 0.02 in x and 0.03 in y, keeping its own z.
                obj_src = GameObject.Find("client" + MyProject.Common2.LittleMarket_globales2.avatar);
                vec_src = obj_src.transform.localPosition;
                vec_src.x += 0.020f;
                vec_src.y += 0.030f;
                vec_src.z = vec.z;
                obj.transform.localPosition = vec_src;

            }
        }
    }

}
