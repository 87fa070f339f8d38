using UnityEngine;

namespace Dalberix {
/// <summary>
/// Entry to the platform plugin: chocoPlugins_Android on Android, chocoPlugins_OSX anywhere else.
/// The object is made and initialised on the first call and kept for the whole run.
/// </summary>
public static class chocoPlugins {

	static IChocoPlugins s_Instance = null;

	public static IChocoPlugins Instance()
	{
		if (s_Instance == null)
		{
			if (Application.platform == RuntimePlatform.Android)
				s_Instance = new chocoPlugins_Android();
			else
				s_Instance = new chocoPlugins_OSX();
			s_Instance.Init();
		}
		return s_Instance;
	}
}
}
