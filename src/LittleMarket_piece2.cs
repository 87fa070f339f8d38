/*
 * Lets the player pay with 2-unit coins by dragging them with the mouse onto the open hand
 * "mainouverte", keeping the shared totals in LittleMarket_globales2. Each frame, Update first
 * runs Verif_pieces_main, which can lift the top coin back off the hand stack p200 and undo its
 * amount. Update then handles a drag started on this object's own collider. Both paths share
 * mypickup, so whichever sees the mouse-down first owns the drag. On release over the hand,
 * verif_depasse decides between overpay, exact pay and underpay, and the bubble coroutines keep
 * test_monnaie at 1 to block new drags until the bubble has faded.
 */
using System.Collections;
using System.Collections.Generic;
using MyProject.Common2;
using UnityEngine;

public class LittleMarket_piece2 : MonoBehaviour
{
	/// <summary>
	/// Found by name in Start; the mouse rays for both drag paths are cast from it.
	/// </summary>
	public Camera m_ViewCamera;
	public RaycastHit hitInfo;
	public Ray ray;
	/// <summary>
	/// The drag sprite "piece2p", which SetPosition moves under the cursor.
	/// </summary>
	private GameObject objpiece;
	/// <summary>
	/// -1 while idle and 1 while a coin is being dragged; Update and Verif_pieces_main both read
	/// and write it.
	/// </summary>
	private long mypickup;

	private void Start()
	{
		m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
		objpiece = GameObject.Find("piece2p");
		mypickup = -1L;
	}

	private void Update()
	{
		// While a popup is open, nothing here runs: no drag, no drop and no cursor follow,
		// including in Verif_pieces_main.
		if (LittleMarket_globales2.popup == 1)
		{
			return;
		}
		// Runs first so that a release is handled there and mypickup is reset to -1. The branches
		// below then see no drag and ignore that same release, so each drop is counted once.
		Verif_pieces_main();
		if (mypickup == -1)
		{
			if (Input.GetMouseButtonDown(0))
			{
				// This flag is set while a bubble shows after an overpay or the final payment;
				// drags cannot start until Bulle_off clears it.
				if (LittleMarket_globales2.test_monnaie == 1)
				{
					return;
				}

				ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
				// Picking from this object's collider starts a drag without changing any total;
				// money is only added when the coin is dropped.
				if (GetComponent<Collider>().Raycast(ray, out hitInfo, 100000000f))
				{
					mypickup = 1L;
					SetPosition(Input.mousePosition.x, Input.mousePosition.y);
				}
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
			if (mypickup != -1)
			{
				mypickup = -1L;
				if (LittleMarket_tools2.Test_Collision("mainouverte") == 1)
				{
					// On overpay, verif_depasse has already sent the drag sprite toward (4.049,
					// -0.071) and shown the reminder, so nothing is counted here.
					if (verif_depasse(2f))
					{
						LittleMarket_tools2.Play_sfx("sfx_right_change");
						return;
					}

					LittleMarket_tools2.Play_sfx("sfx_payment_coin");
					var indexp = LittleMarket_globales2.indexp2;
					// Only the first five coins in the hand get a visible sprite. With indexp2 at
					// 1, indexp becomes 2 and p200[2] is placed at target2[4], target2[5] and
					// parented to "bras". From 4 upward, or once the sale is won, the counter
					// still rises but no sprite is placed.
					if (indexp < 4 && LittleMarket_globales2.gagne == 0)
					{
						indexp += 1;
						LittleMarket_globales2.indexp2 += 1;
						var localPosition= LittleMarket_globales2.p200[LittleMarket_globales2.indexp2].transform.localPosition;
						localPosition.x = LittleMarket_tools2.target2[indexp * 2];
						localPosition.y = LittleMarket_tools2.target2[indexp * 2 + 1];
						LittleMarket_globales2.p200[LittleMarket_globales2.indexp2].transform.localPosition =
							localPosition;
						LittleMarket_globales2.p200[LittleMarket_globales2.indexp2].transform.parent =
							GameObject.Find("bras").transform;
					}
					else
					{
						LittleMarket_globales2.indexp2 += 1;
					}

					LittleMarket_globales2.fl_test = 0;
					// Moves 2 from the price still owed into the amount given, the exact reverse
					// of a lift in Verif_pieces_main.
					LittleMarket_globales2.totaldollars += 2f;
					LittleMarket_tools2.Change_Texte("totaldollars", LittleMarket_globales2.totaldollars,
						LittleMarket_tools2.monaie[LittleMarket_globales2.language], string.Empty);
					LittleMarket_globales2.prix_marchandises -= 2f;
					LittleMarket_tools2.Change_Texte("prixmarchandises", LittleMarket_globales2.prix_marchandises,
						LittleMarket_tools2.monaie[LittleMarket_globales2.language], string.Empty);
					// Parks the drag coin off screen at (4,4) until the next lift.
					LittleMarket_tools2.Place_objet("piece2p", 4f, 4f);
				}
				else
				{
					// A coin dropped outside the hand is put away and no total changes.
					LittleMarket_tools2.Place_objet("piece2p", 4f, 4f);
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
	/// Converts a screen pixel to local units centred on the screen, with x spanning ±aspect and y
	/// spanning ±1. On 1920×1080, the pixel (1440, 810) gives x = 1.778·2·480/1920 ≈ 0.889 and y =
	/// 2·270/1080 = 0.5, with z fixed at -16.1.
	/// </summary>
	private void SetPosition(float x, float y)
	{
		var localPosition = new Vector3();
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		var aspect = screenWidth / screenHeight;
		x = x - screenWidth / 2;
		y = y - screenHeight / 2;
		localPosition.x = aspect * 2 * x / screenWidth;
		localPosition.y = 2 * y / screenHeight;
		localPosition.z = -16.1f;
		objpiece.transform.localPosition = localPosition;
	}

	/// <summary>
	/// Takes back the last coin placed in the hand and also handles the drop of any drag, so it
	/// must run before Update's own checks.
	/// </summary>
	private void Verif_pieces_main()
	{
		var delta = Time.deltaTime * 60f;
		// -1 means the hand holds no 2-unit coin, so there is nothing to lift.
		if (LittleMarket_globales2.indexp2 < 0)
		{
			return;
		}

		GameObject piecemain;
		// Counts above 4 have no sprite of their own, so clicks are tested against p200[4].
		if (LittleMarket_globales2.indexp2 < 5)
		{
			piecemain = LittleMarket_globales2.p200[LittleMarket_globales2.indexp2];
		}
		else
		{
			piecemain = LittleMarket_globales2.p200[4];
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
				// fl_test goes to 1 on a lift and back to 0 on the drop, so a second coin cannot
				// be lifted while one is held.
				if (piecemain.GetComponent<Collider>().Raycast(ray, out hitInfo, 100000000f) &&
				    LittleMarket_globales2.fl_test == 0)
				{
					LittleMarket_globales2.fl_test = 1;
					if (LittleMarket_globales2.indexp2 < 5) piecemain.transform.parent = null;
					// A lift reverses the payment: 2 leaves the amount given and returns to the
					// price still owed.
					LittleMarket_globales2.totaldollars -= 2f;
					LittleMarket_tools2.Change_Texte("totaldollars", LittleMarket_globales2.totaldollars,
						LittleMarket_tools2.monaie[LittleMarket_globales2.language], string.Empty);
					LittleMarket_globales2.prix_marchandises += 2f;
					LittleMarket_tools2.Change_Texte("prixmarchandises", LittleMarket_globales2.prix_marchandises,
						LittleMarket_tools2.monaie[LittleMarket_globales2.language], string.Empty);
					mypickup = 1L;
					SetPosition(Input.mousePosition.x, Input.mousePosition.y);
					// Above 4, only the counter drops. Otherwise the sprite at the current index
					// slides to (-4, -4) before the counter is lowered, and the next coin down
					// becomes the click target.
					if (LittleMarket_globales2.indexp2 > 4)
					{
						LittleMarket_globales2.indexp2 -= 1;
					}
					else
					{
						StartCoroutine(LittleMarket_tools2.MoveSpriteXY_obj(
							LittleMarket_globales2.p200[LittleMarket_globales2.indexp2], -4f, -4f, 96f * delta, false,
							false));
						LittleMarket_globales2.indexp2 -= 1;
					}
				}
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
			long indexp;
			Vector3 localPosition;
			if (mypickup != -1)
			{
				mypickup = -1L;
				// Same drop handling as in Update. Only one of the two runs for a given release,
				// because mypickup is reset here first.
				if (LittleMarket_tools2.Test_Collision("mainouverte") == 1)
				{
					if (verif_depasse(2f))
					{
						LittleMarket_tools2.Play_sfx("sfx_right_change");
						return;
					}

					LittleMarket_tools2.Play_sfx("sfx_payment_coin");
					indexp = LittleMarket_globales2.indexp2;
					if (indexp < 4 && LittleMarket_globales2.gagne == 0)
					{
						indexp += 1;
						LittleMarket_globales2.indexp2 += 1;
						localPosition =
							LittleMarket_globales2.p200[LittleMarket_globales2.indexp2].transform.localPosition;
						localPosition.x = LittleMarket_tools2.target2[indexp * 2];
						localPosition.y = LittleMarket_tools2.target2[indexp * 2 + 1];
						LittleMarket_globales2.p200[LittleMarket_globales2.indexp2].transform.localPosition =
							localPosition;
						LittleMarket_globales2.p200[LittleMarket_globales2.indexp2].transform.parent =
							GameObject.Find("bras").transform;
					}
					else
					{
						LittleMarket_globales2.indexp2 += 1;
					}

					LittleMarket_globales2.fl_test = 0;
					LittleMarket_globales2.totaldollars += 2f;
					LittleMarket_tools2.Change_Texte("totaldollars", LittleMarket_globales2.totaldollars,
						LittleMarket_tools2.monaie[LittleMarket_globales2.language], string.Empty);
					LittleMarket_globales2.prix_marchandises -= 2f;
					LittleMarket_tools2.Change_Texte("prixmarchandises", LittleMarket_globales2.prix_marchandises,
						LittleMarket_tools2.monaie[LittleMarket_globales2.language], string.Empty);
					LittleMarket_tools2.Place_objet("piece2p", 4f, 4f);
				}
				else
				{
					LittleMarket_tools2.Place_objet("piece2p", 4f, 4f);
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
	/// Compares the amount given plus somme with the price, both rounded to cents. It returns true
	/// only on overpay. On an exact match it marks the sale won and returns false, so the caller
	/// still counts the coin. Example: a price of 5.50 with 3.50 given and somme 2 makes 5.50, an
	/// exact pay; with 4.00 given it makes 6.00 and the coin is refused.
	/// </summary>
	public bool verif_depasse(float somme)
	{
		// Frame-time factor, 1 at 60 fps, which scales the animation speeds passed below.
		var delta = Time.deltaTime * 60f;
		var rappel = LittleMarket_languagetreatment.GetTextWithKey("SELLER_payment_reminder");
		var aurevoir = LittleMarket_languagetreatment.GetTextWithKey("SELLER_payment_bye");
		var apayer = Mathf.Round(LittleMarket_globales2.prix_a_payer * 100f) / 100f;
		var avantvalue = Mathf.Round((LittleMarket_globales2.totaldollars + somme) * 100f) / 100f;
		if (avantvalue > apayer)
		{
			// Blocks new drags until Bulle_off resets it; Bulle_on starts Bulle_off after its
			// 2-second hold.
			LittleMarket_globales2.test_monnaie = 1;
			StartCoroutine(Bulle_on(rappel, 2));
			StartCoroutine(
				LittleMarket_tools2.MoveSpriteXY("piece2p", 4.049f, -0.071f, 12f * delta, true, false));
			return true;
		}

		if (avantvalue == apayer)
		{
			// gagne stops later drops from placing more coin sprites in the hand.
			LittleMarket_globales2.gagne = 1;
			LittleMarket_globales2.test_monnaie = 1;
			StartCoroutine(Bulle_on(aurevoir, 2));
			StartCoroutine(
				LittleMarket_tools2.MoveSpriteXY("piece2p", 4.049f, -0.071f, 96f * delta, false, false));
			Rammasse_argent();
			LittleMarket_tools2.Play_sfx("sfx_new");
			return false;
		}

		return false;
	}

	/// <summary>
	/// Fades the bubble "bulle" in by 0.08 alpha every 0.03 s, with the text "textbulle" drawn in
	/// black at the same alpha. From 0 this takes 13 steps, about 0.39 s. It then holds for time
	/// seconds when time is non-zero, and starts Bulle_off.
	/// </summary>
	private IEnumerator Bulle_on(string texte, int time = 0)
	{
		var obj = GameObject.Find("bulle");
		var sprt = obj.GetComponent<tk2dSprite>();
		var color = sprt.color;
		var objt = GameObject.Find("textbulle");
		var textmesh = objt.GetComponent<tk2dTextMesh>();
		var colort = color;
		colort.r = 0f;
		colort.g = 0f;
		colort.b = 0f;
		float target = 1;
		objt.GetComponent<tk2dTextMesh>().text = texte;
		objt.GetComponent<tk2dTextMesh>().Commit();
		while (color.a != target)
		{
			if (color.a > target)
			{
				color.a -= 0.08f;
				// Clamping to the target is what lets the != loop end, since repeated 0.08 steps
				// need not land exactly on it.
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

		if (time != 0)
		{
			yield return new WaitForSeconds(time);
		}

		StartCoroutine(Bulle_off());
	}

	/// <summary>
	/// Fades the bubble and its text out in steps of 0.04, about 25 steps or 0.75 s from full
	/// alpha. It then clears test_monnaie so coins can be dragged again.
	/// </summary>
	private IEnumerator Bulle_off()
	{
		var obj = GameObject.Find("bulle");
		var sprt = obj.GetComponent<tk2dSprite>();
		var color = sprt.color;
		var objt = GameObject.Find("textbulle");
		var textmesh = objt.GetComponent<tk2dTextMesh>();
		var colort = color;
		colort.r = 0f;
		colort.g = 0f;
		colort.b = 0f;
		float target = 0;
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
	/// Hides the open hand, jumps the closed hand "mainfermee" to (-0.962, -0.247) and animates it
	/// back to where it was, then sets fl_porte_monnaie.
	/// </summary>
	private void Rammasse_argent()
	{
		var delta = Time.deltaTime * 60f;
		var obj = GameObject.Find("mainouverte");
		LittleMarket_Helper.SetVisible(obj, false);
		obj = GameObject.Find("mainfermee");
		var localPosition = obj.transform.localPosition;
		var save = localPosition;
		localPosition.x = -0.962f;
		localPosition.y = -0.247f;
		obj.transform.localPosition = localPosition;
		StartCoroutine(
			LittleMarket_tools2.MoveSpriteXY("mainfermee", save.x, save.y, 4f * delta, true, false));
		LittleMarket_globales2.fl_porte_monnaie = 1;
	}
}
