/*
 * Lets the player pay with 20 notes by dragging them onto the open hand, and take back notes
 * already stacked in that hand. Each frame Update first calls Verif_pieces_main, which handles the
 * top stacked note in p2000 picked by indexp20. Update then handles the loose note sprite
 * billet20p. Both branches drag the same sprite and share mypickup, so whichever branch sees the
 * release first resets it. A drop on the hand goes through verif_depasse, which compares the total
 * with the price and may start the Bulle_on then Bulle_off bubble fade.
 */
using System.Collections;
using System.Collections.Generic;
using MyProject.Common2;
using UnityEngine;

public class LittleMarket_billet20 : MonoBehaviour
{
	public Camera m_ViewCamera;
	public RaycastHit hitInfo;
	public Ray ray;
	private GameObject objpiece;
	/// <summary>
	/// -1 when nothing is dragged and 1 while the note follows the pointer; Update and
	/// Verif_pieces_main both read and write it.
	/// </summary>
	private long mypickup;

	private void Start()
	{
		m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
		objpiece = GameObject.Find("billet20p");
		mypickup = -1L;
	}

	private void Update()
	{
		if (LittleMarket_globales2.popup == 1)
		{
			return;
		}
		// When indexp20 is zero or more, Verif_pieces_main handles a release itself and resets
		// mypickup first. So the release block below is reached only while indexp20 is below zero.
		Verif_pieces_main();
		if (mypickup == -1L)
		{
			if (Input.GetMouseButtonDown(0))
			{
				// test_monnaie stays 1 from the moment a bubble is triggered until Bulle_off
				// finishes fading, so no note can be picked up during that time.
				if (LittleMarket_globales2.test_monnaie == 1)
				{
					return;
				}
				ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
				if (GetComponent<Collider>().Raycast(ray, out hitInfo, 1E+08f))
				{
					mypickup = 1L;
					SetPosition(Input.mousePosition.x, Input.mousePosition.y);
				}
			}
			return;
		}
		if (Input.GetMouseButtonUp(0))
		{
			ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
			if (mypickup == -1L)
			{
				return;
			}
			mypickup = -1L;
			if (LittleMarket_tools2.Test_Collision("mainouverte") == 1)
			{
				// verif_depasse tests the total as it would be with this note added; on
				// overpayment the note is sent back and nothing is counted.
				if (verif_depasse(20f))
				{
					LittleMarket_tools2.Play_sfx("sfx_right_change");
					return;
				}
				LittleMarket_tools2.Play_sfx("sfx_payment_bill");
				long indexp = LittleMarket_globales2.indexp20;
				// At most indices 0 to 4 are shown in the hand, and none once gagne is set. For
				// example, indexp20 = 1 becomes 2, and p2000[2] is placed at target20[4],
				// target20[5] under bras. Otherwise only the counter rises, so a later pick-up can
				// decrement it.
				if (indexp < 4L && LittleMarket_globales2.gagne == 0)
				{
					indexp += 1L;
					LittleMarket_globales2.indexp20++;
					Vector3 localPosition = LittleMarket_globales2.p2000[LittleMarket_globales2.indexp20].transform.localPosition;
					localPosition.x = LittleMarket_tools2.target20[indexp * 2L];
					localPosition.y = LittleMarket_tools2.target20[indexp * 2L + 1L];
					LittleMarket_globales2.p2000[LittleMarket_globales2.indexp20].transform.localPosition = localPosition;
					LittleMarket_globales2.p2000[LittleMarket_globales2.indexp20].transform.parent = GameObject.Find("bras").transform;
				}
				else
				{
					LittleMarket_globales2.indexp20++;
				}
				LittleMarket_globales2.fl_test = 0;
				LittleMarket_globales2.totaldollars += 20f;
				LittleMarket_tools2.Change_Texte("totaldollars", LittleMarket_globales2.totaldollars, LittleMarket_tools2.monaie[LittleMarket_globales2.language], string.Empty);
				LittleMarket_globales2.prix_marchandises -= 20f;
				LittleMarket_tools2.Change_Texte("prixmarchandises", LittleMarket_globales2.prix_marchandises, LittleMarket_tools2.monaie[LittleMarket_globales2.language], string.Empty);
				LittleMarket_tools2.Place_objet("billet20p", 4f, 4f);
				return;
			}
			LittleMarket_tools2.Place_objet("billet20p", 4f, 4f);
			LittleMarket_globales2.fl_test = 0;
			return;
		}
		SetPosition(Input.mousePosition.x, Input.mousePosition.y);
	}

	/// <summary>
	/// Maps a screen pixel to local units centred on the screen, with y from -1 to 1 and x scaled
	/// by the aspect ratio. On 1920x1080, (1440, 810) gives x ≈ 1.778*2*480/1920 ≈ 0.889 and y =
	/// 2*270/1080 = 0.5.
	/// </summary>
	private void SetPosition(float x, float y)
	{
		float width = Screen.width;
		float height = Screen.height;
		float aspect = width / height;
		x -= width / 2f;
		y -= height / 2f;
		Vector3 localPosition;
		localPosition.x = aspect * 2f * x / width;
		localPosition.y = 2f * y / height;
		localPosition.z = -16.1f;
		objpiece.transform.localPosition = localPosition;
	}

	/// <summary>
	/// Works on the top note of the hand's stack. indexp20 is -1 for an empty hand, and the index
	/// used is capped at 4, the highest stacked sprite this code shows.
	/// </summary>
	private void Verif_pieces_main()
	{
		if (LittleMarket_globales2.indexp20 < 0)
		{
			return;
		}
		GameObject billetmain;
		if (LittleMarket_globales2.indexp20 <= 4)
		{
			billetmain = LittleMarket_globales2.p2000[LittleMarket_globales2.indexp20];
		}
		else
		{
			billetmain = LittleMarket_globales2.p2000[4];
		}
		if (mypickup == -1L)
		{
			if (Input.GetMouseButtonDown(0))
			{
				if (LittleMarket_globales2.test_monnaie == 1)
				{
					return;
				}
				ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
				// fl_test is set here and cleared by the drop branches below.
				if (billetmain.GetComponent<Collider>().Raycast(ray, out hitInfo, 1E+08f) && LittleMarket_globales2.fl_test == 0)
				{
					LittleMarket_globales2.fl_test = 1;
					if (LittleMarket_globales2.indexp20 <= 4) billetmain.transform.parent = null;
					// Taking a note back reverses its payment at once, before it is known where
					// the note will be dropped: totaldollars falls by 20 and prix_marchandises
					// rises by 20.
					LittleMarket_globales2.totaldollars -= 20f;
					LittleMarket_tools2.Change_Texte("totaldollars", LittleMarket_globales2.totaldollars, LittleMarket_tools2.monaie[LittleMarket_globales2.language], string.Empty);
					LittleMarket_globales2.prix_marchandises += 20f;
					LittleMarket_tools2.Change_Texte("prixmarchandises", LittleMarket_globales2.prix_marchandises, LittleMarket_tools2.monaie[LittleMarket_globales2.language], string.Empty);
					mypickup = 1L;
					SetPosition(Input.mousePosition.x, Input.mousePosition.y);
					// Above index 4 the stack is only a count, so it is just decremented.
					// Otherwise the stacked sprite is moved to (-4, -4), and billet20p under the
					// pointer stands in for it.
					if (LittleMarket_globales2.indexp20 > 4)
					{
						LittleMarket_globales2.indexp20--;
					}
					else
					{
						StartCoroutine(LittleMarket_tools2.MoveSpriteXY_obj(LittleMarket_globales2.p2000[LittleMarket_globales2.indexp20], -4f, -4f, 96f, false, false));
						LittleMarket_globales2.indexp20--;
					}
				}
			}
			return;
		}
		if (Input.GetMouseButtonUp(0))
		{
			ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
			if (mypickup == -1L)
			{
				return;
			}
			mypickup = -1L;
			if (LittleMarket_tools2.Test_Collision("mainouverte") == 1)
			{
				if (verif_depasse(20f))
				{
					LittleMarket_tools2.Play_sfx("sfx_right_change");
					return;
				}
				LittleMarket_tools2.Play_sfx("sfx_payment_bill");
				long indexp = LittleMarket_globales2.indexp20;
				// Same drop handling as in Update.
				if (indexp < 4L && LittleMarket_globales2.gagne == 0)
				{
					indexp += 1L;
					LittleMarket_globales2.indexp20++;
					Vector3 localPosition = LittleMarket_globales2.p2000[LittleMarket_globales2.indexp20].transform.localPosition;
					localPosition.x = LittleMarket_tools2.target20[indexp * 2L];
					localPosition.y = LittleMarket_tools2.target20[indexp * 2L + 1L];
					LittleMarket_globales2.p2000[LittleMarket_globales2.indexp20].transform.localPosition = localPosition;
					LittleMarket_globales2.p2000[LittleMarket_globales2.indexp20].transform.parent = GameObject.Find("bras").transform;
				}
				else
				{
					LittleMarket_globales2.indexp20++;
				}
				LittleMarket_globales2.fl_test = 0;
				LittleMarket_globales2.totaldollars += 20f;
				LittleMarket_tools2.Change_Texte("totaldollars", LittleMarket_globales2.totaldollars, LittleMarket_tools2.monaie[LittleMarket_globales2.language], string.Empty);
				LittleMarket_globales2.prix_marchandises -= 20f;
				LittleMarket_tools2.Change_Texte("prixmarchandises", LittleMarket_globales2.prix_marchandises, LittleMarket_tools2.monaie[LittleMarket_globales2.language], string.Empty);
				LittleMarket_tools2.Place_objet("billet20p", 4f, 4f);
				return;
			}
			LittleMarket_tools2.Place_objet("billet20p", 4f, 4f);
			LittleMarket_globales2.fl_test = 0;
			return;
		}
		SetPosition(Input.mousePosition.x, Input.mousePosition.y);
	}

	/// <summary>
	/// Both amounts are rounded to cents so that float noise does not break the equality test. For
	/// example, a price of 35.50 with totaldollars 15.50 and somme 20 gives 35.50 == 35.50. It
	/// returns true only on overpayment. The exact case returns false so the caller still counts
	/// the note, but gagne = 1 keeps it out of the hand's stack.
	/// </summary>
	public bool verif_depasse(float somme)
	{
		// Frame-time factor: 1 at 60 fps and larger on slower frames; it scales the slide speeds.
		float delta = Time.deltaTime * 60f;
		string rappel = LittleMarket_languagetreatment.GetTextWithKey("SELLER_payment_reminder");
		string aurevoir = LittleMarket_languagetreatment.GetTextWithKey("SELLER_payment_bye");
		float apayer = Mathf.Round(LittleMarket_globales2.prix_a_payer * 100f) / 100f;
		float avantvalue = Mathf.Round((LittleMarket_globales2.totaldollars + somme) * 100f) / 100f;
		if (avantvalue > apayer)
		{
			LittleMarket_globales2.test_monnaie = 1;
			StartCoroutine(Bulle_on(rappel, 2));
			StartCoroutine(LittleMarket_tools2.MoveSpriteXY("billet20p", 4.049f, -0.071f, 12f * delta, true, false));
			return true;
		}
		if (avantvalue == apayer)
		{
			LittleMarket_globales2.gagne = 1;
			LittleMarket_globales2.test_monnaie = 1;
			StartCoroutine(Bulle_on(aurevoir, 2));
			StartCoroutine(LittleMarket_tools2.MoveSpriteXY("billet20p", 4.049f, -0.071f, 96f * delta, false, false));
			Rammasse_argent();
			LittleMarket_tools2.Play_sfx("sfx_new");
		}
		return false;
	}

	/// <summary>
	/// Fades the bubble alpha towards 1 in steps of 0.08 every 0.03 s; clamping on overshoot lets
	/// the equality loop end after 13 steps from 0. The text is drawn black at the same alpha. It
	/// then waits time seconds, if nonzero, and starts Bulle_off.
	/// </summary>
	private IEnumerator Bulle_on(string texte, int time = 0)
	{
		GameObject obj = GameObject.Find("bulle");
		tk2dSprite sprite = obj.GetComponent<tk2dSprite>();
		Color color = sprite.color;
		GameObject objt = GameObject.Find("textbulle");
		tk2dTextMesh textMesh = objt.GetComponent<tk2dTextMesh>();
		Color colort = color;
		colort.r = 0f;
		colort.g = 0f;
		colort.b = 0f;
		float target = 1f;
		objt.GetComponent<tk2dTextMesh>().text = texte;
		objt.GetComponent<tk2dTextMesh>().Commit();
		while (color.a != target)
		{
			if (color.a > target)
			{
				color.a -= 0.08f;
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
			sprite.color = color;
			colort.a = color.a;
			textMesh.color = colort;
			textMesh.Commit();
			yield return new WaitForSeconds(0.03f);
		}
		if (time != 0)
		{
			yield return new WaitForSeconds(time);
		}
		StartCoroutine(Bulle_off());
	}

	/// <summary>
	/// Fades the bubble out in steps of 0.04, 25 steps from 1, and only then clears test_monnaie,
	/// which allows pick-ups again.
	/// </summary>
	private IEnumerator Bulle_off()
	{
		GameObject obj = GameObject.Find("bulle");
		tk2dSprite sprite = obj.GetComponent<tk2dSprite>();
		Color color = sprite.color;
		GameObject objt = GameObject.Find("textbulle");
		tk2dTextMesh textMesh = objt.GetComponent<tk2dTextMesh>();
		Color colort = color;
		colort.r = 0f;
		colort.g = 0f;
		colort.b = 0f;
		float target = 0f;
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
			sprite.color = color;
			colort.a = color.a;
			textMesh.color = colort;
			textMesh.Commit();
			yield return new WaitForSeconds(0.03f);
		}
		LittleMarket_globales2.test_monnaie = 0;
	}

	/// <summary>
	/// On exact payment, hides the open hand, jumps the closed hand to (-0.962, -0.247) and slides
	/// it back to its saved position.
	/// </summary>
	private void Rammasse_argent()
	{
		float delta = Time.deltaTime * 60f;
		GameObject obj = GameObject.Find("mainouverte");
		LittleMarket_Helper.SetVisible(obj, false);
		obj = GameObject.Find("mainfermee");
		Vector3 localPosition = obj.transform.localPosition;
		Vector3 save = localPosition;
		localPosition.x = -0.962f;
		localPosition.y = -0.247f;
		obj.transform.localPosition = localPosition;
		StartCoroutine(LittleMarket_tools2.MoveSpriteXY("mainfermee", save.x, save.y, 4f * delta, true, false));
		LittleMarket_globales2.fl_porte_monnaie = 1;
	}
}
