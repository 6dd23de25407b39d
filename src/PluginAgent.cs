using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bridge to the phone's native plugin: dialogs, local notifications, network state and locale.
/// Lives on the "Plugins" object kept across scene loads, like GameAgent.
/// </summary>
public class PluginAgent : MonoBehaviour
{
	protected static PluginAgent m_instance;

	protected AndroidJavaObject m_plugin;
	protected bool m_isNetworkAvailable;

	// one entry per dialog shown, answered in the order they were shown
	protected Queue<KeyValuePair<GlobalDefination.onVoidFunction, bool>> m_dialogs;

	public static PluginAgent Instance
	{
		get
		{
			if(m_instance == null)
			{
				GameObject mainObj = GameObject.Find("Plugins");
				if(mainObj == null)
				{
					mainObj = new GameObject("Plugins");
				}
				DontDestroyOnLoad(mainObj);

				m_instance = mainObj.AddComponent<PluginAgent>();
				m_instance.init();
			}
			return m_instance;
		}
	}

	private void init()
	{
		m_plugin = new AndroidJavaObject("com.device.NativePlugin");
		m_dialogs = new Queue<KeyValuePair<GlobalDefination.onVoidFunction, bool>>();
		startCheckNetwork();
	}

	public bool isNetworkAvailable
	{
		get
		{
			startCheckNetwork();
			return m_isNetworkAvailable;
		}
	}

	public void startCheckNetwork()
	{
		m_isNetworkAvailable = m_plugin.Call<bool>("isNetworkAvailable");
	}

	/// <summary>
	/// Shows a native dialog with one button. When it is pressed the callback runs, then the pop
	/// queue moves on if _checkNextPop.
	/// </summary>
	public void callDialogBox(string _title, string _message, string _button, GlobalDefination.onVoidFunction _callback, bool _checkNextPop)
	{
		m_dialogs.Enqueue(new KeyValuePair<GlobalDefination.onVoidFunction, bool>(_callback, _checkNextPop));
		m_plugin.Call("showDialog", _title, _message, _button, gameObject.name, "onDialogButton");
	}

	//answer of the native dialog
	private void onDialogButton(string _button)
	{
		if(m_dialogs.Count == 0)
			return;

		KeyValuePair<GlobalDefination.onVoidFunction, bool> _dialog = m_dialogs.Dequeue();
		if(_dialog.Key != null)
			_dialog.Key();
		if(_dialog.Value)
			PopUpManager.Instance.checkNextPop();
	}

	public void clearNotification()
	{
		m_plugin.Call("clearNotifications");
	}

	public void setNotification(string _title, string _message, System.DateTime _time, string _id, int _requestCode)
	{
		long _unixMillis = new System.DateTimeOffset(_time).ToUnixTimeMilliseconds();
		m_plugin.Call("setNotification", _title, _message, _unixMillis, _id, _requestCode);
	}

	//true when the app was opened from the notification with this id
	public bool hasNotificationAction(string _id)
	{
		return m_plugin.Call<string>("getLaunchAction") == _id;
	}

	//the device locale, like "pt_BR"
	public string getCurrentLanguage()
	{
		return m_plugin.Call<string>("getLocale");
	}
}
