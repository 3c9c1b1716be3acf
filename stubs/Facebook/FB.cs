// Stand-in for the Facebook SDK for Unity (a sign-in and sharing service, not here): FB hands Init on
// to the platform's loader in the game's own files (Facebook.AndroidFacebookLoader on Android), which
// hands over AndroidFacebook. Login succeeds; Feed and AppRequest answer with JSON built from what was
// sent, or {"cancelled": true} when the host says the user closes the dialog.
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public sealed class FB {
	static IFacebook facebook;
	static InitDelegate initDelegate;
	static HideUnityDelegate hideDelegate;

	static FB() {
		Host.resetting += delegate { facebook = null; AndroidFacebook.cancelDialogs = false; };
	}

	public static bool IsLoggedIn { get { return facebook != null && facebook.IsLoggedIn; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null) {
		initDelegate = onInitComplete;
		hideDelegate = onHideUnity;
		// On any platform but Android this stub only logs: no IFacebook is loaded and
		// onInitComplete is never called, while the real SDK also initialises in the editor and on
		// iOS.
		if (Application.platform != RuntimePlatform.Android) {
			Util.Log("FB.Init: no loader for " + Application.platform);
			return;
		}
		FBComponentFactory.AddComponent(Type.GetType("Facebook.AndroidFacebookLoader, Assembly-CSharp", true));
	}

	public static void Login(string scope = "", FacebookDelegate callback = null) { facebook.Login(scope, callback); }

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
			string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
			Dictionary<string, string[]> properties = null, FacebookDelegate callback = null) {
		facebook.Feed(toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, actionName, actionLink, reference, properties, callback);
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
			int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null) {
		facebook.AppRequest(message, to, filters, excludeIds, maxRecipients, data, title, callback);
	}

	public abstract class CompiledFacebookLoader : MonoBehaviour {
		protected abstract IFacebook fb { get; }

		void Start() {
			facebook = fb;
			facebook.Init(initDelegate, hideDelegate);
			Destroy(this);
		}
	}

	// The web loader fetches the SDK from Facebook's servers; no platform here uses it.
	public abstract class RemoteFacebookLoader : MonoBehaviour {
		protected abstract string className { get; }
	}
}

namespace Facebook {

	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate(FBResult result);

	public class FBResult {
		public FBResult(string text) { Text = text; }

		public string Text { get; private set; }
	}

	public interface IFacebook {
		bool IsLoggedIn { get; }
		void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity);
		void Login(string scope, FacebookDelegate callback);
		void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource,
			string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback);
		void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title,
			FacebookDelegate callback);
	}

	public static class FBComponentFactory {
		static GameObject plugin;

		static GameObject Plugin() {
			if (plugin == null) {
				plugin = new GameObject("UnityFacebookSDKPlugin");
				UnityEngine.Object.DontDestroyOnLoad(plugin);
			}
			return plugin;
		}

		public static T GetComponent<T>() where T : MonoBehaviour {
			T found = Plugin().GetComponent<T>();
			return found != null ? found : Plugin().AddComponent<T>();
		}

		internal static Component AddComponent(Type type) { return Plugin().AddComponent(type); }
	}

	public class AndroidFacebook : MonoBehaviour, IFacebook {
		// host side: the user closes the dialogs that come next
		public static bool cancelDialogs;
		bool loggedIn;

		public bool IsLoggedIn { get { return loggedIn; } }

		/// <summary>
		/// Init completes at once, inside this call, in this stub; the real SDK calls
		/// onInitComplete later, once its native side answers.
		/// </summary>
		public void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity) {
			Util.Log("Facebook SDK initialised");
			if (onInitComplete != null)
				onInitComplete();
		}

		public void Login(string scope, FacebookDelegate callback) {
			// Login succeeds at once, with no dialog and no way to decline, and reports the
			// requested scope string as granted; the real SDK shows Facebook's login dialog first.
			loggedIn = true;
			Answer(callback, new Dictionary<string, object> { { "is_logged_in", true }, { "granted_scopes", scope } });
		}

		public void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource,
				string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback) {
			Util.Log("Feed dialog: " + linkName + " | " + linkCaption + " | " + link);
			// No dialog appears: the answer echoes the sent link, name, caption and picture, while
			// the real SDK answers with what Facebook returns after the user posts.
			Answer(callback, cancelDialogs ? null : new Dictionary<string, object> {
				{ "posted", true }, { "link", link }, { "name", linkName }, { "caption", linkCaption }, { "picture", picture } });
		}

		public void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title,
				FacebookDelegate callback) {
			Util.Log("Request dialog: " + title + " | " + message);
			Answer(callback, cancelDialogs ? null : new Dictionary<string, object> {
				{ "request", title }, { "title", title }, { "message", message }, { "max_recipients", maxRecipients } });
		}

		static void Answer(FacebookDelegate callback, Dictionary<string, object> result) {
			if (result == null)
				result = new Dictionary<string, object> { { "cancelled", true } };
			if (callback != null)
				callback(new FBResult(System.Text.Json.JsonSerializer.Serialize(result)));
		}
	}

	public static class Util {
		public static void Log(string message) { Debug.Log("FB: " + message); }
	}
}

namespace Facebook.MiniJSON {

	// hands on to System.Text.Json; objects come back as Dictionary<string, object>, arrays as List<object>
	public static class Json {
		public static object Deserialize(string json) {
			try {
				using (System.Text.Json.JsonDocument doc = System.Text.Json.JsonDocument.Parse(json))
					return Convert(doc.RootElement);
			} catch (System.Text.Json.JsonException) {
				return null;
			}
		}

		static object Convert(System.Text.Json.JsonElement e) {
			switch (e.ValueKind) {
			case System.Text.Json.JsonValueKind.Object:
				Dictionary<string, object> obj = new Dictionary<string, object>();
				foreach (System.Text.Json.JsonProperty p in e.EnumerateObject())
					obj[p.Name] = Convert(p.Value);
				return obj;
			case System.Text.Json.JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (System.Text.Json.JsonElement item in e.EnumerateArray())
					list.Add(Convert(item));
				return list;
			case System.Text.Json.JsonValueKind.String:
				return e.GetString();
			case System.Text.Json.JsonValueKind.Number:
				long l;
				return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
			case System.Text.Json.JsonValueKind.True:
				return true;
			case System.Text.Json.JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}
	}
}
