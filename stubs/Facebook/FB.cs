// Stand-in for the Facebook SDK's log-in and photo post: a sign-in service, a plain stand-in; a
// posted photo is written as a PNG file into EngineHost.DataFolder/facebook.
using System;
using System.IO;
using UnityEngine;

namespace Facebook
{
	public static class FB
	{
		private const string NO_NETWORK = "No network connection.";

		public static bool IsLoggedIn;

		private static bool online()
		{
			return Application.internetReachability != NetworkReachability.NotReachable;
		}

		public static void LogIn(Action<bool, string> onDone)
		{
			bool ok = online();
			EngineHost.Later(0.5f, () => {
				IsLoggedIn = IsLoggedIn || ok;
				onDone(ok, ok ? string.Empty : NO_NETWORK);
			});
		}

		public static void PostPhoto(byte[] png, string message, Action<bool, string> onDone)
		{
			string error = !IsLoggedIn ? "Not logged in." : !online() ? NO_NETWORK : null;
			if (error == null) {
				string folder = Path.Combine(EngineHost.DataFolder, "facebook");
				Directory.CreateDirectory(folder);
				string file = Path.Combine(folder, "photo-" + DateTime.UtcNow.ToString("yyyyMMdd-HHmmss-fff") + ".png");
				File.WriteAllBytes(file, png);
				Console.WriteLine("[facebook] posted " + file + ": " + message);
			}
			EngineHost.Later(1f, () => onDone(error == null, error ?? string.Empty));
		}
	}
}
