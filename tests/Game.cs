/*
 * Starts the game scene on a chosen device folder and steps it in fixed frames until a condition
 * holds, so tests can tap panels and wait for the server's answers. The message popup, the loader
 * and the OK button are reached through UIManager's private fields by reflection. LogIn and
 * SitWith chain registration, login and seating through the same panel taps a player makes. Bot
 * plays other players directly over Socket.IO, queuing every farm event for tests to inspect.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using BestHTTP.SocketIO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[CollectionDefinition("Scene", DisableParallelization = true)]
public class SceneCollection { }

/// <summary>
/// Drives the game scene the host builds, with fixed frame times, against the stand-in server that
/// the test command starts.
/// </summary>
public static class Game
{
	/// <summary>
	/// Every Run or Wait step advances Time.time by exactly this much, so a one-second
	/// WaitForSeconds in the game resumes after about 20 frames.
	/// </summary>
	public const float Frame = 0.05f;
	static int users;

	public static UIManager UI { get { return UIManager.Instance; } }
	public static GamePanel Table { get { return UIManager.Instance.gamePanel; } }

	/// <summary>A name no earlier test or run has used.</summary>
	public static string NewName(string prefix = "u") { return prefix + DateTime.UtcNow.Ticks % 100000000 + "x" + Interlocked.Increment(ref users); }

	public static string NewDevice() { return Path.Combine(Path.GetTempPath(), "device-" + Guid.NewGuid().ToString("N")); }

	/// <summary>Loads the game scene on a device and runs it until the login panel opens.</summary>
	public static void Start(string device = null, string version = "1.0", bool toLogin = true)
	{
		Engine.Reset();
		Thread.Sleep(200);
		// This must be set before BuildGame. PlayerPrefs and deviceUniqueIdentifier rebuild their
		// file paths from persistentDataPath on every call, so a new folder means preferences and
		// device id from that folder.
		Application.persistentDataPath = device ?? NewDevice();
		Application.version = version;
		Scene.BuildGame();
		if (toLogin) Run(() => UI.loginPanel.isOpen(), "the login panel");
	}

	/// <summary>Runs frames until the condition holds; fails after timeout seconds of real time.</summary>
	public static void Run(Func<bool> until, string what, float timeout = 15)
	{
		// The limit is real time, not game time, because server answers arrive on other threads
		// whatever the frame count. The 5 ms sleep gives them room, and a timeout fails with
		// Commands.Screen() appended.
		DateTime end = DateTime.UtcNow.AddSeconds(timeout);
		while (!until())
		{
			if (DateTime.UtcNow > end) Assert.Fail("Timed out waiting for " + what + "\n" + Commands.Screen());
			Engine.Step(Frame);
			Thread.Sleep(5);
		}
	}

	public static void Wait(float seconds)
	{
		// No sleeping here. Wait(0.12f) steps at t = 0, 0.05 and 0.1, which is three frames.
		for (float t = 0; t < seconds; t += Frame) Engine.Step(Frame);
	}

	/// <summary>One of UIManager's [SerializeField] utility panels.</summary>
	static T UIField<T>(string field) { return (T)UI.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UI); }

	public static ConfirmationPopup Popup(string field) { return UIField<ConfirmationPopup>(field); }

	/// <summary>
	/// Null whenever the message popup is closed, which is why tests wait for Message != null.
	/// </summary>
	public static string Message { get { ConfirmationPopup p = Popup("messagePopupPanel"); return p.isOpen() ? p.txtMessage.text : null; } }

	public static bool LoaderOpen { get { return UIField<Loader>("loader").isOpen(); } }

	public static void TapOk() { Popup("messagePopupPanel").btnOK.onClick.Invoke(); }

	/// <summary>
	/// The answer is never checked: OK is tapped and the register panel left either way.
	/// </summary>
	public static void Register(string name, string password = "secret1")
	{
		UI.loginPanel.OnRegisterButtonTap();
		UI.registerPanel.inptUsername.text = name;
		UI.registerPanel.inptEmailOrMobile.text = name + "@example.com";
		UI.registerPanel.inptPassword.text = password;
		UI.registerPanel.OnRegisterButtonTap();
		Run(() => Message != null, "the register answer");
		TapOk();
		UI.registerPanel.OnBackButtonTap();
	}

	/// <summary>Registers and logs in a new account through the panels; the lobby is then open.</summary>
	public static string LogIn(string name = null, string password = "secret1")
	{
		name = name ?? NewName();
		Register(name, password);
		UI.loginPanel.OnLoginButtonTap();
		UI.manualLoginPanel.inptUsername.text = name;
		UI.manualLoginPanel.inptPassword.text = password;
		UI.manualLoginPanel.OnLoginButtonTap();
		Run(() => UI.lobbyPanel.isOpen(), "the lobby");
		return name;
	}

	/// <summary>Logs in and sits at the chips table with the given bots.</summary>
	public static void SitWith(params Bot[] bots)
	{
		LogIn();
		UI.lobbyPanel.OnPlayNowButtonTap();
		Run(() => Table.isOpen(), "the table");
		foreach (Bot bot in bots) bot.Sit();
		Run(() => bots.All(b => Table.GetTeenPattiPlayerObject(b.Id) != null), "the other players");
	}

	/// <summary>Hands a broadcast to a script's handler, as the socket would.</summary>
	public static void Deliver(object script, string handler, string eventName, object data)
	{
		// The packet holds the array [eventName, data], as a Socket.IO event does. The handler
		// gets a null socket and an empty array, so it must take exactly three parameters.
		Packet packet = new Packet(new JArray(eventName, JToken.FromObject(data)).ToString());
		script.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(script, new object[] { null, packet, new object[0] });
	}

	public static TeenPattiPlayer Seat(int i) { return Table.playerPanel[i].teenPattiPlayer; }

	public static string Sprite(Image image) { return image.sprite == null ? "" : image.sprite.name; }
}

/// <summary>Another player at the table, on its own Socket.IO connections.</summary>
public class Bot : IDisposable
{
	/// <summary>
	/// Field initialisers run before the constructor body, so both sockets are connected before the
	/// bot registers.
	/// </summary>
	readonly SocketIOClient.SocketIO main = Connect("/"), farm = Connect("/farm");
	public readonly ConcurrentQueue<KeyValuePair<string, JObject>> Events = new ConcurrentQueue<KeyValuePair<string, JObject>>();
	public string Id, Name, RoomId;

	static SocketIOClient.SocketIO Connect(string nsp)
	{
		SocketIOClient.SocketIO socket = new SocketIOClient.SocketIO(new Uri(new Uri(Constants.ServerDetail.BaseURL), nsp), new SocketIOClient.SocketIOOptions { Path = "/socket.io", Transport = SocketIOClient.Common.TransportProtocol.WebSocket });
		socket.ConnectAsync().Wait();
		return socket;
	}

	public Bot(string name = null)
	{
		Name = name ?? Game.NewName("bot");
		farm.OnAny((eventName, context) => { Events.Enqueue(new KeyValuePair<string, JObject>(eventName, JArray.Parse(context.RawText).Last as JObject)); return Task.CompletedTask; });
		// The register answer is ignored, so a name that already exists still goes on to the
		// login.
		Ask(main, "RegisterPlayer", new { username = Name, password = "secret1", emailMobile = "" });
		Id = (string)Ask(main, "LoginPlayer", new { username = Name, password = "secret1", isFbLogin = false })["result"]["playerId"];
	}

	public JObject Ask(SocketIOClient.SocketIO socket, string name, object body)
	{
		TaskCompletionSource<JObject> answer = new TaskCompletionSource<JObject>();
		// The first element of the acknowledgement array is the answer. TrySetResult ignores later
		// acknowledgements, and no answer within 5000 ms fails the test.
		socket.EmitAsync(name, new[] { body }, m => { answer.TrySetResult((JObject)JArray.Parse(m.RawText)[0]); return Task.CompletedTask; }).Wait();
		Assert.True(answer.Task.Wait(5000), name + " not answered");
		return answer.Task.Result;
	}

	public JObject Ask(string name, object extra = null)
	{
		// playerId and roomId are always sent, and each public property of extra is added or
		// overrides them. So Ask(name, new { amount = 10 }) sends playerId, roomId and amount.
		Dictionary<string, object> body = new Dictionary<string, object> { { "playerId", Id }, { "roomId", RoomId } };
		if (extra != null) foreach (PropertyInfo p in extra.GetType().GetProperties()) body[p.Name] = p.GetValue(extra);
		return Ask(farm, name, body);
	}

	public void Sit()
	{
		RoomId = (string)Ask(farm, "JoinRoom", new { playerId = Id, bootAmount = 0 })["result"]["roomId"];
		Ask("ResubscribeRoom");
	}

	public bool Saw(string name, Func<JObject, bool> match = null) { return Events.Any(e => e.Key == name && (match == null || match(e.Value))); }

	/// <summary>
	/// MyTurn goes by the latest turn or reset event. An OnGameReset after this bot's OnTurnPlayer
	/// gives false, and with neither event the default pair's null key gives false too.
	/// </summary>
	public bool MyTurn { get { KeyValuePair<string, JObject> turn = Events.LastOrDefault(e => e.Key == "OnTurnPlayer" || e.Key == "OnGameReset"); return turn.Key == "OnTurnPlayer" && (string)turn.Value["playerId"] == Id; } }

	/// <summary>
	/// Throws if no OnTurnPlayer has arrived yet.
	/// </summary>
	public JObject LastTurn { get { return Events.Last(e => e.Key == "OnTurnPlayer").Value; } }

	public void Dispose()
	{
		main.DisconnectAsync().Wait();
		farm.DisconnectAsync().Wait();
	}
}
