// Stand-in for Prime31's helpers AbstractManager.coroutineSurrogate, Utils.logObject and
// Json.decode, a plain stand-in (JSON through Newtonsoft.Json).
using Newtonsoft.Json;
using UnityEngine;

namespace Prime31
{
	public class AbstractManager : MonoBehaviour
	{
		private static AbstractManager s_surrogate;

		// A behaviour kept across scene loads to run the plugin's coroutines; made on first use.
		public static MonoBehaviour coroutineSurrogate
		{
			get {
				if (s_surrogate == null) {
					GameObject host = new GameObject("prime31CoroutineSurrogate");
					DontDestroyOnLoad(host);
					s_surrogate = host.AddComponent<AbstractManager>();
				}
				return s_surrogate;
			}
		}
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(JsonConvert.SerializeObject(obj, Formatting.Indented));
		}
	}

	public static class Json
	{
		public static T decode<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json);
		}
	}
}
