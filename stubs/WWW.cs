// Stand-in for the Unity engine's WWW: a real HTTP GET, done when it is made. The environment
// variable WWW_HOST (e.g. http://127.0.0.1:8000) replaces the scheme and host of every URL.
using System;
using System.Net;
using System.Net.Http;

namespace UnityEngine {

	public class WWW {
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		public string text = string.Empty;
		public bool isDone;

		public WWW(string url) {
			string host = Environment.GetEnvironmentVariable("WWW_HOST");
			if (!string.IsNullOrEmpty(host)) url = host.TrimEnd('/') + new Uri(url).PathAndQuery;
			try {
				text = client.GetStringAsync(url).Result;
			}
			catch (Exception e) {
				Debug.Log("[www] " + url + " : " + e.GetBaseException().Message);
			}
			isDone = true;
		}

		public static string EscapeURL(string s) {
			return WebUtility.UrlEncode(s);
		}
	}
}
