/*
 * Runs the rotating options button on the title screen. Start picks the title sprite for the
 * current language; a language not listed leaves the sprite as it was. Each frame the button spins
 * at a speed that does not depend on frame rate. After the spin, input is ignored while
 * chocoChildSecurity is visible, move is 1 or options is 1. A click on the collider sets move and
 * options to 1, which blocks further clicks, slides the options bubble in and hides the plugin GUI
 * and the ad button.
 */
using UnityEngine;

public class LittleMarket_options_little : MonoBehaviour
{
	public GameObject objthis;
	public Vector3 rotate;
	public Camera m_ViewCamera;
	public RaycastHit hitInfo;
	public Ray ray;

	// Use this for initialization
	void Start () {
		objthis = gameObject;
		rotate = new Vector3(0,0,0);
		m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();

		GameObject obj;
		tk2dSprite sprt;

		obj = GameObject.Find("titre_littlemarket");

		sprt = obj.GetComponent<tk2dSprite>();

		switch(LittleMarket_languagetreatment.myLanguage)
		{
			case "English" :
				sprt.SetSprite("titre_en");
				break;
			case "French" :
				sprt.SetSprite("titre_fr");
				break;
			case "German" :
				sprt.SetSprite("titre_de");
				break;
			case "Spanish" :
				sprt.SetSprite("titre_es");
				break;
			case "Italian" :
				sprt.SetSprite("titre_it");
				break;
			case "Dutch" :
				sprt.SetSprite("titre_nl");
				break;
			case "Portuguese" :
				sprt.SetSprite("titre_pt");
				break;
		}

	}
	
	// Update is called once per frame
	void Update () {

		// Scaling by 60 keeps the speed at 2 degrees per 1/60 s. At 30 fps delta is 2, so each
		// frame turns the button 4 degrees.
		float delta = Time.deltaTime * 60;
		rotate.z -= 2f * delta;
		Quaternion eulers = Quaternion.Euler(rotate);
		// The rotation runs before the guards, so the button keeps spinning even while input is
		// blocked.
		objthis.transform.localRotation= eulers;
		// on verifie que chocoChildSecurity est actif !
		if (Dalberix.chocoChildSecurity.IsVisible())
		{
			return;
		}

// on ne fait rien si move est a 1
		if(MyProject.Common2.LittleMarket_globales2.move==1)
			return;

// on ne fait rien si options est a 1

		if(MyProject.Common2.LittleMarket_globales2.options==1)
			return;

		if(Input.GetMouseButtonDown ( 0 ))
		{
			ray = m_ViewCamera.ScreenPointToRay( Input.mousePosition );
			if(GetComponent<Collider>().Raycast(ray, out hitInfo, 1E+08f ))
			{
				LittleMarket_tools2.Play_sfx("clic_sfx");
				StartCoroutine(LittleMarket_fade_sub_menu.Fade(0.5f, 0f));

				// move is raised before the slide starts, so this and other scripts that check
				// move ignore clicks during the animation.
				MyProject.Common2.LittleMarket_globales2.move=1;
				// The slide speed uses the delta of the click frame only, so it is fixed for the
				// whole animation.
				StartCoroutine(LittleMarket_tools2.MoveSpriteXY("bulle_options_little_choix",-1.099f,-0.921f,24.0f*delta,true,false));
				// on leve le drapeau options
				MyProject.Common2.LittleMarket_globales2.options = 1;
				Dalberix.chocoPlugins.Instance().ShowGUI(false);
				Dalberix.chocoPub_Button.GetInstance().Show(false);

			}
		}

	}
}
