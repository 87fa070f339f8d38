using System.Collections;
using System.Collections.Generic;
using MyProject.Common2;
using UnityEngine;

/// <summary>
/// Bank card drag, active only when Mode_Game is 1. Dropping it on the open hand pays the full
/// price in one go, with no amount check.
/// </summary>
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
			// A miss sends the card straight back; the very high speed makes the move effectively
			// instant.
			StartCoroutine(LittleMarket_tools2.MoveSpriteXY("cartebleue", 0.439f, -0.873f, 25600f, false, false));
			return;
		}
		SetPosition(Input.mousePosition.x, Input.mousePosition.y);
	}

	private void SetPosition(float x, float y)
	{
		float num = Screen.width;
		float num2 = Screen.height;
		float num3 = num / num2;
		x -= num / 2f;
		y -= num2 / 2f;
		Vector3 localPosition;
		localPosition.x = num3 * 2f * x / num;
		localPosition.y = 2f * y / num2;
		localPosition.z = -16.1f;
		objpiece.transform.localPosition = localPosition;
	}

	/// <summary>
	/// Ends the sale at once: gagne is set and input locks until the bubble fades.
	/// </summary>
	private void paye_en_carte()
	{
		string textWithKey = LittleMarket_languagetreatment.GetTextWithKey("SELLER_payment_bye");
		LittleMarket_globales2.gagne = 1;
		LittleMarket_globales2.test_monnaie = 1;
		StartCoroutine(Bulle_on(textWithKey, 2));
		StartCoroutine(LittleMarket_tools2.MoveSpriteXY("cartebleue", 0.46f, -1.725f, 25600f, false, false));
		Rammasse_argent();
		LittleMarket_tools2.Play_sfx("sfx_new");
	}

	private void Rammasse_argent()
	{
		float num = Time.deltaTime * 60f;
		GameObject gameObject = GameObject.Find("mainouverte");
		LittleMarket_Helper.SetVisible(gameObject, false);
		gameObject = GameObject.Find("mainfermee");
		Vector3 localPosition = gameObject.transform.localPosition;
		Vector3 vector = localPosition;
		localPosition.x = -0.962f;
		localPosition.y = -0.247f;
		gameObject.transform.localPosition = localPosition;
		StartCoroutine(LittleMarket_tools2.MoveSpriteXY("mainfermee", vector.x, vector.y, 4f * num, true, false));
		LittleMarket_globales2.fl_porte_monnaie = 1;
	}

	/// <summary>
	/// Same fade-in as the banknote bubble: 0.08 alpha per 0.03 s, then a hold of time seconds.
	/// </summary>
	private IEnumerator Bulle_on(string texte, int time = 0)
	{
		GameObject gameObject = GameObject.Find("bulle");
		tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
		Color color = sprite.color;
		GameObject gameObject2 = GameObject.Find("textbulle");
		tk2dTextMesh textMesh = gameObject2.GetComponent<tk2dTextMesh>();
		Color color2 = color;
		color2.r = 0f;
		color2.g = 0f;
		color2.b = 0f;
		float target = 1f;
		gameObject2.GetComponent<tk2dTextMesh>().text = texte;
		gameObject2.GetComponent<tk2dTextMesh>().Commit();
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
			color2.a = color.a;
			textMesh.color = color2;
			textMesh.Commit();
			yield return new WaitForSeconds(0.03f);
		}
		if (time != 0)
		{
			yield return new WaitForSeconds((float)time);
		}
		StartCoroutine(Bulle_off());
		yield break;
	}

	/// <summary>
	/// test_monnaie returns to 0 only here, unlocking input once the bubble has faded.
	/// </summary>
	private IEnumerator Bulle_off()
	{
		GameObject gameObject = GameObject.Find("bulle");
		tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
		Color color = sprite.color;
		GameObject gameObject2 = GameObject.Find("textbulle");
		tk2dTextMesh textMesh = gameObject2.GetComponent<tk2dTextMesh>();
		Color color2 = color;
		color2.r = 0f;
		color2.g = 0f;
		color2.b = 0f;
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
			color2.a = color.a;
			textMesh.color = color2;
			textMesh.Commit();
			yield return new WaitForSeconds(0.03f);
		}
		LittleMarket_globales2.test_monnaie = 0;
		yield break;
	}
}
