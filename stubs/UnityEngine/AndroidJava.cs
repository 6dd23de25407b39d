// Stand-in for Unity's Android Java bridge (AndroidJavaObject) and the device behind it: the
// simulated native class "com.device.NativePlugin" (dialog, local notifications, network state,
// locale), a plain stand-in.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		private readonly string m_className;

		public AndroidJavaObject(string className, params object[] args)
		{
			AndroidDevice.checkClass(className);
			m_className = className;
		}

		public void Call(string methodName, params object[] args)
		{
			AndroidDevice.invoke(m_className, methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return (T)AndroidDevice.invoke(m_className, methodName, args);
		}
	}

	// The device as the host sees it.
	public static class AndroidDevice
	{
		private const string NATIVE_PLUGIN = "com.device.NativePlugin";

		// Every native dialog shown, as "title | message | button".
		public static readonly List<string> Dialogs = new List<string>();

		public static string Locale = Environment.GetEnvironmentVariable("DEVICE_LOCALE") ?? "en_US";

		// The kept notifications, one a line: id|unixMillis|requestCode|title|message.
		public static string NotificationFile
		{
			get { return Path.Combine(EngineHost.DataFolder, "notifications.txt"); }
		}

		internal static void checkClass(string className)
		{
			if (className != NATIVE_PLUGIN) {
				throw new Exception("java.lang.ClassNotFoundException: " + className);
			}
		}

		internal static object invoke(string className, string methodName, object[] args)
		{
			switch (methodName + "/" + args.Length) {
				case "showDialog/5":
					showDialog((string)args[0], (string)args[1], (string)args[2], (string)args[3], (string)args[4]);
					return null;
				case "setNotification/5":
					setNotification((string)args[0], (string)args[1], Convert.ToInt64(args[2]), (string)args[3], Convert.ToInt32(args[4]));
					return null;
				case "clearNotifications/0":
					File.Delete(NotificationFile);
					return null;
				case "getLaunchAction/0":
					return getLaunchAction();
				case "isNetworkAvailable/0":
					return Application.internetReachability != NetworkReachability.NotReachable;
				case "getLocale/0":
					return Locale;
			}
			throw new Exception("java.lang.NoSuchMethodError: " + className + "." + methodName + " with " + args.Length + " arguments");
		}

		// The player reads the dialog and presses its one button a moment later.
		private static void showDialog(string title, string message, string button, string gameObjectName, string methodName)
		{
			string dialog = title + " | " + message + " | " + button;
			Console.WriteLine("[dialog] " + dialog);
			Dialogs.Add(dialog);
			EngineHost.Later(0.5f, () => {
				GameObject receiver = GameObject.Find(gameObjectName);
				if (receiver != null) {
					receiver.SendMessage(methodName, button);
				}
				else {
					Debug.LogWarning("Dialog answer: object " + gameObjectName + " not found");
				}
			});
		}

		private static List<string> readNotifications()
		{
			return File.Exists(NotificationFile) ? new List<string>(File.ReadAllLines(NotificationFile)) : new List<string>();
		}

		private static void writeNotifications(List<string> lines)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(NotificationFile));
			File.WriteAllLines(NotificationFile, lines);
		}

		// A notification with the same request code replaces the earlier one, as the alarm would.
		private static void setNotification(string title, string message, long unixMillis, string id, int requestCode)
		{
			List<string> lines = readNotifications();
			lines.RemoveAll(line => line.Split('|')[2] == requestCode.ToString());
			lines.Add(string.Join("|", id, unixMillis, requestCode, oneLine(title), oneLine(message)));
			writeNotifications(lines);
		}

		private static string oneLine(string text)
		{
			return (text ?? string.Empty).Replace('|', ' ').Replace('\r', ' ').Replace('\n', ' ');
		}

		// The action the app was opened with: a kept notification whose time has passed, read once.
		private static string getLaunchAction()
		{
			List<string> lines = readNotifications();
			long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			int due = lines.FindIndex(line => long.Parse(line.Split('|')[1]) <= now);
			if (due < 0) {
				return string.Empty;
			}
			string id = lines[due].Split('|')[0];
			lines.RemoveAt(due);
			writeNotifications(lines);
			return id;
		}
	}
}
