// SampleWebView stand-in (no browser is rebuilt): fetches Url over HTTP and holds the page's text
// for the screen; CloseWebView hides it.
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;

public class SampleWebView : MonoBehaviour
{
	static readonly HttpClient client = new HttpClient();

	public string Url;
	public int TopDistance;
	/// <summary>The text of the page shown, or null while no page is shown.</summary>
	public string PageText;

	public void StartWebViewFunction()
	{
		string url = Url;
		PageText = "Loading " + url;
		Task.Run(async () =>
		{
			string text;
			try { text = Regex.Replace(Regex.Replace(await client.GetStringAsync(url), "<[^>]*>", " "), "\\s+", " ").Trim(); }
			catch (HttpRequestException e) { text = "Page not loaded: " + e.Message; }
			Engine.Post(() => { if (PageText != null && url == Url) PageText = text; });
		});
	}

	public void CloseWebView()
	{
		PageText = null;
	}
}
