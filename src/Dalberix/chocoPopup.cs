using UnityEngine;
using TMPro;

namespace Dalberix
{
	/// <summary>
	/// One popup shown by chocoPopupManager. It looks up these children by name, at any depth,
	/// active or not; a popup holds only the ones it needs:
	///   "txt_msg"                                    the message (TextMeshPro or tk2dTextMesh)
	///   "btn_ok", "btn_yes", "btn_no", "btn_cancel"  the buttons, each with a Collider on itself or
	///                                                on a child
	///   "txt_ok", "txt_yes", "txt_no", "txt_cancel"  the button labels (TextMeshPro or tk2dTextMesh)
	///   "spinner"                                    turned while the popup is up (the wait popup)
	/// A null string in Setup keeps the text the scene gave that child.
	/// </summary>
	public class chocoPopup : MonoBehaviour
	{
		/// <summary>
		/// The order must match eCHOCO_POPUP_BUTTON: PopupOnTouched returns the index as the button.
		/// </summary>
		private static readonly string[] s_ButtonName = new string[] { "btn_ok", "btn_yes", "btn_no", "btn_cancel" };
		private static readonly string[] s_LabelName = new string[] { "txt_ok", "txt_yes", "txt_no", "txt_cancel" };

		private GameObject[] m_Buttons = new GameObject[s_ButtonName.Length];
		private GameObject[] m_Labels = new GameObject[s_LabelName.Length];
		private string[] m_LabelDefault = new string[s_LabelName.Length];
		private chocoI18N_String[] m_LabelString = new chocoI18N_String[s_LabelName.Length];
		private GameObject m_Msg = null;
		private string m_MsgDefault = null;
		private chocoI18N_String m_MsgString = null;
		private Transform m_Spinner = null;

		public void Popup_Init()
		{
			m_Msg = chocoUtils.FindInChildren(gameObject, "txt_msg", true);
			m_MsgDefault = GetText(m_Msg);
			for (int i = 0; i < s_ButtonName.Length; ++i)
			{
				m_Buttons[i] = chocoUtils.FindInChildren(gameObject, s_ButtonName[i], true);
				m_Labels[i] = chocoUtils.FindInChildren(gameObject, s_LabelName[i], true);
				m_LabelDefault[i] = GetText(m_Labels[i]);
			}
			var goSpinner = chocoUtils.FindInChildren(gameObject, "spinner", true);
			m_Spinner = (goSpinner != null) ? goSpinner.transform : null;

			// Hidden until the manager opens it.
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Keeps the texts for Popup_Open. yesOK labels both the OK and the YES button: a popup has
		/// one or the other.
		/// </summary>
		public void Setup(chocoI18N_String msg, chocoI18N_String yesOK, chocoI18N_String no, chocoI18N_String cancel)
		{
			m_MsgString = msg;
			m_LabelString[(int)eCHOCO_POPUP_BUTTON.OK] = yesOK;
			m_LabelString[(int)eCHOCO_POPUP_BUTTON.YES] = yesOK;
			m_LabelString[(int)eCHOCO_POPUP_BUTTON.NO] = no;
			m_LabelString[(int)eCHOCO_POPUP_BUTTON.CANCEL] = cancel;
		}

		/// <summary>
		/// Reads every text again in the current language.
		/// </summary>
		public void Redraw()
		{
			SetText(m_Msg, m_MsgString, m_MsgDefault);
			for (int i = 0; i < m_Labels.Length; ++i)
			{
				SetText(m_Labels[i], m_LabelString[i], m_LabelDefault[i]);
			}
		}

		public void Popup_Open()
		{
			Redraw();
			Debug.Log("[popup] open " + name + ": " + GetText(m_Msg));
		}

		public void Popup_Update()
		{
			if (m_Spinner != null)
			{
				m_Spinner.Rotate(Vector3.forward, -360f * Time.deltaTime);
			}
		}

		/// <summary>
		/// The button whose object holds the touched collider or is one of its parents; NONE for any
		/// other collider.
		/// </summary>
		public eCHOCO_POPUP_BUTTON PopupOnTouched(Collider col)
		{
			for (Transform tr = (col != null) ? col.transform : null; tr != null && tr != transform; tr = tr.parent)
			{
				for (int i = 0; i < m_Buttons.Length; ++i)
				{
					if (m_Buttons[i] != null && m_Buttons[i] == tr.gameObject)
					{
						Debug.Log("[popup] " + name + " " + (eCHOCO_POPUP_BUTTON)i);
						chocoPopupManager.GetInstance().PlayClick();
						return (eCHOCO_POPUP_BUTTON)i;
					}
				}
			}
			return eCHOCO_POPUP_BUTTON.NONE;
		}

		public void Popup_Close()
		{
			m_MsgString = null;
			for (int i = 0; i < m_LabelString.Length; ++i)
			{
				m_LabelString[i] = null;
			}
		}

		private static string GetText(GameObject go)
		{
			if (go == null)
				return null;
			var tmp = go.GetComponent<TextMeshPro>();
			if (tmp != null)
				return tmp.text;
			var tk = go.GetComponent<tk2dTextMesh>();
			return (tk != null) ? tk.text : null;
		}

		private static void SetText(GameObject go, chocoI18N_String str, string textDefault)
		{
			if (go == null)
				return;
			if (str != null)
			{
				chocoI18N.GetStringWithKey(ref str);
			}
			var tmp = go.GetComponent<TextMeshPro>();
			if (tmp != null)
			{
				if (str == null)
					tmp.text = textDefault;
				else
					chocoHelper.SetText(tmp, str, (str.m_Size > 0) ? str.m_Size : (float?)null);
				return;
			}
			var tk = go.GetComponent<tk2dTextMesh>();
			if (tk != null)
			{
				chocoHelper.SetText(tk, (str == null) ? (textDefault ?? string.Empty) : str.m_String);
			}
		}
	}
}
