// Stand-in for the company's chocoApple native plug-in: AppleAlert shows a device alert. There is
// no one to tap it, so it logs the alert and answers at once through its callback with the button
// at AnswerIndex, the first one (OK/YES).
using System;
using UnityEngine;
using Dalberix;

namespace chocoApple
{
	public static class AppleAlert
	{
		/// <summary>
		/// Index of the button that answers every alert: 0, the first button.
		/// </summary>
		public static int AnswerIndex = 0;

		public static void DisplayAlert(string title, string message, string[] buttons, Func<eCHOCO_POPUP_BUTTON, bool> callback)
		{
			int index = Math.Max(0, Math.Min(AnswerIndex, buttons.Length - 1));
			eCHOCO_POPUP_BUTTON answer;
			if (buttons.Length == 0 || !Enum.TryParse(buttons[index], true, out answer))
				answer = index == 0 ? eCHOCO_POPUP_BUTTON.OK : eCHOCO_POPUP_BUTTON.CANCEL;
			Debug.Log("[alert] " + title + ": " + message + " [" + string.Join("|", buttons) + "] -> " + answer);
			if (callback != null)
				callback(answer);
		}
	}
}
