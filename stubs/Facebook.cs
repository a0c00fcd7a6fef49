// Facebook SDK stand-in (sign-in is not rebuilt): it signs in the account that the run sets with
// the FB_USER_ID and FB_USER_NAME environment settings; with none set, the login answers with an
// error, as a cancelled login does.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public enum HttpMethod { GET, POST }

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { }

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	class Result : ILoginResult, IGraphResult
	{
		public string Error { get; set; }
		public string RawResult { get; set; }
	}

	public static class FB
	{
		public static bool IsLoggedIn { get; private set; }

		static string UserId { get { return Environment.GetEnvironmentVariable("FB_USER_ID"); } }

		public static void Init() { }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			IsLoggedIn = !string.IsNullOrEmpty(UserId);
			callback(new Result { Error = IsLoggedIn ? null : "Login cancelled", RawResult = "{}" });
		}

		/// <summary>Answers "/me?fields=id,name" with the signed-in account.</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			if (!IsLoggedIn || !query.StartsWith("/me"))
			{
				callback(new Result { Error = IsLoggedIn ? "Unknown query" : "Not logged in" });
				return;
			}
			Dictionary<string, string> me = new Dictionary<string, string> { { "id", UserId }, { "name", Environment.GetEnvironmentVariable("FB_USER_NAME") ?? UserId } };
			callback(new Result { RawResult = Newtonsoft.Json.JsonConvert.SerializeObject(me) });
		}

		public static void LogOut() { IsLoggedIn = false; }
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json) { return Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(json); }
	}
}
