/*
 * Lets the player drag a coin worth 1 onto an open hand to pay, or lift the top coin back out of
 * the hand. Two drag paths share mypickup and the one dragged object, piece1p. Update handles a
 * press on this object's own collider, and Verif_pieces_main handles a press on the top coin of
 * the p100 stack, which indexp1 points to. A release over mainouverte goes through verif_depasse,
 * which refuses an overpayment or, on an exact total, ends the payment. Statics in
 * LittleMarket_globales2 such as totaldollars, fl_test, test_monnaie and gagne tie this script to
 * the other coin scripts.
 */
using MyProject.Common2;
using System.Collections;
using UnityEngine;
public class LittleMarket_piece1 : MonoBehaviour
{
    public Camera m_ViewCamera;
    public RaycastHit hitInfo;
    public Ray ray; 
    /// <summary>
    /// The on-screen coin that follows the pointer; both drag paths move this same object.
    /// </summary>
    private GameObject objpiece;
    /// <summary>
    /// -1 while nothing is dragged and 1 while piece1p follows the pointer; both drag paths read
    /// and write it.
    /// </summary>
    private long mypickup;

    void Start()
    {
        m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
        objpiece=GameObject.Find("piece1p");
		mypickup = -1;
	}

    void Update()
    {
        // While a popup is open, no drag starts, moves or ends, and a held coin stays where it is.
        if (LittleMarket_globales2.popup == 1)
        {
            return;
        }
        // Runs before the checks below, so in a frame where it picks up or drops a coin mypickup
        // has already changed, and this method neither starts a second drag nor handles the same
        // release twice.
        Verif_pieces_main();

        if(mypickup==-1)
		{
			if(Input.GetMouseButtonDown(0))
            {
                // test_monnaie stays 1 from verif_depasse until Bulle_off ends, so no coin can be
                // taken while the bubble shows.
                if(LittleMarket_globales2.test_monnaie==1)
                {
                    return;
                }
				ray = m_ViewCamera.ScreenPointToRay (Input.mousePosition);
                if (GetComponent<Collider>().Raycast(ray, out hitInfo, 100000000))
				{
					mypickup=1;
					SetPosition (Input.mousePosition.x, Input.mousePosition.y);
				}
			}
		}
		else if(Input.GetMouseButtonUp(0))
        {
			ray = m_ViewCamera.ScreenPointToRay (Input.mousePosition);
            if (mypickup!=-1)
			{
				mypickup=-1;
                if(LittleMarket_tools2.Test_Collision("mainouverte")==1)
                {
                    // True means this coin would overpay, so the totals and the stack stay as they
                    // are; verif_depasse has already started moving piece1p away.
                    if (verif_depasse(1))
                    {
                        LittleMarket_tools2.Play_sfx("sfx_right_change");
                        return;
                    }
                    LittleMarket_tools2.Play_sfx("sfx_payment_coin");
                    long i = LittleMarket_globales2.indexp1;
                    // Only slots 0 to 4 are drawn. With indexp1 at 2, slot 3 goes to (target1[6],
                    // target1[7]) under bras. Once the stack is full, or after gagne is set, only
                    // the count grows.
                    if (i<4 && LittleMarket_globales2.gagne == 0)
                    {
                        i++;
                        LittleMarket_globales2.indexp1++;
                        
                        Vector3 poss = LittleMarket_globales2.p100[LittleMarket_globales2.indexp1].transform.localPosition;
                        poss.x = LittleMarket_tools2.target1[(int)i * 2];
                        poss.y = LittleMarket_tools2.target1[(int)i * 2 + 1];
                        LittleMarket_globales2.p100[LittleMarket_globales2.indexp1].transform.localPosition = poss;
                        LittleMarket_globales2.p100[LittleMarket_globales2.indexp1].transform.parent = GameObject.Find("bras").transform;
                    }
                    else
                    {
                        LittleMarket_globales2.indexp1++;
                    }
                    
                    LittleMarket_globales2.fl_test = 0;
                    // Adds the coin to the money given, takes it off the amount due, and refreshes
                    // both labels in the current language's currency.
                    LittleMarket_globales2.totaldollars += 1;
                    LittleMarket_tools2.Change_Texte("totaldollars", LittleMarket_globales2.totaldollars, LittleMarket_tools2.monaie[LittleMarket_globales2.language], "");
                    LittleMarket_globales2.prix_marchandises -= 1;
                    LittleMarket_tools2.Change_Texte("prixmarchandises", LittleMarket_globales2.prix_marchandises, LittleMarket_tools2.monaie[LittleMarket_globales2.language], "");
                    LittleMarket_tools2.Place_objet("piece1p", 4, 4);
                }
                else
                {
                    // A drop outside the hand adds nothing. A coin lifted from the hand keeps the
                    // 1 deducted when it was lifted.
                    LittleMarket_tools2.Place_objet("piece1p", 4, 4);
                    LittleMarket_globales2.fl_test = 0;
                }
			}
		}
		else
		{
			SetPosition(Input.mousePosition.x, Input.mousePosition.y);
		}
	}

	/// <summary>
	/// Maps a screen pixel to coordinates centred on the screen, with x from -aspect to aspect and
	/// y from -1 to 1. At 1920x1080 with the pointer at (1440, 810): x = 3.556*480/1920 = 0.889, y
	/// = 2*270/1080 = 0.5, and z is fixed at -16.1.
	/// </summary>
	void SetPosition(float x,float y)
	{
        Vector3 v3;
        float width = Screen.width;
        float height = Screen.height;
        float aspect = width / height;

        x -= (width / 2);
        y -= (height / 2);
        v3.x = (((aspect * 2) * x) / width);
        v3.y = ((2 * y) / height);
        v3.z = -16.1f;

        objpiece.transform.localPosition = v3;
	}





    void Verif_pieces_main()
    {
        // A negative index means the hand holds no coin of this kind.
        if (LittleMarket_globales2.indexp1 < 0)
        {
            return;
        }
        // Scales a speed tuned for 60 fps: 1 at 60 fps, 2 at 30 fps.
        float delta = Time.deltaTime * 60.0f;

        GameObject piecemain;

        // Indices above 4 count coins that are not drawn, so p100[4] is the touch target.
        if (LittleMarket_globales2.indexp1 < 5)
        {
            piecemain = LittleMarket_globales2.p100[LittleMarket_globales2.indexp1];
        }
        else
        {
            piecemain = LittleMarket_globales2.p100[4];
        }




        if (mypickup == -1)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (LittleMarket_globales2.test_monnaie == 1)
                {
                    return;
                }
                ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
                if (piecemain.GetComponent<Collider>().Raycast(ray, out hitInfo, 100000000))
                {
                    // fl_test is shared by every coin and note, so only one can be lifted from
                    // the hand until a drop resets it.
                    if(LittleMarket_globales2.fl_test==0)
                    {
                        LittleMarket_globales2.fl_test = 1;
                        if (LittleMarket_globales2.indexp1 < 5) piecemain.transform.parent = null;

                        // Lifting a coin takes its value back: money given drops by 1 and the
                        // amount due rises by 1.
                        LittleMarket_globales2.totaldollars -= 1;
                        LittleMarket_tools2.Change_Texte("totaldollars", LittleMarket_globales2.totaldollars, LittleMarket_tools2.monaie[LittleMarket_globales2.language], "");
                        LittleMarket_globales2.prix_marchandises +=1;
                        LittleMarket_tools2.Change_Texte("prixmarchandises", LittleMarket_globales2.prix_marchandises, LittleMarket_tools2.monaie[LittleMarket_globales2.language], "");                    
                        mypickup = 1;
                        SetPosition(Input.mousePosition.x, Input.mousePosition.y);
                        // Above five coins the top one isn't drawn, so only the count drops.
                        // Otherwise the drawn coin slides to (-4, -4) first.
                        if (LittleMarket_globales2.indexp1 > 4)
                        {
                            LittleMarket_globales2.indexp1--;
                        }
                        else
                        {
                            StartCoroutine(LittleMarket_tools2.MoveSpriteXY_obj(LittleMarket_globales2.p100[LittleMarket_globales2.indexp1], -4, -4, (96 * delta), false, false));
                            LittleMarket_globales2.indexp1--;
                        }
                    }
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
            if (mypickup != -1)
            {
                mypickup = -1;
                if (LittleMarket_tools2.Test_Collision("mainouverte") == 1)
                {
                    if (verif_depasse(1))
                    {
                        LittleMarket_tools2.Play_sfx("sfx_right_change");
                        return;
                    }
                    LittleMarket_tools2.Play_sfx("sfx_payment_coin");
                    long i = LittleMarket_globales2.indexp1;
                    if (i < 4 && LittleMarket_globales2.gagne == 0)
                    {
                        i++;
                        LittleMarket_globales2.indexp1++;

                        Vector3 poss = LittleMarket_globales2.p100[LittleMarket_globales2.indexp1].transform.localPosition;
                        poss.x = LittleMarket_tools2.target1[(int)i * 2];
                        poss.y = LittleMarket_tools2.target1[(int)i * 2 + 1];
                        LittleMarket_globales2.p100[LittleMarket_globales2.indexp1].transform.localPosition = poss;
                        LittleMarket_globales2.p100[LittleMarket_globales2.indexp1].transform.parent = GameObject.Find("bras").transform;
                    }
                    else
                    {
                        LittleMarket_globales2.indexp1++;
                    }
                    LittleMarket_globales2.fl_test = 0;
                    LittleMarket_globales2.totaldollars += 1;
                    LittleMarket_tools2.Change_Texte("totaldollars", LittleMarket_globales2.totaldollars, LittleMarket_tools2.monaie[LittleMarket_globales2.language], "");
                    LittleMarket_globales2.prix_marchandises -= 1;
                    LittleMarket_tools2.Change_Texte("prixmarchandises", LittleMarket_globales2.prix_marchandises, LittleMarket_tools2.monaie[LittleMarket_globales2.language], "");
                    LittleMarket_tools2.Place_objet("piece1p", 4, 4);
                }
                else
                {
                    LittleMarket_tools2.Place_objet("piece1p", 4, 4);
                    LittleMarket_globales2.fl_test = 0;
                }
            }
        }
        else
        {
            SetPosition(Input.mousePosition.x, Input.mousePosition.y);
        }
   }

    /// <summary>
    /// Both sides are rounded to cents before comparing. With prix_a_payer 3.5, totaldollars 2.5
    /// plus 1 gives 3.5 and ends the payment, while totaldollars 3 gives 4 and is refused. Returns
    /// true only when the coin is refused; on an exact match it returns false, so the caller still
    /// counts the coin.
    /// </summary>
    public bool verif_depasse(float somme)
    {
        float delta = Time.deltaTime * 60.0f;

        string rappel = LittleMarket_languagetreatment.GetTextWithKey("SELLER_payment_reminder");
        string aurevoir = LittleMarket_languagetreatment.GetTextWithKey("SELLER_payment_bye");

        float apayer = Mathf.Round((LittleMarket_globales2.prix_a_payer * 100)) / 100;
        float avantvalue = Mathf.Round(((LittleMarket_globales2.totaldollars + somme) * 100)) / 100;      



        if (avantvalue > apayer)
        {
            LittleMarket_globales2.test_monnaie = 1;
            StartCoroutine(Bulle_on(rappel, 2));
            StartCoroutine(LittleMarket_tools2.MoveSpriteXY("piece1p", 4.049f, -0.071f, (12 * delta), true, false));
            return true;
        }
        else if (avantvalue == apayer)
        {
            // With gagne at 1, the caller skips drawing this last coin in the hand.
            LittleMarket_globales2.gagne = 1;
            LittleMarket_globales2.test_monnaie = 1;
            StartCoroutine(Bulle_on(aurevoir, 2));
            StartCoroutine(LittleMarket_tools2.MoveSpriteXY("piece1p", 4.049f, -0.071f, (96 * delta), false, false));
            Rammasse_argent();

            LittleMarket_tools2.Play_sfx("sfx_new");
            return false;
        }
        return false;
    }

    /// <summary>
    /// Fades the bubble in from its current alpha by 0.08 every 0.03 s: from 0 it takes 13 steps,
    /// about 0.39 s. It then holds for time seconds and starts Bulle_off. The text is black and
    /// shares the bubble's alpha.
    /// </summary>
    IEnumerator Bulle_on(string texte, int time = 0)
    {
        GameObject obj = GameObject.Find("bulle");
        tk2dSprite sprt=obj.GetComponent<tk2dSprite>();
        Color color = sprt.color;
        GameObject objt = GameObject.Find("textbulle");
        tk2dTextMesh textmesh = objt.GetComponent<tk2dTextMesh>();
        Color colort = color;
        colort.r = 0.0f;
        colort.g = 0.0f;
        colort.b = 0.0f;
        float target = 1.0f;
        objt.GetComponent<tk2dTextMesh>().text = texte;
        objt.GetComponent<tk2dTextMesh>().Commit();

        while (color.a != target)
        {
            if (color.a > target)
            {
                color.a -= 0.08f;
                // Clamping to the target lets the exact != test end the loop instead of stepping
                // past 1.
                if (color.a < target)
                {
                    color.a = target;
                }
            }
            else
            {
                color.a += 0.08f;
                if (color.a > target)
                {
                    color.a = target;
                }
            }

            sprt.color = color;

            colort.a = color.a;
            textmesh.color = colort;
            textmesh.Commit();

            yield return new WaitForSeconds(0.03f);
        }
		if (time != 0) {
			yield return new WaitForSeconds (time);
		}
		StartCoroutine(Bulle_off());
    }

    /// <summary>
    /// Fades the bubble out by 0.04 per step, 25 steps from full, then clears test_monnaie so coins
    /// can be taken again.
    /// </summary>
    IEnumerator Bulle_off()
    {
        GameObject obj = GameObject.Find("bulle");
        tk2dSprite sprt = obj.GetComponent<tk2dSprite>();
        Color color = sprt.color;
        GameObject objt = GameObject.Find("textbulle");
        tk2dTextMesh textmesh = objt.GetComponent<tk2dTextMesh>();
        Color colort = color;
        colort.r = 0.0f;
        colort.g = 0.0f;
        colort.b = 0.0f;
        float target = 0.0f;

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

            colort.a = color.a;
            textmesh.color = colort;
            textmesh.Commit();
            yield return new WaitForSeconds(0.03f);
        }
		LittleMarket_globales2.test_monnaie = 0;
    }
	
	/// <summary>
	/// Hides the open hand, snaps the closed hand to (-0.962, -0.247) and slides it back to where
	/// it was, then sets fl_porte_monnaie to 1.
	/// </summary>
	void Rammasse_argent()
	{
		float delta = Time.deltaTime * 60.0f;
		GameObject obj = GameObject.Find("mainouverte");
		LittleMarket_Helper.SetVisible(obj,false);
		obj = GameObject.Find("mainfermee");
		Vector3 p=obj.transform.localPosition;
		Vector3 save=p;
		p.x=-0.962f;
		p.y=-0.247f;
        obj.transform.localPosition = p;
        StartCoroutine(LittleMarket_tools2.MoveSpriteXY("mainfermee", save.x ,save.y, 4*delta, true, false));
        LittleMarket_globales2.fl_porte_monnaie = 1;
	}

 


}
