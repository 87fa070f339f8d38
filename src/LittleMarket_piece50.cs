/*
 * Handles paying with 0.5-unit coins by mouse drag onto the open hand "mainouverte", updating the
 * amount given and the price owed in LittleMarket_globales2. Update calls Verif_pieces_main before
 * its own checks. That method lets the player lift the top coin of the p050 hand stack, refunding
 * 0.5, and it also processes releases. Update starts drags from this object's collider. A drop
 * over the hand goes through verif_depasse, which refuses an overpay, ends the sale on an exact
 * amount, and shows a timed bubble that holds test_monnaie at 1 until it fades.
 */
using System.Collections;
using System.Collections.Generic;
using MyProject.Common2;
using UnityEngine;

public class LittleMarket_piece50 : MonoBehaviour
{
	/// <summary>
	/// Scene camera named "Camera"; every ray tested here is cast through it.
	/// </summary>
	public Camera m_ViewCamera;
	public RaycastHit hitInfo;
	public Ray ray;
	/// <summary>
	/// Sprite "piece50p" that follows the cursor while a coin is held.
	/// </summary>
	private GameObject objpiece;
	/// <summary>
	/// Drag state: -1 means no coin held and 1 means one is held. It is shared by both input paths.
	/// </summary>
	private long mypickup;

	private void Start()
	{
		m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
		objpiece = GameObject.Find("piece50p");
		mypickup = -1L;
	}

	private void Update()
	{
		// An open popup suspends all coin input, including the lift logic in Verif_pieces_main.
		if (LittleMarket_globales2.popup == 1)
		{
			return;
		}
		// Its release handling resets mypickup before the branches below run, so they ignore the
		// same release and a drop is not counted twice.
		Verif_pieces_main();
		if (mypickup == -1)
		{
			if (Input.GetMouseButtonDown(0))
			{
				// A showing bubble blocks drags until Bulle_off sets test_monnaie back to 0.
				if (LittleMarket_globales2.test_monnaie == 1)
				{
					return;
				}

				ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
				// Starting a drag from this collider changes no totals; the 0.5 is only added on a
				// valid drop.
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
					// A refused coin is already animated away by verif_depasse, so the totals stay
					// as they were.
					if (verif_depasse(0.5f))
					{
						LittleMarket_tools2.Play_sfx("sfx_right_change");
						return;
					}

					LittleMarket_tools2.Play_sfx("sfx_payment_coin");
					var indexp = LittleMarket_globales2.indexp050;
					// Sprites are placed only for the first five coins. With indexp050 at 0,
					// indexp becomes 1 and p050[1] goes to target050[2], target050[3] under
					// "bras". At 4 or above, or after gagne is set, only the count increases.
					if (indexp < 4 && LittleMarket_globales2.gagne == 0)
					{
						indexp += 1;
						LittleMarket_globales2.indexp050 += 1;
						var localPosition =
							LittleMarket_globales2.p050[LittleMarket_globales2.indexp050].transform.localPosition;
						localPosition.x = LittleMarket_tools2.target050[indexp * 2];
						localPosition.y = LittleMarket_tools2.target050[indexp * 2 + 1];
						LittleMarket_globales2.p050[LittleMarket_globales2.indexp050].transform.localPosition =
							localPosition;
						LittleMarket_globales2.p050[LittleMarket_globales2.indexp050].transform.parent =
							GameObject.Find("bras").transform;
					}
					else
					{
						LittleMarket_globales2.indexp050 += 1;
					}

					LittleMarket_globales2.fl_test = 0;
					// Adds 0.5 to the amount given and removes it from the price owed, undoing
					// what a lift did.
					LittleMarket_globales2.totaldollars += 0.5f;
					LittleMarket_tools2.Change_Texte("totaldollars", LittleMarket_globales2.totaldollars,
						LittleMarket_tools2.monaie[LittleMarket_globales2.language], string.Empty);
					LittleMarket_globales2.prix_marchandises -= 0.5f;
					LittleMarket_tools2.Change_Texte("prixmarchandises", LittleMarket_globales2.prix_marchandises,
						LittleMarket_tools2.monaie[LittleMarket_globales2.language], string.Empty);
					LittleMarket_tools2.Place_objet("piece50p", 4f, 4f);
				}
				else
				{
					// Released away from the hand: the coin is put away and the totals are
					// untouched.
					LittleMarket_tools2.Place_objet("piece50p", 4f, 4f);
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
	/// Maps a pixel to local coordinates with the screen centre at 0, x within ±aspect and y within
	/// ±1. On 1280×720, the pixel (320, 540) gives x = 1.778·2·(-320)/1280 ≈ -0.889 and y =
	/// 2·180/720 = 0.5; z stays at -16.1.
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
	/// Lets the last 0.5 coin in the hand be dragged back out, and handles every release, so Update
	/// calls it before its own checks.
	/// </summary>
	private void Verif_pieces_main()
	{
		var delta = Time.deltaTime * 60f;
		long indexp;
		Vector3 localPosition;
		// No coins of this kind are in the hand, so nothing can be lifted.
		if (LittleMarket_globales2.indexp050 < 0)
		{
			return;
		}

		GameObject piecemain;
		// Indices past 4 have no sprite, so hits are tested on p050[4].
		if (LittleMarket_globales2.indexp050 < 5)
		{
			piecemain = LittleMarket_globales2.p050[LittleMarket_globales2.indexp050];
		}
		else
		{
			piecemain = LittleMarket_globales2.p050[4];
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
				// fl_test holds 1 from a lift until the drop, which prevents lifting a second coin
				// mid-drag.
				if (piecemain.GetComponent<Collider>().Raycast(ray, out hitInfo, 100000000f) &&
				    LittleMarket_globales2.fl_test == 0)
				{
					LittleMarket_globales2.fl_test = 1;
					if (LittleMarket_globales2.indexp050 < 5) piecemain.transform.parent = null;
					// Lifting refunds the coin: 0.5 comes off the amount given and back onto the
					// price owed.
					LittleMarket_globales2.totaldollars -= 0.5f;
					LittleMarket_tools2.Change_Texte("totaldollars", LittleMarket_globales2.totaldollars,
						LittleMarket_tools2.monaie[LittleMarket_globales2.language], string.Empty);
					LittleMarket_globales2.prix_marchandises += 0.5f;
					LittleMarket_tools2.Change_Texte("prixmarchandises", LittleMarket_globales2.prix_marchandises,
						LittleMarket_tools2.monaie[LittleMarket_globales2.language], string.Empty);
					mypickup = 1L;
					SetPosition(Input.mousePosition.x, Input.mousePosition.y);
					// With more than five coins, only the count falls. Otherwise the top sprite
					// slides to (-4, -4) first, then the count falls so the coin below becomes
					// clickable.
					if (LittleMarket_globales2.indexp050 > 4)
					{
						LittleMarket_globales2.indexp050 -= 1;
					}
					else
					{
						StartCoroutine(LittleMarket_tools2.MoveSpriteXY_obj(
							LittleMarket_globales2.p050[LittleMarket_globales2.indexp050], -4f, -4f, 96f * delta, false,
							false));
						LittleMarket_globales2.indexp050 -= 1;
					}
				}
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
			if (mypickup != -1)
			{
				mypickup = -1L;
				// The release is handled here, so Update's matching branch is skipped because
				// mypickup is already -1.
				if (LittleMarket_tools2.Test_Collision("mainouverte") == 1)
				{
					if (verif_depasse(0.5f))
					{
						LittleMarket_tools2.Play_sfx("sfx_right_change");
						return;
					}

					LittleMarket_tools2.Play_sfx("sfx_payment_coin");
					indexp = LittleMarket_globales2.indexp050;
					if (indexp < 4 && LittleMarket_globales2.gagne == 0)
					{
						indexp += 1;
						LittleMarket_globales2.indexp050 += 1;
						localPosition =
							LittleMarket_globales2.p050[LittleMarket_globales2.indexp050].transform.localPosition;
						localPosition.x = LittleMarket_tools2.target050[indexp * 2];
						localPosition.y = LittleMarket_tools2.target050[indexp * 2 + 1];
						LittleMarket_globales2.p050[LittleMarket_globales2.indexp050].transform.localPosition =
							localPosition;
						LittleMarket_globales2.p050[LittleMarket_globales2.indexp050].transform.parent =
							GameObject.Find("bras").transform;
					}
					else
					{
						LittleMarket_globales2.indexp050 += 1;
					}

					LittleMarket_globales2.fl_test = 0;
					LittleMarket_globales2.totaldollars += 0.5f;
					LittleMarket_tools2.Change_Texte("totaldollars", LittleMarket_globales2.totaldollars,
						LittleMarket_tools2.monaie[LittleMarket_globales2.language], string.Empty);
					LittleMarket_globales2.prix_marchandises -= 0.5f;
					LittleMarket_tools2.Change_Texte("prixmarchandises", LittleMarket_globales2.prix_marchandises,
						LittleMarket_tools2.monaie[LittleMarket_globales2.language], string.Empty);
					LittleMarket_tools2.Place_objet("piece50p", 4f, 4f);
				}
				else
				{
					LittleMarket_tools2.Place_objet("piece50p", 4f, 4f);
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
	/// Rounds both the price and the amount given plus somme to cents before comparing. Example: a
	/// price of 3.00 with 2.50 given and somme 0.5 is an exact pay; it sets gagne, collects the
	/// money and returns false, so the coin is counted. With 2.75 given the sum is 3.25, and it
	/// returns true to refuse the coin.
	/// </summary>
	public bool verif_depasse(float somme)
	{
		// Equals 1 at 60 fps and scales the speeds handed to the movement coroutines.
		var delta = Time.deltaTime * 60f;
		var rappel = LittleMarket_languagetreatment.GetTextWithKey("SELLER_payment_reminder");
		var aurevoir = LittleMarket_languagetreatment.GetTextWithKey("SELLER_payment_bye");
		var apayer = Mathf.Round(LittleMarket_globales2.prix_a_payer * 100f) / 100f;
		var avantvalue = Mathf.Round((LittleMarket_globales2.totaldollars + somme) * 100f) / 100f;
		if (avantvalue > apayer)
		{
			// Held at 1 until Bulle_off completes, after the bubble's 2-second hold.
			LittleMarket_globales2.test_monnaie = 1;
			StartCoroutine(Bulle_on(rappel, 2));
			StartCoroutine(LittleMarket_tools2.MoveSpriteXY("piece50p", 4.049f, -0.071f, 12f * delta, true, false));
			return true;
		}

		if (avantvalue == apayer)
		{
			// Marks the sale won, which also stops further coin sprites being placed by a drop.
			LittleMarket_globales2.gagne = 1;
			LittleMarket_globales2.test_monnaie = 1;
			StartCoroutine(Bulle_on(aurevoir, 2));
			StartCoroutine(LittleMarket_tools2.MoveSpriteXY("piece50p", 4.049f, -0.071f, 96f * delta, false, false));
			Rammasse_argent();
			LittleMarket_tools2.Play_sfx("sfx_new");
			return false;
		}

		return false;
	}

	/// <summary>
	/// Raises the bubble and its black text from the current alpha to 1 in 0.08 steps every 0.03 s,
	/// 13 steps or about 0.39 s from zero. It then waits time seconds when time is non-zero and
	/// starts the fade-out.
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
				// Clamping to the target guarantees the loop's != test eventually fails.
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
	/// Lowers alpha by 0.04 per 0.03 s, about 0.75 s from full, and only then re-enables drags by
	/// clearing test_monnaie.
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
	/// Closes the hand: hides "mainouverte", jumps "mainfermee" to (-0.962, -0.247), animates it
	/// back to its saved spot, and sets fl_porte_monnaie to 1.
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
