// Stand-in for the AppsFlyer attribution SDK's trackRichEvent: a plain stand-in that keeps and prints the events.
using System;
using System.Collections.Generic;

public static class AppsFlyer
{
	public static readonly List<KeyValuePair<string, Dictionary<string, string>>> TrackedEvents = new List<KeyValuePair<string, Dictionary<string, string>>>();

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		TrackedEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, new Dictionary<string, string>(eventValues)));
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> pair in eventValues) {
			pairs.Add(pair.Key + "=" + pair.Value);
		}
		Console.Error.WriteLine("[appsflyer] " + eventName + " " + string.Join(", ", pairs));
	}
}
