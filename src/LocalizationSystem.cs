using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class LocalizationSystem
{
	//current language set to English by default
	public enum Languages
	{
		English = 0,
		Korean,
		Japanese,
		Spanish, 
		ChineseSimplified,
		German,
		French, 
		ChineseTraditional, 
		BrazilPortuguese,
		Russian,
		Portuguese,
        Italian,
		TOTAL
	}

	//the path name for all asset bundle language
	const string ASSET_PATH = "Language/{0}/{1}";
	//current language set to English by default
	private static Languages currentLanguage;

	//the default language
	private static Languages defaultLanguage = Languages.English;

	//available languages
	private static List<string> availableLanguages = new List<string>();

	//reusable string builder
	private static StringBuilder strBuilder = new StringBuilder();

	public static void init()
	{
		initAvailableLanguages();

		string _str = string.Empty;

		//if there's no prefs related to language, set the language based on system language, and save it.
		if(!PlayerPrefs.HasKey("HiveCurrentLanguage"))
		{
			SystemLanguage _systemLanguage = Application.systemLanguage;

			if(checkLanguageAvailability(_systemLanguage))
			{
				_str = _systemLanguage.ToString();
				//brazil pt! hueeee
				if(_str == Languages.Portuguese.ToString() && PluginAgent.Instance.getCurrentLanguage() == "pt_BR")
				{
					_str = Languages.BrazilPortuguese.ToString();
				}

				// Relies on Languages names matching SystemLanguage names; only Portuguese plus a
				// pt_BR device locale maps to BrazilPortuguese.
				currentLanguage = (Languages)System.Enum.Parse(typeof(Languages), _str, true);
			}
			else
				currentLanguage = defaultLanguage;

			// The choice is saved so later launches keep it even if the device language changes.
			save();
		}else
		{
			_str = PlayerPrefs.GetString("HiveCurrentLanguage");

			//if it's available use that, use default otherwise
			if(checkLanguageAvailability(_str))
			{
				// A saved name that is no longer in the enum falls back to English instead of
				// throwing in Enum.Parse.
				currentLanguage = (Languages)System.Enum.Parse(typeof(Languages), _str, true);
			}else
				currentLanguage = defaultLanguage;
		}
	}


	//init all the available languages into a dictionary
	private static void initAvailableLanguages()
	{
		// The list is static, so a second init must not add duplicates.
		if(availableLanguages.Count > 0)
		{
			Debug.LogWarning("[LANGUAGE_SYSTEM] Already Initialized");
			return;
		}

		// Covers every enum value including TOTAL, so "TOTAL" also passes the availability checks.
		int _count = System.Enum.GetValues(typeof(Languages)).Length;

		for(int i = 0; i < _count; i++)
		{
			Languages _language = (Languages)i;
			string _str = _language.ToString();

			availableLanguages.Add(_str);
		}
	}
	//check if the languages is available in the system
	private static bool checkLanguageAvailability(SystemLanguage systemLanguage)
	{
		for(int i = 0; i < availableLanguages.Count; i++)
		{
			if(availableLanguages[i] == systemLanguage.ToString())
			{
				return true;
			}
		}

		return false;
	}
	//check if the languages is available in the string
	private static bool checkLanguageAvailability(string strLanguage)
	{
		for(int i = 0; i < availableLanguages.Count; i++)
		{
			if(availableLanguages[i] == strLanguage)
			{
				return true;
			}
		}
		
		return false;
	}
	/*for now this class doesn't need instance*/
	public static LocalizationSystem.Languages getCurrentLanguage()
	{
		return currentLanguage;
	}

	private static void save()
	{
		PlayerPrefs.SetString("HiveCurrentLanguage", currentLanguage.ToString());
	}
	//get the resource path
	public static Object getAsset(string pathName)
	{
		// A missing localized asset falls back to the English folder; null is returned only if
		// both are missing.
		Object t_returnedObject = Resources.Load(string.Format(ASSET_PATH, currentLanguage.ToString(), pathName));

		//if the resources is null, do another check to see if the resources exists in the default path (maybe we missed something with translation stuff, at least now we wont get a pink uglay button
		if(t_returnedObject == null)
		{
			t_returnedObject = Resources.Load(string.Format(ASSET_PATH, defaultLanguage.ToString(), pathName));
		}

		return t_returnedObject;
	}
	//load a sprite
	public static Sprite getSprite(string pathName)
	{
		Sprite t_returnedObject = Resources.Load<Sprite>(string.Format(ASSET_PATH, currentLanguage.ToString(), pathName));
		if(t_returnedObject == null)
		{
			t_returnedObject = Resources.Load<Sprite>(string.Format(ASSET_PATH, defaultLanguage.ToString(), pathName));
		}
		return t_returnedObject;
	}
	//get font asset
	public static Object getAssetFont(string pathName)
	{
		strBuilder.Length = 0;
		// Fonts are shared by all languages and are not under a language folder.
		strBuilder.Append("Language/Font/" + pathName);
		return Resources.Load( strBuilder.ToString() ); 
	}
	//get the texture (translated)
	public static Object getAssetTexture(string pathName)
	{
		return getAsset("Texture/" + pathName);
	}
	public static GameObject getAssetPrefab(string pathName)
	{
		GameObject _loadedObject = LocalizationSystem.getAsset("Prefab/" + pathName) as GameObject;
		GameObject _instantiateObj = null;

		if(_loadedObject != null)
		{
			_instantiateObj = (GameObject)Object.Instantiate(_loadedObject);
		}

		return _instantiateObj;
	}
	
	//get the sprite texture (translated)
	public static Sprite getAssetSprite(string pathName)
	{
		return getSprite("Texture/" + pathName);
	}
	//get string table only for string table !
	public static Object getStrTable(string pathName)
	{
		/*Use the current language when loading the string table */
		strBuilder.Length = 0;
		// No English fallback here, unlike getAsset; a missing table returns null.
		strBuilder.Append("Language/" + currentLanguage.ToString() + "/" + pathName);

		return Resources.Load( strBuilder.ToString() );
	}
	//reset player language prefs, called when new game reset button clicked
	public static void resetLastLanguagePrefs()
	{
		if(PlayerPrefs.HasKey("HiveCurrentLanguage"))
		{
			PlayerPrefs.DeleteKey("HiveCurrentLanguage");
		}
	}
	//switch language
	public static void switchLanguage(Languages language)
	{
		//same no need changes
		if(language == currentLanguage)
		{
			return;
		}

		currentLanguage = language;
		save();
	}

	public static Texture2D LocalizeAssetMeshRenderer(MeshRenderer meshRenderer, string textureName)
	{
		// This cast throws if the asset exists but is not a Texture2D; a missing asset gives null
		// and leaves the material untouched.
		Texture2D _texture = (Texture2D)LocalizationSystem.getAssetTexture(textureName);
		
		if(_texture != null)
		{
			meshRenderer.material.mainTexture = _texture;
		}

		return _texture;
	}
}
