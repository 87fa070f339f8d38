/*
 * Lets the player drag an item off the scale and either drop it back onto the scale or drop it
 * elsewhere. The script keeps its own drag state in mypickup. Several shared globals link it to
 * the rest of the scene: pick allows one drag at a time, nb_fruits and fruits hold counts, and
 * balance is the index of the item kind, used to pick the drag sprite in pickitems. A press starts
 * a drag only when Test_Collision(sbalance) returns 1. The drag sprite then follows the pointer
 * every frame until release. On release, a drop that passes the same test rebuilds the item in a
 * slot chosen by GetTarget; any other drop discards it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class LittleMarket_objetbalance : MonoBehaviour
{
	#region members

	public Camera	m_ViewCamera;
	/// <summary>
	/// Drag state for this instance: -1 means idle and waiting for a press, 1 means a drag is
	/// running and the drag sprite follows the pointer.
	/// </summary>
	private long mypickup;
	
	/// <summary>
	/// Slot index of this item on the scale. It is passed to ClearTarget when the item is lifted,
	/// and clones made on a drop get the rang they were placed in.
	/// </summary>
	public int  id;

	#endregion members

	#region MonoBehaviour methods

	void Start()
	{
		m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
		mypickup = -1;
	}

	void Update()
	{
		Ray rayon;
		GameObject obj;
		GameObject obj2;
		GameObject obj_up=gameObject;
		Vector3 pos;
		Vector3 echelle=new Vector3();
		Quaternion rotation=new Quaternion();
		Vector3 eulers;
		int rang;

		RaycastHit hitInfo;

		// While assez is 1 the object ignores input entirely, including mid-drag frames, so a drag
		// in progress stays frozen.
		if(MyProject.Common2.LittleMarket_globales2.assez == 1)
			return;


		if ( mypickup == -1 )
		{
			if ( Input.GetMouseButtonDown(0) )
			{
				rayon = m_ViewCamera.ScreenPointToRay ( Input.mousePosition );
				if(GetComponent<Collider>().Raycast(rayon,out hitInfo, 1E+08f ))	// on a bien cliqué dessus
				{
					if(LittleMarket_tools2.Test_Collision(MyProject.Common2.LittleMarket_globales2.sbalance) == 1)
					{
						// pick is shared by every item on the scale, so a second item cannot start
						// a drag while one is held.
						if(MyProject.Common2.LittleMarket_globales2.pick == 1)
							return;
						MyProject.Common2.LittleMarket_globales2.pick = 1;
						MyProject.Common2.LittleMarket_globales2.nb_fruits--;
						// The count is lowered first, so the slot is freed and this object hidden
						// only when fewer than 8 remain. For example, 9 becomes 8 and skips the
						// branch, while 8 becomes 7 and frees slot id.
						if(MyProject.Common2.LittleMarket_globales2.nb_fruits < 8)
						{
							rang = obj_up.GetComponent<LittleMarket_objetbalance>().id;
							LittleMarket_tools2.ClearTarget(rang);
							MyProject.Common2.LittleMarket_globales2.fruits--;
							LittleMarket_Helper.SetVisible(obj_up, false);
						}
						// Only once fruits has gone below zero is the object named "caba" hidden.
						if(MyProject.Common2.LittleMarket_globales2.fruits < 0)
						{
							obj = GameObject.Find("caba");
							LittleMarket_Helper.SetVisible(obj, false);
						}
						mypickup = 1;
						// The drag sprite is a shared per-kind object indexed by balance. It is
						// shown and positioned at the pointer in the same frame, so it does not
						// flash at its old spot.
						MyProject.Common2.LittleMarket_globales2.pickitems[MyProject.Common2.LittleMarket_globales2.balance].SetActive(true);
						SetPositionOfPickup(MyProject.Common2.LittleMarket_globales2.balance, Input.mousePosition.x, Input.mousePosition.y );

						LittleMarket_tools2.Poids_en_moins(MyProject.Common2.LittleMarket_globales2.balance);
					}
				}
			}
		}
		else
		{
			// Only the release frame ends the drag; every other frame falls to the else branch and
			// moves the sprite to follow the pointer.
			if(Input.GetMouseButtonUp (0))
			{
				rayon = m_ViewCamera.ScreenPointToRay ( Input.mousePosition );
				if(mypickup != -1)
				{
					// The same collision test as at pickup decides whether this is a drop back
					// onto the scale or a drop outside it.
					if(LittleMarket_tools2.Test_Collision(MyProject.Common2.LittleMarket_globales2.sbalance) == 1)
					{
						LittleMarket_tools2.Play_sfx("sfx_go_scale");
						MyProject.Common2.LittleMarket_globales2.nb_fruits++;
						// The scale shows a limit of 8 items. At 8 or more the count in nb_fruits
						// still rises, but no new object is built.
						if(MyProject.Common2.LittleMarket_globales2.fruits < 8)
						{
							MyProject.Common2.LittleMarket_globales2.fruits++;

							// A fresh slot is requested and this object is destroyed. Unity defers
							// Destroy to the end of the frame, so obj_up stays usable for the rest
							// of this Update.
							rang = LittleMarket_tools2.GetTarget();
							Destroy(obj_up);
							// targetbalance holds 5 floats per slot: entry 2 is a uniform x/y
							// scale and entry 3 is a z rotation in degrees. For example, rang 2
							// reads indices 12 and 13.
							echelle.x = LittleMarket_tools2.targetbalance[rang*5+2];
							echelle.y = echelle.x;
							echelle.z = 0;
							eulers.x=0;
							eulers.y=0;
							eulers.z=LittleMarket_tools2.targetbalance[rang*5+3];
							rotation = Quaternion.Euler(eulers);

							// The slot position comes from a scene marker named "posfruits" plus
							// rang; only x and y are copied, and z is fixed at -14 below.
							pos.x = GameObject.Find("posfruits"+rang).transform.position.x;
							pos.y = GameObject.Find("posfruits"+rang).transform.position.y;
							// The clone carries this same component, so it can be dragged again;
							// its id is set to the slot it now occupies.
							obj2 = Instantiate(MyProject.Common2.LittleMarket_globales2.pickitems_sansombre[MyProject.Common2.LittleMarket_globales2.balance]);
							obj2.GetComponent<LittleMarket_objetbalance>().id=rang;
							pos.z=-14;
							obj2.transform.localPosition=pos;
							obj2.transform.localScale = echelle;
							obj2.transform.localRotation = rotation;

							// The clone is parented under ancrage_fruits after its local values
							// are set. The transform.parent setter keeps the world position, so
							// the values act as world coordinates at that moment.
							obj=GameObject.Find("ancrage_fruits");
							obj2.name="fruits_"+rang;
							obj2.transform.parent=obj.transform;
							MyProject.Common2.LittleMarket_globales2.pickitems[MyProject.Common2.LittleMarket_globales2.balance].SetActive(false);

							LittleMarket_tools2.Poids_en_plus(MyProject.Common2.LittleMarket_globales2.balance);
							mypickup = -1;
						}
						else
						{
							// At the limit the drag ends like a successful drop, with the sprite
							// hidden and the weight added back, but no object is rebuilt.
							MyProject.Common2.LittleMarket_globales2.pickitems[MyProject.Common2.LittleMarket_globales2.balance].SetActive(false);
							LittleMarket_tools2.Poids_en_plus(MyProject.Common2.LittleMarket_globales2.balance);
							mypickup = -1;
						}
					}
					else
					{
						// Dropped outside the scale: nothing is added back, and the weight removed
						// at pickup stays removed.
						MyProject.Common2.LittleMarket_globales2.pickitems[MyProject.Common2.LittleMarket_globales2.balance].SetActive(false);
						LittleMarket_tools2.Play_sfx("sfx_drop_object");

						mypickup = -1;
						// This object was hidden at pickup only when nb_fruits was under 8, so it
						// is destroyed only in that same case.
						if(MyProject.Common2.LittleMarket_globales2.nb_fruits < 8)
							Destroy(obj_up);
					}
					// Once fruits has gone negative, balance becomes -1, which leaves no valid
					// item kind for later drags.
					if(MyProject.Common2.LittleMarket_globales2.fruits < 0)
					{
						MyProject.Common2.LittleMarket_globales2.balance=-1;
					}

					// Clearing pick at the end of every release, whatever the drop outcome, lets
					// another item start a drag.
					MyProject.Common2.LittleMarket_globales2.pick = 0;

				}
			}
			else
			{
				// on suit le doigt
				SetPositionOfPickup(MyProject.Common2.LittleMarket_globales2.balance, Input.mousePosition.x, Input.mousePosition.y );
			}
		}
	}
	#endregion MonoBehaviour methods

	/// <summary>
	/// Maps pointer pixels to local units centred on the screen: y runs from -1 to 1 and x spans
	/// ±aspect. For example, on a 1920×1080 screen with the pointer at (1440, 810): x becomes 480
	/// and then 1.777 × 2 × 480 / 1920 ≈ 0.889, and y becomes 270 and then 0.5.
	/// </summary>
	private void SetPositionOfPickup(long id, float x, float y)
	{
		Vector3 pos=new Vector3();
		float width = Screen.width;
		float height = Screen.height;
		float aspect = width / height;
		x -= width/2;
		y -= height/2;

		pos.x = aspect* 2 * x/ width;
		pos.y = + 2 * y/ height;
		pos.z = -6.1f;
		MyProject.Common2.LittleMarket_globales2.pickitems[id].transform.localPosition=pos;

	}

	/// <summary>
	/// Fades the "bulle" sprite and its black text in together, by 0.08 alpha every 0.03 s. From 0
	/// it reaches 1 in about 13 steps. It then waits time seconds when time is not zero, and starts
	/// Bulle_off.
	/// </summary>
	private IEnumerator Bulle_on(string texte,int time=0)
	{
		// 'bulle' de l'aide pour boutique animation
		GameObject obj = GameObject.Find("bulle");
		tk2dSprite sprt = obj.GetComponent<tk2dSprite > ();
		Color color = sprt.color;
		GameObject objt = GameObject.Find("textbulle");
		tk2dTextMesh textmesh = objt.GetComponent<tk2dTextMesh > ();
		Color colort = color;
		colort.r=0;
		colort.g=0;
		colort.b=0;
		float target;
		target = 1;

		objt.GetComponent<tk2dTextMesh>().text = texte;
		objt.GetComponent<tk2dTextMesh>().Commit();
		
		// Clamping to target makes alpha exactly equal to target, so the != test always ends the
		// loop even though 0.08 steps do not land on 1.
		while(color.a != target)
		{
			if(color.a > target)
			{
				color.a = color.a - 0.08f;
				if(color.a < target)
				{
					color.a = target;		
				}
			}
			else
			{
				color.a = color.a + 0.08f;
				if(color.a > target)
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

		if(time != 0)
		{
			yield return new WaitForSeconds(time);
		}
		StartCoroutine(Bulle_off());

	}

	/// <summary>
	/// The matching fade-out, in steps of 0.04 (about 25 steps of 0.03 s from full opacity). It
	/// clears test_monnaie only after the bubble is fully transparent.
	/// </summary>
	IEnumerator Bulle_off()
	{
		// 'bulle' de l'aide pour boutique animation
		GameObject obj = GameObject.Find("bulle");
		tk2dSprite sprt = obj.GetComponent<tk2dSprite > ();
		Color color = sprt.color;
		GameObject objt = GameObject.Find("textbulle");
		tk2dTextMesh textmesh = objt.GetComponent<tk2dTextMesh > ();
		Color colort = color;
		colort.r=0;
		colort.g=0;
		colort.b=0;

		float target;
		target = 0;

		while(color.a != target)
		{
			if(color.a > target)
			{
				color.a = color.a - 0.04f;
				if(color.a < target)
				{
					color.a = target;		
				}
			}
			else
			{
				color.a = color.a + 0.04f;
				if(color.a > target)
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

		MyProject.Common2.LittleMarket_globales2.test_monnaie = 0;

	}

}
