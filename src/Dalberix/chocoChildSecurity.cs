using UnityEngine;

namespace Dalberix
{
	/// <summary>
	/// Parental gate. ShowChildSecurity asks a multiplication ("7 x 8 = ?") that a grown-up answers
	/// on a keypad of buttons "0" to "9", then "OK"; "Cancel" leaves without passing, and a wrong
	/// answer asks a new question. The gate is drawn in OnGUI by a hidden object named
	/// "chocoChildSecurity", made on the first call and kept across scenes.
	/// While it is up IsVisible is true; chocoLockInput and the game read that to ignore the input
	/// behind it. IsAllowed is true only once the gate was passed, until Disallow or the next ask.
	/// </summary>
	public static class chocoChildSecurity
	{
		static chocoChildSecurity_GUI s_GUI = null;

		public static void ShowChildSecurity()
		{
			if (s_GUI == null)
			{
				var go = new GameObject("chocoChildSecurity");
				GameObject.DontDestroyOnLoad(go);
				s_GUI = go.AddComponent<chocoChildSecurity_GUI>();
			}
			if (!s_GUI.m_bVisible)
			{
				s_GUI.Ask();
			}
		}

		public static bool IsVisible()
		{
			return s_GUI != null && s_GUI.m_bVisible;
		}

		public static bool IsAllowed()
		{
			return s_GUI != null && s_GUI.m_bAllowed;
		}

		public static void Disallow()
		{
			if (s_GUI != null)
			{
				s_GUI.m_bAllowed = false;
			}
		}
	}

	/// <summary>
	/// The gate's screen; only chocoChildSecurity drives it.
	/// </summary>
	public class chocoChildSecurity_GUI : MonoBehaviour
	{
		static readonly System.Random s_Random = new System.Random();

		internal bool m_bVisible = false;
		internal bool m_bAllowed = false;
		int m_A;
		int m_B;
		string m_Typed = string.Empty;

		public void Ask()
		{
			// Both factors from 3 to 9: a product a young child does not know by heart.
			m_A = s_Random.Next(3, 10);
			m_B = s_Random.Next(3, 10);
			m_Typed = string.Empty;
			m_bAllowed = false;
			m_bVisible = true;
			Debug.Log("[gate] " + m_A + " x " + m_B + " = ?");
		}

		void Close(bool bAllowed)
		{
			m_bAllowed = bAllowed;
			m_bVisible = false;
			Debug.Log(bAllowed ? "[gate] passed" : "[gate] closed");
		}

		void OnGUI()
		{
			if (!m_bVisible)
				return;

			// Drawn over every other OnGUI (the e-mail field uses -100).
			GUI.depth = -1000;
			GUILayout.BeginArea(new Rect(Screen.width * 0.25f, Screen.height * 0.15f, Screen.width * 0.5f, Screen.height * 0.7f));
			GUILayout.Box(m_A + " x " + m_B + " = ?");
			GUILayout.Label(m_Typed);
			string[][] rows = new string[][] {
				new string[] { "1", "2", "3" },
				new string[] { "4", "5", "6" },
				new string[] { "7", "8", "9" },
				new string[] { "Cancel", "0", "OK" },
			};
			string pressed = null;
			for (int i = 0; i < rows.Length; ++i)
			{
				GUILayout.BeginHorizontal();
				for (int j = 0; j < rows[i].Length; ++j)
				{
					if (GUILayout.Button(rows[i][j]))
						pressed = rows[i][j];
				}
				GUILayout.EndHorizontal();
			}
			GUILayout.EndArea();

			if (pressed == "Cancel")
			{
				Close(false);
			}
			else if (pressed == "OK")
			{
				int answer;
				if (int.TryParse(m_Typed, out answer) && answer == m_A * m_B)
				{
					Close(true);
				}
				else
				{
					Debug.Log("[gate] wrong answer " + m_Typed);
					Ask();
				}
			}
			else if (pressed != null && m_Typed.Length < 3)
			{
				m_Typed += pressed;
			}
		}
	}
}
