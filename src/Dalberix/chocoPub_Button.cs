/*
 * Slides a stop-ads button in from off-screen and, when it is tapped, asks chocoPub to run
 * StopPub. Awake pins the object to the camera's top-right corner and scales it by the
 * orthographic size. FSM then runs one coroutine per state, in the order INIT, WAIT, SHOW, UPDATE,
 * HIDE and back to WAIT, until ads are stopped and fsmExit deactivates the object. Show(bool) is
 * the only outside input, and WAIT and UPDATE read it every frame.
 */
using UnityEngine;
using System.Collections;

namespace Dalberix
{
	public class chocoPub_Button : MonoBehaviour
	{
		public enum eSTATE
		{
			fsmINIT
			, fsmWAIT
			, fsmSHOW
			, fsmUPDATE
			, fsmHIDE
			, fsmExit
		}

		private const float kSHOW_DURATION = 1.0f;
		private const float kHIDE_DURATION = 0.3f;

		private Camera 		m_MainCamera;
		private BoxCollider2D	m_Collider;
		private Animation		m_Animation;
		private bool		m_bShow = false;

		private Transform	m_BtnTransform;
		private Vector3		m_v3ShowPosition;
		private Vector3		m_v3HidePosition;

		// state machine
		private eSTATE		m_State;

		private static chocoPub_Button s_Instance = null;

		void Awake()
		{
			// Once ads are stopped, or with no "btn" to show, the button is never set up, and the FSM
			// never starts because Start does not run on an inactive object.
			var hBtn = chocoUtils.FindInChildren(this.gameObject, "btn", false);
			if(chocoPub.GetInstance().isStopped() || hBtn == null)
			{
				gameObject.SetActive(false);
				return;
			}

			// to get button position
			m_MainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
			m_Collider = gameObject.GetComponentInChildren<BoxCollider2D>();
			m_Animation = gameObject.GetComponentInChildren<Animation>();

			m_bShow = false;

			m_BtnTransform = hBtn.transform;
			m_v3ShowPosition = m_BtnTransform.localPosition;
			m_v3HidePosition = m_v3ShowPosition;
			// The hidden spot mirrors the shown one across the parent's x origin, e.g. shown x = 2
			// gives hidden x = -2.
			m_v3HidePosition.x = -m_v3HidePosition.x;

			m_BtnTransform.localPosition = m_v3HidePosition;

			var fHeight = m_MainCamera.orthographicSize;
			// Half the view width and height from the camera centre is the top-right corner, e.g.
			// aspect 1.5 and size 5 give (7.5, 5).
			Vector3 v3Position = new Vector3(m_MainCamera.aspect * fHeight, fHeight, m_MainCamera.nearClipPlane + 0.1f);
			Vector3 v3Scale = new Vector3(fHeight, fHeight, 1.0f);

			v3Position += m_MainCamera.transform.position;

			this.transform.position		= v3Position;
			// Only the x scale is used, so x and y both become x times fHeight, and z keeps the
			// old x.
			this.transform.localScale	= this.transform.localScale.x * v3Scale;

			GameObject hTextObj = chocoUtils.FindInChildren(this.gameObject, "text", false);
			var hContainer = hTextObj.GetComponent<TMPro.TextContainer>();
			var hTextMesh = hTextObj.GetComponent<TMPro.TextMeshPro>();

			// The 1/fHeight child scale cancels the parent's growth, so container and font size
			// are multiplied by fHeight to keep the text's on-screen size.
			hContainer.size *= fHeight;
			hTextMesh.fontSize *= fHeight;
			hTextObj.transform.localScale = new Vector3(1.0f/fHeight, 1.0f/fHeight, 1.0f);
		}

		void Start()
		{
			// start fsm
			StartCoroutine(FSM(eSTATE.fsmINIT));
		}

		public void Show(bool bShow)
		{
			m_bShow = bShow;
		}

		private void onStopPubPurchased(bool bPurchased)
		{
			if(bPurchased == true)
			{
				Debug.Log ("Purchased...");
			}
			else
			{
				Debug.Log ("Not Purchased...");
			}
		}

		private IEnumerator FSM(eSTATE state)
		{
			m_State = state;
			while(m_State != eSTATE.fsmExit)
			{
				// Each state is started by its method name, so every state except fsmExit needs a
				// private IEnumerator of the same name that takes eSTATE.
				yield return StartCoroutine(m_State.ToString(), m_State);
			}

			gameObject.SetActive(false);
		}

		private IEnumerator fsmINIT(eSTATE state)
		{
			while(m_State == state)
			{
				yield return null;
				// INIT only waits one frame before WAIT.
				m_State = eSTATE.fsmWAIT;
			}
		}

		private IEnumerator fsmWAIT(eSTATE state)
		{
			while(m_State == state)
			{
				if(chocoPub.GetInstance().isStopped())
				{
					m_State = eSTATE.fsmExit;
					// Leaving without yielding lets FSM deactivate the object on this same frame.
					break;
				}

				if(m_bShow)
				{
					m_State = eSTATE.fsmSHOW;
				}

				yield return null;
			}
		}

		private IEnumerator fsmSHOW(eSTATE state)
		{
			float t = 0.0f;
			var d = kSHOW_DURATION;
			while(m_State == state)
			{
				t += Time.deltaTime;
				if(t > d)
				{
					// Clamping t to d makes the last frame land exactly on the shown position.
					t = d;
					m_State = eSTATE.fsmUPDATE;
				}

				var tween = chocoTween.BounceEaseOut(t, 0.0f, 1.0f, d);
				m_BtnTransform.localPosition = Vector3.Lerp(m_v3HidePosition, m_v3ShowPosition, tween);

				yield return null;
			}
		}

		private IEnumerator fsmUPDATE(eSTATE state)
		{
			while(m_State == state)
			{
				if(chocoPub.GetInstance().isStopped())
				{
					m_State = eSTATE.fsmHIDE;
				}
				else if(m_bShow == false)
				{
					m_State = eSTATE.fsmHIDE;
				}
				else
				{
					if((chocoPlugins.Instance().isSystemBusy () ) == false
						&& chocoInput.GetMouseButtonDown(0))
					{
						if(chocoInput.IsInCollider(m_MainCamera, m_Collider))
						{
							if(m_Animation != null)
							{
								m_Animation.Stop();
								m_Animation.Play();
							}

							// The result is only logged here; once ads are stopped, isStopped
							// sends UPDATE to HIDE, which returns to WAIT, which exits.
							chocoPub.GetInstance().StopPub(onStopPubPurchased);
						}
					}
				}

				yield return null;
			}
		}

		private IEnumerator fsmHIDE(eSTATE state)
		{
			float t = 0.0f;
			var d = kHIDE_DURATION;
			while(m_State == state)
			{
				t += Time.deltaTime;
				if(t > d)
				{
					t = d;
					m_State = eSTATE.fsmWAIT;
				}

				var tween = chocoTween.ExpoEaseIn(t, 0.0f, 1.0f, d);
				m_BtnTransform.localPosition = Vector3.Lerp(m_v3ShowPosition, m_v3HidePosition, tween);

				yield return null;
			}
		}

		public static chocoPub_Button GetInstance()
		{
			// Unity's bool conversion treats a destroyed instance as missing, so the lookup runs
			// again.
			if(s_Instance)
			{
				return s_Instance;
			}

			s_Instance = GameObject.FindObjectOfType<chocoPub_Button>();
			if(s_Instance == null)
			{
				GameObject hObj = new GameObject("chocoPub_Button");
				// A new object is not marked DontDestroyOnLoad, unlike the chocoPub instance, and
				// it has no child "btn", so Awake leaves it inactive.
				s_Instance = hObj.AddComponent<chocoPub_Button>();
			}

			return s_Instance;
		}
	}
}
