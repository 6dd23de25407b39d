/*
 * Runs the game from standard input. It registers the scenes and prefab, loads scene 0, and runs
 * frames until the main menu is loaded and no scene change is under way, with 60 as the limit.
 * After one more second it prints Look, then reads one command per line until quit, end of input
 * or an engine quit request. Tap and back each run half a second afterwards so their effects land
 * before the next look.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The example host: does the engine's part of a start (register the scenes and the prefab, load
/// scene 0, run frames) and reads commands from standard input:
/// look | tap NAME | back | wait SECONDS | quit
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Scenes.Register();
		EngineHost.LoadFirstScene();
		EngineHost.RunUntil(() => Application.loadedLevel == (int)GlobalDefination.Scene.MAIN_MENU && !GameSystem.isChangingScene, 60f);
		EngineHost.RunFor(1f);
		Console.WriteLine(Look());

		string line;
		while(!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// The line is split into at most two parts, so a name with spaces stays whole: "tap
			// Main Camera" gives tap and Main Camera.
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0)
				continue;
			switch(words[0])
			{
				case "look":
					Console.WriteLine(Look());
					break;
				case "tap":
					GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
					if(target == null)
					{
						Console.WriteLine("no such object: " + (words.Length > 1 ? words[1] : ""));
						break;
					}
					EngineHost.Tap(target);
					EngineHost.RunFor(0.5f);
					break;
				case "back":
					EngineHost.PressBack();
					EngineHost.RunFor(0.5f);
					break;
				case "wait":
					float seconds;
					// The invariant culture reads 0.5 the same on any locale. A missing or
					// unreadable number waits 1 second.
					EngineHost.RunFor(words.Length > 1 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds) ? seconds : 1f);
					break;
				case "quit":
					return 0;
				default:
					Console.WriteLine("commands: look | tap NAME | back | wait SECONDS | quit");
					break;
			}
		}
		return 0;
	}

	// the scene, the open pops with their texts, the buttons that take a tap, gold and music
	public static string Look()
	{
		List<string> lines = new List<string>();
		lines.Add("scene: " + Application.loadedLevelName);
		if(PopUpManager.isInstanceReady)
		{
			foreach(GlobalDefination.PopType type in Enum.GetValues(typeof(GlobalDefination.PopType)))
			{
				PopUpBase pop = PopUpManager.Instance.getPopUpByType(type);
				if(pop == null)
					continue;
				string texts = string.Join(" | ", pop.GetComponentsInChildren<TextMesh>(false).Select(t => t.text).Where(t => !string.IsNullOrEmpty(t)));
				// A pop whose object is inactive is still listed, marked as waiting.
				lines.Add("pop: " + type + (pop.gameObject.activeInHierarchy ? "" : " (waiting)") + (texts.Length > 0 ? " - " + texts : ""));
			}
		}
		foreach(string dialog in AndroidDevice.Dialogs)
			lines.Add("dialog: " + dialog);
		// Dialogs are cleared once printed, so each appears in one look only.
		AndroidDevice.Dialogs.Clear();
		List<string> buttons = new List<string>();
		// FindObjectsOfType returns only active objects, so buttons under an inactive object, such
		// as the hidden fairy button, are not listed.
		foreach(Collider collider in UnityEngine.Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>())
		{
			if(collider.enabled && (collider.GetComponent<SpriteButtonBasic>() != null || collider.GetComponent<ButtonBasic>() != null))
				buttons.Add(collider.gameObject.name);
		}
		lines.Add("buttons: " + string.Join(", ", buttons));
		lines.Add("gold: " + PlayerSystem.getInstance().getInventory().getItemAmount(ItemID.GOLD));
		lines.Add("music: " + (AudioManager.isInstanceReady ? AudioManager.Instance.CurrentMusic : "none"));
		return string.Join(Environment.NewLine, lines);
	}
}
