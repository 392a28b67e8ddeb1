// Stand-in for the SmartLocalization plugin (namespace SmartLocalization). A language is a JSON object of
// key -> text at Resources path "Localization/<languageCode>" (a TextAsset); the languages supported are
// the files found there. A key that the loaded language lacks reads as null.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace SmartLocalization
{
	public class SmartCultureInfo
	{
		public string languageCode, englishName, nativeName;
		public bool isRightToLeft;

		public SmartCultureInfo(string languageCode)
		{
			this.languageCode = englishName = nativeName = languageCode;
			try
			{
				CultureInfo c = new CultureInfo(languageCode);
				englishName = c.EnglishName;
				nativeName = c.NativeName;
				isRightToLeft = c.TextInfo.IsRightToLeft;
			}
			catch (CultureNotFoundException) { }
		}
		public override string ToString() { return "SmartCultureInfo: " + languageCode + " (" + englishName + ", " + nativeName + ")"; }
	}

	public class LanguageManager : MonoBehaviour
	{
		const string folder = "Localization";
		static LanguageManager instance;
		static LanguageManager() { EngineLoop.onReset += () => instance = null; }

		// Made on first use and kept across scenes; it loads the device's language if a file has it, else the default.
		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject("LanguageManager");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<LanguageManager>();
					SmartCultureInfo device = instance.GetDeviceCultureIfSupported();
					instance.Load(device != null ? device.languageCode : instance.defaultLanguage);
				}
				return instance;
			}
		}

		public string defaultLanguage = "en";
		Dictionary<string, string> texts = new Dictionary<string, string>();
		public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

		// One culture per language file.
		List<SmartCultureInfo> Supported() { return Resources.LoadAll<TextAsset>(folder).Select(t => new SmartCultureInfo(t.name)).ToList(); }
		public int NumberOfSupportedLanguages { get { return Supported().Count; } }

		// The supported culture whose English name is the device's language, or null.
		public SmartCultureInfo GetDeviceCultureIfSupported()
		{
			string device = Application.systemLanguage.ToString();
			return Supported().FirstOrDefault(c => c.englishName == device);
		}

		public void ChangeLanguage(string languageCode)
		{
			if (!Supported().Any(c => c.languageCode == languageCode)) { Debug.LogWarning("LanguageManager: language not supported: " + languageCode); return; }
			Load(languageCode);
		}

		void Load(string languageCode)
		{
			TextAsset file = Resources.Load<TextAsset>(folder + "/" + languageCode);
			texts = file != null ? JsonConvert.DeserializeObject<Dictionary<string, string>>(file.text) : new Dictionary<string, string>();
			CurrentlyLoadedCulture = new SmartCultureInfo(languageCode);
		}

		public string GetTextValue(string key)
		{
			string text;
			return key != null && texts.TryGetValue(key, out text) ? text : null;
		}
	}
}
