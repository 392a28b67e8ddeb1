// Stand-in for the GameAnalytics SDK (namespace GameAnalyticsSDK): the settings the game reads. As the SDK does, the
// settings come from the Resources asset "GameAnalytics/Settings"; without one the stand-in's settings have the one
// platform it runs on configured, with the application's version as its build.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public class GameAnalytics : MonoBehaviour
	{
		static Setup.Settings settings;

		static GameAnalytics() { EngineLoop.onReset += () => settings = null; }

		public static Setup.Settings SettingsGA
		{
			get
			{
				if (settings == null)
				{
					settings = Resources.Load<Setup.Settings>("GameAnalytics/Settings");
					if (settings == null)
					{
						settings = ScriptableObject.CreateInstance<Setup.Settings>();
						settings.Build.Add(Application.version);
					}
				}
				return settings;
			}
		}
	}
}

namespace GameAnalyticsSDK.Setup
{
	public class Settings : ScriptableObject
	{
		// One build string per configured platform.
		public List<string> Build = new List<string>();
	}
}
