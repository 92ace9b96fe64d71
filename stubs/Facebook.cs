// A plain stand-in for the Facebook SDK, a sign-in and social service that can't be had here. Nothing
// leaves this machine: a login always succeeds, and posts and photo uploads are written to the console and
// kept (FB.Posts, FB.Uploads).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod { GET, POST }

	public class FBResult
	{
		public FBResult(string text, string error) { Text = text; Error = error; }
		public string Text { get; private set; }
		public string Error { get; private set; }
	}

	public class FeedPost
	{
		public string toId, link, linkName, linkCaption;
	}

	public class PhotoUpload
	{
		public string id;
		public WWWForm form;
	}

	public static class FB
	{
		public static readonly List<FeedPost> Posts = new List<FeedPost>();
		public static readonly List<PhotoUpload> Uploads = new List<PhotoUpload>();
		public static bool IsLoggedIn { get; private set; }

		// A new start of the program: no one is logged in yet.
		public static void Init(Action onInitComplete, Action<bool> onHideUnity = null)
		{
			IsLoggedIn = false;
			onInitComplete();
		}

		public static void Login(string scope, FacebookDelegate callback)
		{
			IsLoggedIn = true;
			Console.WriteLine("facebook: logged in for " + scope);
			callback(new FBResult("{}", null));
		}

		public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", FacebookDelegate callback = null)
		{
			Posts.Add(new FeedPost { toId = toId, link = link, linkName = linkName, linkCaption = linkCaption });
			Console.WriteLine("facebook: posted " + link + " (" + linkName + linkCaption + ")");
			if (callback != null)
				callback(new FBResult("{}", null));
		}

		public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData = null)
		{
			if (method != HttpMethod.POST || query != "me/photos")
			{
				callback(new FBResult(null, "the stand-in serves only POST me/photos, not " + method + " " + query));
				return;
			}
			PhotoUpload upload = new PhotoUpload { id = Random.Shared.NextInt64(100000000000000, 999999999999999).ToString(), form = formData };
			Uploads.Add(upload);
			Console.WriteLine("facebook: uploaded photo " + upload.id + ", " + formData.binaryData.Values.Sum(d => d.Value.Length) + " bytes");
			callback(new FBResult("{\"id\":\"" + upload.id + "\"}", null));
		}
	}
}

namespace Facebook.MiniJSON
{
	// Hands on to System.Text.Json and answers as MiniJSON does: objects, lists, strings, long or double,
	// bool, null; null for text that is not JSON.
	public static class Json
	{
		public static object Deserialize(string json)
		{
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
					return convert(document.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object convert(JsonElement element)
		{
			long whole;
			switch (element.ValueKind)
			{
				case JsonValueKind.Object: return element.EnumerateObject().ToDictionary(p => p.Name, p => convert(p.Value));
				case JsonValueKind.Array: return element.EnumerateArray().Select(convert).ToList();
				case JsonValueKind.String: return element.GetString();
				case JsonValueKind.Number: return element.TryGetInt64(out whole) ? (object)whole : element.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
