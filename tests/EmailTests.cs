using System.IO;
using System.Linq;
using Dalberix;
using LittleMarketHost;
using UnityEngine;
using Xunit;

/// <summary>
/// The e-mail sign-up module (Dalberix/enteremailmodule) run as `dotnet run --project host -- enteremailmodule`
/// runs it: alone in its scene, with the host's sign-up server stand-in, driven by the host's commands.
/// </summary>
public class EmailTests
{
	static readonly SignupServer s_Server = Program.StartSignup();

	/// <summary>The module's scene, loaded as the host's second form loads it, on this save folder.</summary>
	static void Open(string saves)
	{
		Engine.Reset();
		Application.persistentDataPath = saves;
		chocoI18N.SetLanguage(eCHOCO_LANGUAGE.EN);
		Engine.LoadScene(Scenes.InstallComponent(Scenes.FindComponent("enteremailmodule")));
		Play.Do("wait 0.1");
	}

	/// <summary>The grown-up reads the gate's question on screen and answers it on its keypad, or cancels.</summary>
	static void Gate(bool pass)
	{
		string[] q = GUI.Labels.Single(l => l.EndsWith(" = ?")).Split(' ');
		if (pass)
			foreach (char d in (int.Parse(q[0]) * int.Parse(q[2])).ToString())
				Play.Do("click " + d);
		Play.Do(pass ? "click OK" : "click Cancel", "wait 1");
	}

	/// <summary>Tap the field, pass the gate, type the address on the on-screen keyboard and close it.</summary>
	static void Enter(string address)
	{
		Play.Do("click Enter your e-mail", "wait 0.1");
		Gate(true);
		Play.Do("type " + address, "enter", "wait 1");
	}

	static int Sent()
	{
		lock (s_Server.SignUps)
			lock (s_Server.Subscriptions)
				return s_Server.SignUps.Count + s_Server.Subscriptions.Count;
	}

	[Fact]
	public void AValidAddressIsRecordedThankedAndRememberedAnInvalidOneSendsNothing()
	{
		Assert.NotNull(s_Server);
		string saves = Directory.CreateTempSubdirectory("littlemarket").FullName;
		Open(saves);
		int before = Sent();

		Enter("abc");
		Assert.Contains("Oops!", GUI.Labels);
		Assert.Equal(before, Sent());
		Play.Do("tap enteremailmodule", "wait 0.5");
		Assert.Contains("Enter your e-mail", GUI.Buttons);

		Enter("kid@example.com");
		Assert.Contains("Thank you!", GUI.Labels);
		Assert.StartsWith("https://", Dalberix.webservice_put.s_mailURL);
		lock (s_Server.SignUps)
		{
			SignUp s = s_Server.SignUps.Last();
			Assert.Equal(("kid@example.com", "en", "1.0", SystemInfo.deviceModel), (s.Email, s.Lang, s.AppVersion, s.Device));
		}
		lock (s_Server.Subscriptions)
			Assert.Equal("kid@example.com", s_Server.Subscriptions.Last());
		Assert.Equal(before + 2, Sent());
		Play.Do("tap enteremailmodule", "wait 0.5");
		Play.NoErrors();

		// A restart on the same saves: the module stays hidden.
		Open(saves);
		Assert.Empty(GUI.Buttons);
		Assert.Empty(GUI.Labels);
	}

	[Fact]
	public void ThePrivacyPageOpensOnlyOnceTheChildGateIsPassed()
	{
		const string page = "chocoUnityPlayerActivity.openURL(\"http://www.publisher.example/en/privacypolicy\")";
		Open(Directory.CreateTempSubdirectory("littlemarket").FullName);

		Play.Do("click emailbehindBackground", "wait 0.1");
		Gate(false);
		Assert.DoesNotContain(AndroidJavaObject.Calls, c => c.Contains("openURL"));
		Assert.False(chocoChildSecurity.IsVisible());

		Play.Do("click emailbehindBackground", "wait 0.1");
		Gate(true);
		Assert.Contains(page, AndroidJavaObject.Calls);
		Assert.False(chocoChildSecurity.IsAllowed());
		Play.NoErrors();
	}
}
