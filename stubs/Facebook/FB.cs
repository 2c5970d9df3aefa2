// Stand-in for the Facebook Unity SDK (4.x/5.x): a local account signs in, and API, Feed and AppRequest answer from it, keeping posts and photos in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace Facebook {
	public enum HttpMethod { GET, POST }

	public delegate void FacebookDelegate(FBResult result);
}

public class FBResult {
	public string Error { get; private set; }
	public string Text { get; private set; }
	public Texture2D Texture { get; private set; }

	internal FBResult(string text, string error, Texture2D texture) {
		Text = text;
		Error = error;
		Texture = texture;
	}
}

public static class FB {
	public static string localUserId = "10000000000000001";
	public static string localUserName = "Local Player";
	public static string localUserEmail = "player@example.com";
	public static readonly Dictionary<string, string> friends = new Dictionary<string, string>();
	public static readonly List<Dictionary<string, string>> posts = new List<Dictionary<string, string>>();
	public static readonly List<Dictionary<string, object>> photos = new List<Dictionary<string, object>>();

	static bool initialized;
	static int lastId;

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get { return IsLoggedIn ? localUserId : string.Empty; } }

	public static void Init(Action onInitComplete) {
		initialized = true;
		onInitComplete();
	}

	public static void Login(string scope, Facebook.FacebookDelegate callback) {
		string error = Unreachable() ?? (initialized ? null : "FB.Init has not been called");
		IsLoggedIn = error == null;
		Answer(callback, error != null ? null : Json(new { is_logged_in = true, user_id = localUserId }), error);
	}

	public static void Logout() {
		IsLoggedIn = false;
	}

	public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback, WWWForm formData = null) {
		string[] parts = query.Split('?');
		string[] path = parts[0].Trim('/').Split('/');
		string node = path[0] == "me" ? localUserId : path[0];
		string edge = path.Length > 1 ? path[1] : string.Empty;
		string error = SignedIn();
		if (error != null) {
			Answer(callback, null, error);
		} else if (method == Facebook.HttpMethod.GET && edge == "picture") {
			Answer(callback, string.Empty, null, new Texture2D(50, 50, TextureFormat.RGB24, false));
		} else if (node != localUserId) {
			Answer(callback, null, "Unsupported request: " + query);
		} else if (method == Facebook.HttpMethod.GET && edge == string.Empty) {
			Answer(callback, Json(new { id = localUserId, name = localUserName, email = localUserEmail }));
		} else if (method == Facebook.HttpMethod.GET && edge == "friends") {
			bool installed = parts.Length > 1 && parts[1].Contains("installed");
			Answer(callback, Json(new { data = friends.Select(f => installed ? (object)new { id = f.Key, name = f.Value, installed = true } : new { id = f.Key, name = f.Value }) }));
		} else if (method == Facebook.HttpMethod.POST && edge == "feed") {
			Keep(posts, Fields(formData).ToDictionary(f => f.Key, f => f.Value as string), callback);
		} else if (method == Facebook.HttpMethod.POST && edge == "photos") {
			Keep(photos, Fields(formData), callback);
		} else {
			Answer(callback, null, "Unsupported request: " + query);
		}
	}

	public static void Feed(string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", Facebook.FacebookDelegate callback = null) {
		string error = SignedIn();
		if (error != null) {
			Answer(callback, null, error);
			return;
		}
		Keep(posts, new Dictionary<string, string> { { "link", link }, { "name", linkName }, { "caption", linkCaption }, { "description", linkDescription }, { "picture", picture } }, callback);
	}

	// The request dialog sends to every friend it may, as a user who picks them all would.
	public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients, string data, string title, Facebook.FacebookDelegate callback) {
		string error = SignedIn();
		if (error != null) {
			Answer(callback, null, error);
			return;
		}
		IEnumerable<string> recipients = (to ?? friends.Keys.ToArray()).Where(id => excludeIds == null || !excludeIds.Contains(id));
		Answer(callback, Json(new { request = (++lastId).ToString(), to = recipients.Take(maxRecipients ?? int.MaxValue).ToArray() }));
	}

	static void Keep<T>(List<Dictionary<string, T>> list, Dictionary<string, T> post, Facebook.FacebookDelegate callback) {
		string id = localUserId + "_" + (++lastId);
		list.Add(post);
		Answer(callback, Json(new { id }));
	}

	// A form's fields: text as strings, files as their bytes.
	static Dictionary<string, object> Fields(WWWForm form) {
		Dictionary<string, object> fields = new Dictionary<string, object>();
		if (form != null) {
			foreach (var field in form.fields) {
				fields[field.name] = field.file != null ? (object)field.data : Encoding.UTF8.GetString(field.data);
			}
		}
		return fields;
	}

	static string SignedIn() {
		return Unreachable() ?? (IsLoggedIn ? null : "An active access token must be used to query information about the current user.");
	}

	static string Unreachable() {
		return Application.internetReachability == NetworkReachability.NotReachable ? "The network is not reachable" : null;
	}

	static string Json(object value) { return JsonSerializer.Serialize(value); }

	static void Answer(Facebook.FacebookDelegate callback, string text, string error = null, Texture2D texture = null) {
		if (callback != null) {
			callback(new FBResult(text, error, texture));
		}
	}
}
