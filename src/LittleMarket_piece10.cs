/*
 * Handles dragging a coin worth 0.1 onto the open hand and lifting the top one back out, through
 * the p010 stack, the indexp010 counter and the target010 slot table. Update starts a drag from
 * this object's own collider, while Verif_pieces_main, run first each frame, starts one from the
 * coin on top of the hand. Both paths move piece10p and share mypickup, so only one of them
 * handles each release. Every accepted drop or lift changes totaldollars and prix_marchandises by
 * 0.1 and refreshes their labels. verif_depasse decides whether a drop overpays, matches the price
 * or simply adds to it.
 */
using MyProject.Common2;
using System.Collections;
using UnityEngine;
public class LittleMarket_piece10 : MonoBehaviour
{
    public Camera m_ViewCamera;
    public RaycastHit hitInfo;
    public Ray ray; 
    /// <summary>
    /// The dragged coin piece10p, moved by SetPosition whichever path started the drag.
    /// </summary>
    private GameObject objpiece;
    /// <summary>
    /// -1 when idle, 1 while a drag is in progress.
    /// </summary>
    private long mypickup;

    void Start()
    {
        m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
        objpiece=GameObject.Find("piece10p");
		mypickup = -1;
		
	}

    void Update()
    {
        // An open popup freezes all dragging, including a coin already held.
        if (LittleMarket_globales2.popup == 1)
        {
            return;
        }

        // Called first, so a pickup or drop it handles has already changed mypickup before the
        // checks below run.
        Verif_pieces_main();
        if (mypickup==-1)
		{
			if(Input.GetMouseButtonDown(0))
            {
                // A bubble is showing; new drags wait until Bulle_off clears test_monnaie.
                if(LittleMarket_globales2.test_monnaie==1)
                {
                    return;
                }
				ray = m_ViewCamera.ScreenPointToRay (Input.mousePosition);
                // Raycasts only against this object's collider, so presses elsewhere don't start a
                // drag here.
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
                // The drop counts only over the open hand.
                if(LittleMarket_tools2.Test_Collision("mainouverte")==1)
                {
                    // On overpayment the coin is not counted; verif_depasse has started sending
                    // piece10p off to the side.
                    if (verif_depasse(.1f))
                    {
                        LittleMarket_tools2.Play_sfx("sfx_right_change");
                        return;
                    }
                    LittleMarket_tools2.Play_sfx("sfx_payment_coin");
                    long i = LittleMarket_globales2.indexp010;
                    // Draws the new coin in the next of the five slots. From indexp010 1, slot 2
                    // is placed at (target010[4], target010[5]) and parented to bras. A full stack
                    // or a finished payment only raises the count.
                    if (i < 4 && LittleMarket_globales2.gagne == 0)
                    {
                        i++;
                        LittleMarket_globales2.indexp010++;
                        Vector3 poss = LittleMarket_globales2.p010[LittleMarket_globales2.indexp010].transform.localPosition;
                        poss.x = LittleMarket_tools2.target010[(int)i * 2];
                        poss.y = LittleMarket_tools2.target010[(int)i * 2 + 1];
                        LittleMarket_globales2.p010[LittleMarket_globales2.indexp010].transform.localPosition = poss;
                        LittleMarket_globales2.p010[LittleMarket_globales2.indexp010].transform.parent = GameObject.Find("bras").transform;
                    }
                    else
                    {
                        LittleMarket_globales2.indexp010++;
                    }
                    

                    
                    LittleMarket_globales2.fl_test = 0;
                    // Adds 0.1 to the money given and takes it from the amount due. Float drift
                    // from repeated 0.1 steps is absorbed by the cent rounding in verif_depasse.
                    LittleMarket_globales2.totaldollars += .1f;
                    LittleMarket_tools2.Change_Texte("totaldollars", LittleMarket_globales2.totaldollars, LittleMarket_tools2.monaie[LittleMarket_globales2.language], "");
                    LittleMarket_globales2.prix_marchandises -= .1f;
                    LittleMarket_tools2.Change_Texte("prixmarchandises", LittleMarket_globales2.prix_marchandises, LittleMarket_tools2.monaie[LittleMarket_globales2.language], "");
                    LittleMarket_tools2.Place_objet("piece10p", 4, 4);
                }
                else
                {
                    // Missed the hand: the coin goes back to its rest spot and fl_test is cleared.
                    LittleMarket_tools2.Place_objet("piece10p", 4, 4);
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
	/// Centres the pixel and scales it so the screen spans -1 to 1 vertically. At 1280x720 with the
	/// pointer at (320, 540): x = 3.556*(-320)/1280 = -0.889, y = 2*180/720 = 0.5.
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
        v3.y = ((2*y) / height);
        v3.z = -16.1f;

        objpiece.transform.localPosition = v3;
	}





    void Verif_pieces_main()
    {
        // Below 0, no 0.1 coins are in the hand.
        if (LittleMarket_globales2.indexp010 < 0)
        {
            return;
        }

        GameObject piecemain;

        // Past index 4 the extra coins are only counted, and p010[4] is what gets touched.
        if (LittleMarket_globales2.indexp010 < 5)
        {
            piecemain = LittleMarket_globales2.p010[LittleMarket_globales2.indexp010];
        }
        else
        {
            piecemain = LittleMarket_globales2.p010[4];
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
                    // While fl_test is 1, a second coin can't be lifted from any stack; each drop
                    // path clears it.
                    if(LittleMarket_globales2.fl_test==0)
                    {
                        LittleMarket_globales2.fl_test = 1;
                        // Detaches the drawn coin from bras before it slides away.
                        if (LittleMarket_globales2.indexp010 < 5) piecemain.transform.parent = null;

                        // Taking a coin back out of the hand reverses a payment of 0.1.
                        LittleMarket_globales2.totaldollars -= 0.1f;
                        LittleMarket_tools2.Change_Texte("totaldollars", LittleMarket_globales2.totaldollars, LittleMarket_tools2.monaie[LittleMarket_globales2.language], "");
                        LittleMarket_globales2.prix_marchandises += 0.1f;
                        LittleMarket_tools2.Change_Texte("prixmarchandises", LittleMarket_globales2.prix_marchandises, LittleMarket_tools2.monaie[LittleMarket_globales2.language], "");                    
                        mypickup = 1;
                        SetPosition(Input.mousePosition.x, Input.mousePosition.y);
                        // Above index 4 nothing is drawn for the top coin, so only the count
                        // drops.
                        if (LittleMarket_globales2.indexp010 > 4)
                        {
                            LittleMarket_globales2.indexp010--;
                        }
                        else
                        {
                            StartCoroutine(LittleMarket_tools2.MoveSpriteXY_obj(LittleMarket_globales2.p010[LittleMarket_globales2.indexp010], -4, -4, 96, false, false));
                            LittleMarket_globales2.indexp010--;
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
                // A coin lifted from the hand and dropped back on it is counted like a fresh one.
                if (LittleMarket_tools2.Test_Collision("mainouverte") == 1)
                {
                    if (verif_depasse(.1f))
                    {
                        LittleMarket_tools2.Play_sfx("sfx_right_change");
                        return;
                    }
                    LittleMarket_tools2.Play_sfx("sfx_payment_coin");
                    long i = LittleMarket_globales2.indexp010;
                    if (i < 4 && LittleMarket_globales2.gagne == 0)
                    {
                        i++;
                        LittleMarket_globales2.indexp010++;
                        Vector3 poss = LittleMarket_globales2.p010[LittleMarket_globales2.indexp010].transform.localPosition;
                        poss.x = LittleMarket_tools2.target010[(int)i * 2];
                        poss.y = LittleMarket_tools2.target010[(int)i * 2 + 1];
                        LittleMarket_globales2.p010[LittleMarket_globales2.indexp010].transform.localPosition = poss;
                        LittleMarket_globales2.p010[LittleMarket_globales2.indexp010].transform.parent = GameObject.Find("bras").transform;
                    }
                    else
                    {
                        LittleMarket_globales2.indexp010++;
                        
                    }
                    LittleMarket_globales2.fl_test = 0;
                    LittleMarket_globales2.totaldollars += 0.1f;
                    LittleMarket_tools2.Change_Texte("totaldollars", LittleMarket_globales2.totaldollars, LittleMarket_tools2.monaie[LittleMarket_globales2.language], "");
                    LittleMarket_globales2.prix_marchandises -= 0.1f;
                    LittleMarket_tools2.Change_Texte("prixmarchandises", LittleMarket_globales2.prix_marchandises, LittleMarket_tools2.monaie[LittleMarket_globales2.language], "");
                    LittleMarket_tools2.Place_objet("piece10p", 4, 4);
                }
                else
                {
                    LittleMarket_tools2.Place_objet("piece10p", 4, 4);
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
    /// Rounds both values to cents, so float sums such as 1.2 plus 0.1 compare equal to a price of
    /// 1.3 and end the payment. With totaldollars at 1.3 the sum is 1.4, above 1.3, and the coin is
    /// refused. Returns true only on a refusal.
    /// </summary>
    public bool verif_depasse(float somme)
    {
        float delta = Time.deltaTime * 60.0f;

        string rappel = LittleMarket_languagetreatment.GetTextWithKey("SELLER_payment_reminder");
        string aurevoir = LittleMarket_languagetreatment.GetTextWithKey("SELLER_payment_bye");

        float apayer = Mathf.Round((LittleMarket_globales2.prix_a_payer * 100)) / 100;
        float avantvalue = Mathf.Round(((LittleMarket_globales2.totaldollars+somme)  * 100)) / 100;      



       

        if (avantvalue > apayer)
        {
            // Locks coin pickups while the reminder bubble shows.
            LittleMarket_globales2.test_monnaie = 1;
            StartCoroutine(Bulle_on(rappel, 2));
            StartCoroutine(LittleMarket_tools2.MoveSpriteXY("piece10p", 4.049f, -0.071f, (12 * delta), true, false));
            return true;
        }
        else if (avantvalue == apayer)
        {
            // Marks the payment done, shows the goodbye bubble and plays the closed-hand pickup.
            LittleMarket_globales2.gagne = 1;
            LittleMarket_globales2.test_monnaie = 1;
            StartCoroutine(Bulle_on(aurevoir, 2));
            StartCoroutine(LittleMarket_tools2.MoveSpriteXY("piece10p", 4.049f, -0.071f, (96 * delta), false, false));
            Rammasse_argent();
            LittleMarket_tools2.Play_sfx("sfx_new");
            return false;
        }
        return false;
    }

    /// <summary>
    /// Fades the bubble in by 0.08 per 0.03 s step with black text at the same alpha. It then waits
    /// time seconds, if time is non-zero, and starts the fade-out.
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
                // Clamps so the loop's exact comparison is met.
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
    /// Fades out twice as slowly as Bulle_on fades in. Only when alpha reaches 0 does it release
    /// the test_monnaie lock.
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
	/// Swaps the open hand for the closed one, which starts at (-0.962, -0.247) and slides back to
	/// its saved place, then sets fl_porte_monnaie.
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
