/*
 * Lets the player drag the card, only when Mode_Game is 1, and pay by dropping it on the open
 * hand. That drop ends the purchase without comparing amounts. It sets gagne and test_monnaie,
 * shows the goodbye bubble and plays the same closed-hand animation and bubble fade as the note
 * script. A drop anywhere else sends the card back to (0.439, -0.873).
 */
using System.Collections;
using System.Collections.Generic;
using MyProject.Common2;
using UnityEngine;

public class LittleMarket_cartebleue : MonoBehaviour
{
	public Camera m_ViewCamera;
	public RaycastHit hitInfo;
	public Ray ray;
	private GameObject objpiece;
	private long mypickup;

	private void Start()
	{
		m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
		// The card moves itself, whereas the note script drags a separate sprite.
		objpiece = gameObject;
		mypickup = -1L;
	}

	private void Update()
	{
		if (LittleMarket_globales2.Mode_Game != 1)
		{
			return;
		}
		if (mypickup == -1L)
		{
			if (Input.GetMouseButtonDown(0))
			{
				// Blocked while a bubble is shown; Bulle_off clears test_monnaie after fading out.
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
				paye_en_carte();
				LittleMarket_tools2.Play_sfx("sfx_cash_register");
				return;
			}
			// The speed of 25600 is not scaled by frame time, unlike the closed-hand slide in
			// Rammasse_argent.
			StartCoroutine(LittleMarket_tools2.MoveSpriteXY("cartebleue", 0.439f, -0.873f, 25600f, false, false));
			return;
		}
		SetPosition(Input.mousePosition.x, Input.mousePosition.y);
	}

	/// <summary>
	/// Same mapping as for the note: the screen centre becomes 0, y spans -1 to 1 and x is scaled
	/// by width/height.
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
	/// Reads neither totaldollars nor the price, so any drop on the hand completes the purchase.
	/// </summary>
	private void paye_en_carte()
	{
		string aurevoir = LittleMarket_languagetreatment.GetTextWithKey("SELLER_payment_bye");
		LittleMarket_globales2.gagne = 1;
		LittleMarket_globales2.test_monnaie = 1;
		StartCoroutine(Bulle_on(aurevoir, 2));
		StartCoroutine(LittleMarket_tools2.MoveSpriteXY("cartebleue", 0.46f, -1.725f, 25600f, false, false));
		Rammasse_argent();
		LittleMarket_tools2.Play_sfx("sfx_new");
	}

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

	/// <summary>
	/// Fades in by 0.08 alpha every 0.03 s, clamped to 1 so the loop ends. After time seconds it
	/// starts Bulle_off, which fades out and then clears test_monnaie.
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
}
