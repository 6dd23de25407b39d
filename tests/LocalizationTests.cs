/*
 * Checks which language the game picks and what follows from it. The saved "HiveCurrentLanguage"
 * pref is used when present; otherwise the device language is chosen and saved, with English for a
 * language not offered. The tests read the string table, a LocalizeFont's size, spacing and
 * offset, and the font slots that fall back to the built-in font. They do so after a start to the
 * main menu or after LocalizationSystem.init alone.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
	const string LANGUAGE = "HiveCurrentLanguage";

	[Fact]
	public void SavedLanguageGivesItsStringsAndFontSizesAndASwitchReappliesThem()
	{
		GameHost.Fresh();
		PlayerPrefs.SetString(LANGUAGE, "Spanish");
		// a LocalizeFont on a pop template's text, as the splash scene holds it
		EngineHost.RegisterScene((int)GlobalDefination.Scene.SPLASH, "Splash", () => {
			Scenes.BuildSplash();
			LocalizeFont localize = GameObject.Find("InfoMessage").AddComponent<LocalizeFont>();
			localize.m_defination = GlobalDefination.FontDefination.TITLE;
			localize.m_fontProperties = new List<LocalizeFont.FontProperties> {
				new LocalizeFont.FontProperties { m_language = LocalizationSystem.Languages.English, m_fontSize = 40 },
				new LocalizeFont.FontProperties { m_language = LocalizationSystem.Languages.Spanish, m_fontSize = 30, m_lineSpacing = 0.8f, m_yOffset = 4f }
			};
		});
		GameHost.RunStartToMainMenu();
		Assert.Equal(LocalizationSystem.Languages.Spanish, LocalizationSystem.getCurrentLanguage());
		Assert.Equal("Aceptar", StringTable.getString(49));
		TextMesh text = ((PopUpConfirmation)PopUpManager.Instance.openPop(GlobalDefination.PopType.POP_INFORMATION)).m_messageText;
		// The Spanish settings apply: the message sits at y 54, 4 above the 50 it has in English.
		Assert.Equal(("TITLE", 30, 0.8f, 54f), (text.font.name, text.fontSize, text.lineSpacing, text.transform.localPosition.y));
		PopUpManager.Instance.terminateAllPop();

		// Switches the language, reloads the strings, then has the pop-ups apply it; the saved
		// pref follows the switch.
		LocalizationSystem.switchLanguage(LocalizationSystem.Languages.English);
		StringTable.switchLang();
		PopUpManager.Instance.ChangeLanguage();
		Assert.Equal("OK", StringTable.getString(49));
		Assert.Equal("English", PlayerPrefs.GetString(LANGUAGE));
		text = ((PopUpConfirmation)PopUpManager.Instance.openPop(GlobalDefination.PopType.POP_INFORMATION)).m_messageText;
		Assert.Equal(("TITLE", 40, 1f, 50f), (text.font.name, text.fontSize, text.lineSpacing, text.transform.localPosition.y));
		// Both the TOTAL and the DEFAULT font slots give the built-in Arial font.
		Font builtin = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
		Assert.Same(builtin, FontSystem.getInstance().getFont(GlobalDefination.FontDefination.TOTAL));
		Assert.Same(builtin, FontSystem.getInstance().getFont(GlobalDefination.FontDefination.DEFAULT));
	}

	/// <summary>
	/// A Spanish or Portuguese device gives that language and saves it. A Dutch device falls back
	/// to English. A saved "Dutch" also gives English, but the pref keeps its value.
	/// </summary>
	[Theory]
	[InlineData(null, SystemLanguage.Spanish, "es_ES", "Spanish")]
	[InlineData(null, SystemLanguage.Portuguese, "pt_PT", "Portuguese")]
	[InlineData(null, SystemLanguage.Dutch, "nl_NL", "English")]
	[InlineData("Dutch", SystemLanguage.Spanish, "es_ES", "English")]
	public void LanguageComesFromPrefsElseTheDeviceIsSavedAndFallsBackToEnglish(string saved, SystemLanguage system, string locale, string expected)
	{
		GameHost.Fresh();
		if(saved != null)
			PlayerPrefs.SetString(LANGUAGE, saved);
		EngineHost.SystemLanguage = system;
		AndroidDevice.Locale = locale;
		LocalizationSystem.init();
		Assert.Equal(expected, LocalizationSystem.getCurrentLanguage().ToString());
		Assert.Equal(saved ?? expected, PlayerPrefs.GetString(LANGUAGE));
		// The stringtable asset comes from the chosen language's folder under Language.
		Assert.Same(Resources.Load("Language/" + expected + "/stringtable"), LocalizationSystem.getAsset("stringtable"));
	}

	/// <summary>
	/// A Portuguese device with a pt_BR locale gives BrazilPortuguese, so the locale picks between
	/// variants; string 89 must then read in that language.
	/// </summary>
	[Theory]
	[InlineData(SystemLanguage.French, "fr_FR", "French", "Chargement d'autres jeux")]
	[InlineData(SystemLanguage.Portuguese, "pt_BR", "BrazilPortuguese", "Carregando mais jogos")]
	public void AFirstStartOnAPhoneInAnotherLanguageReachesTheMainMenuInIt(SystemLanguage system, string locale, string expected, string caption)
	{
		GameHost.Fresh();
		EngineHost.SystemLanguage = system;
		AndroidDevice.Locale = locale;
		GameHost.RunStartToMainMenu();
		Assert.Equal(expected, PlayerPrefs.GetString(LANGUAGE));
		Assert.Equal(caption, StringTable.getString(89));
	}
}
