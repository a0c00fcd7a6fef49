// BestHTTP replacement, not the maker's code: the HTTP requests the scripts send, handed on to
// HttpClient. The callback runs in the frame loop, with a null response when the request failed.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
	public enum HTTPMethods { Get, Post }

	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

	public class HTTPRequest
	{
		static readonly HttpClient client = new HttpClient();
		readonly Uri uri;
		readonly HTTPMethods method;
		readonly OnRequestFinishedDelegate callback;
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public HTTPRequest(Uri uri, HTTPMethods method, OnRequestFinishedDelegate callback)
		{
			this.uri = uri;
			this.method = method;
			this.callback = callback;
		}

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

		public HTTPRequest Send()
		{
			Task.Run(async () =>
			{
				HTTPResponse response = null;
				try
				{
					HttpRequestMessage message = new HttpRequestMessage(method == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, uri);
					if (method == HTTPMethods.Post) message.Content = new FormUrlEncodedContent(fields);
					HttpResponseMessage reply = await client.SendAsync(message);
					response = new HTTPResponse(await reply.Content.ReadAsStringAsync());
				}
				catch (Exception e)
				{
					Debug.Log("HTTP request failed: " + e.Message);
				}
				Engine.Post(() => callback(this, response));
			});
			return this;
		}
	}

	public class HTTPResponse
	{
		public HTTPResponse(string dataAsText) { DataAsText = dataAsText; }
		public string DataAsText { get; }
	}

	public static class HTTPManager
	{
		/// <summary>Nothing to set up: HttpClient needs no setup.</summary>
		public static void Setup() { }
	}
}

namespace BestHTTP.JSON
{
	public static class Json
	{
		/// <summary>Turns JSON text into dictionaries, lists and plain values.</summary>
		public static object Decode(string json) { return Plain(Newtonsoft.Json.Linq.JToken.Parse(json)); }

		static object Plain(Newtonsoft.Json.Linq.JToken token)
		{
			if (token is Newtonsoft.Json.Linq.JObject o)
			{
				Dictionary<string, object> d = new Dictionary<string, object>();
				foreach (KeyValuePair<string, Newtonsoft.Json.Linq.JToken> p in o) d[p.Key] = Plain(p.Value);
				return d;
			}
			if (token is Newtonsoft.Json.Linq.JArray a)
			{
				List<object> l = new List<object>();
				foreach (Newtonsoft.Json.Linq.JToken item in a) l.Add(Plain(item));
				return l;
			}
			// Whole numbers come out as long and decimals as double here, while BestHTTP's own
			// Json.Decode gives double for every number.
			return ((Newtonsoft.Json.Linq.JValue)token).Value;
		}
	}
}
