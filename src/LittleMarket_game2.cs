/*
 * Button for game mode 1. Releasing over its collider sets Mode_Game to 1, fades fade_menu to
 * opaque, flags the level as loading and hides the ad button, plugin GUI and banner. When the fade
 * sprite's alpha reaches 1, Update loads "fruitsmarket".
 */
using UnityEngine;

using LitJson;

public class LittleMarket_game2 : MonoBehaviour
{

    public Camera m_ViewCamera;
    public RaycastHit hitInfo;
    public Ray ray;
    public int nextlevel;

    // Use this for initialization
    void Start()
    {
        m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();

        nextlevel = 0;
    }

    void Update()
    {
        if (Dalberix.chocoChildSecurity.IsVisible())
        {
            return;
        }
        
        if (Dalberix.chocoPopupManager.GetInstance().IsOpen())
        {
            return;
        }
        
        if (MyProject.Common2.LittleMarket_globales2.options == 1)
        {
            return;
        }

        // nextlevel is set only by a press, and it is cleared before loading, so this object
        // requests the load once.
        if (nextlevel == 1)
        {
            GameObject l_oObj = GameObject.Find("fade_menu");
            tk2dSprite l_oSpriteRend = l_oObj.GetComponent<tk2dSprite>();
            if (l_oSpriteRend.color.a >= 1)
            {
                nextlevel = 0;
                Application.LoadLevel("fruitsmarket");
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);

            if (GetComponent<Collider>().Raycast(ray, out hitInfo, 1e+08f) == true)
            {
                LittleMarket_tools2.Play_sfx("clic_sfx");
                // With Mode_Game at 1, LittleMarket_dedans returns at the top of its Update, so
                // its basket neither swings nor takes presses.
                MyProject.Common2.LittleMarket_globales2.Mode_Game = 1;

                StartCoroutine(LittleMarket_fade_menu.Fade(1.0f, 0.0f));
                nextlevel = 1;
                
                LittleMarket_init_market.s_bLoadingLevel = true;
                
                Dalberix.chocoPub_Button.GetInstance().Show(false);
                Dalberix.chocoPlugins.Instance().ShowGUI(false);
                Dalberix.chocoPub.GetInstance().Banner_Hide();
            }
        }
    }
}
