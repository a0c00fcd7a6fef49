/*
 * Wraps one Socket.IO connection and a few HTTP requests for a card-game client. Start connects
 * once, opening the root namespace "/" for account, profile, table-list and purchase events and
 * the "/farm" namespace for in-room play. Each event method reads the current player and room ids
 * from UserManager and TableManager, builds a JSON body and emits it with the caller's
 * acknowledgement callback. The serializable classes below are the shapes of the payloads that
 * come back. Every emitting method needs ConnectSocket to have run first, because the two sockets
 * are only assigned there.
 */
using BestHTTP;
using BestHTTP.JSON;
using BestHTTP.SocketIO;
using BestHTTP.SocketIO.Events;
using System.Collections.Generic;
using UnityEngine;

public class APIManager : MonoBehaviour
{

    /// <summary>
    /// Points at whichever APIManager ran Awake last; nothing stops a second instance from
    /// replacing the first.
    /// </summary>
    public static APIManager Instance;

    [Header("Sockets")]
    public SocketManager socketManager;
    /// <summary>
    /// Root "/" namespace socket, used for login, registration, profile, table list and purchases.
    /// </summary>
    public Socket defaultSocket;
    /// <summary>
    /// "/farm" namespace socket, used for joining rooms and every in-room action; it shares
    /// socketManager's single connection.
    /// </summary>
    public Socket teepPattiSocket;


    /// <summary>
    /// Tracks only the root socket, because the connect and disconnect handlers are registered on
    /// socketManager.Socket alone.
    /// </summary>
    bool isConnected;

    /// <summary>
    /// Unity runs all Awake calls before any Start, so scene scripts may reach Instance in their
    /// own Start.
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }


    /// <summary>
    /// Connecting here rather than in Awake lets other singletons such as UserManager finish their
    /// Awake first.
    /// </summary>
    private void Start()
    {
        ConnectSocket();
    }

    /// <summary>
    /// The null check covers a destroy that happens before Start ever created the manager. The root
    /// socket is disconnected before the manager closes, and the same pair of calls also runs on
    /// application quit.
    /// </summary>
    private void OnDestroy()
    {
        if (socketManager != null)
        {
            socketManager.Socket.Disconnect();
            socketManager.Close();
            print("OnDestroy - Close connection");
        }
    }

    private void OnApplicationQuit()
    {
        if (socketManager != null)
        {
            socketManager.Socket.Disconnect();
            socketManager.Close();
            print("OnApplicationQuit - Close connection");
        }
    }

    #region SOCKET CALLBACKS

    /// <summary>
    /// Registered in ConnectSocket for the root namespace only, so a "/farm"-only connect would not
    /// set the flag.
    /// </summary>
    void OnConnect(Socket socket, Packet packet, params object[] arg)
    {
        print("OnConnect");

        isConnected = true;
    }

    void OnDisconnect(Socket socket, Packet packet, params object[] arg)
    {
        print("OnDisconnect");
        isConnected = false;
    }
    #endregion

    #region ALL SOCKET EVENTS


    /// <summary>
    /// Every event method follows this shape: a JSON_Object is filled, turned to text with
    /// toString, then decoded by BestHTTP's Json.Decode into a dictionary so Emit sends a
    /// structured object, not a string. The server answers through the SocketIOAckCallback.
    /// </summary>
    public void RegisterPlayer(string username, string emailMobile, string password, SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("deviceId", Utility.Instance.GetDeviceId());
        body.put("username", username);
        body.put("emailMobile", emailMobile);
        body.put("password", password);
        body.put("platform", Utility.Instance.GetCurrentPlatformName());
        body.put("ip", UserManager.Instance.IpAddress);
        body.put("latitude", UserManager.Instance.Latitude);
        body.put("longitude", UserManager.Instance.Longitude);



        print("RegisterPlayer  : " + username);
        // Emitted on the root namespace; the reply arrives only through action, not through a
        // registered event handler.
        defaultSocket.Emit(Constants.Events.RegisterPlayer, action, Json.Decode(body.toString()));
    }


    /// <summary>
    /// Shares the LoginPlayer event with the Facebook login; the server tells them apart by
    /// isFbLogin being false and by username/password instead of name/appId.
    /// </summary>
    public void LoginPlayer(string username, string password, SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("deviceId", Utility.Instance.GetDeviceId());
        body.put("isFbLogin", false);
        body.put("username", username);
        body.put("password", password);
        body.put("platform", Utility.Instance.GetCurrentPlatformName());
        body.put("ip", UserManager.Instance.IpAddress);
        body.put("latitude", UserManager.Instance.Latitude);
        body.put("longitude", UserManager.Instance.Longitude);


        print("LoginPlayer  : " + username);
        defaultSocket.Emit(Constants.Events.LoginPlayer, action, Json.Decode(body.toString()));
    }

    /// <summary>
    /// Same event as LoginPlayer, but isFbLogin is true and name and appId replace the credentials.
    /// Unlike LoginPlayer, the whole body is printed.
    /// </summary>
    public void LoginPlayerFacebook(string name, string appId, SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("deviceId", Utility.Instance.GetDeviceId());
        body.put("isFbLogin", true);
        body.put("name", name);
        body.put("appId", appId);
        body.put("platform", Utility.Instance.GetCurrentPlatformName());
        body.put("ip", UserManager.Instance.IpAddress);
        body.put("latitude", UserManager.Instance.Latitude);
        body.put("longitude", UserManager.Instance.Longitude);

        print("LoginPlayer[Facebook]  : " + body.toString());
        defaultSocket.Emit(Constants.Events.LoginPlayer, action, Json.Decode(body.toString()));
    }

    /// <summary>
    /// Guest login is keyed on the device id from Utility, with the chosen name and profile picture
    /// index added.
    /// </summary>
    public void LoginGuest(string name, int profilePicId, SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("deviceId", Utility.Instance.GetDeviceId());
        body.put("isFbLogin", false);
        body.put("name", name);
        body.put("profilePic", profilePicId);
        body.put("platform", Utility.Instance.GetCurrentPlatformName());
        body.put("ip", UserManager.Instance.IpAddress);
        body.put("latitude", UserManager.Instance.Latitude);
        body.put("longitude", UserManager.Instance.Longitude);

        print("LoginGuest  : " + body.toString());
        defaultSocket.Emit(Constants.Events.LoginGuest, action, Json.Decode(body.toString()));
    }

    /// <summary>
    /// Emits the same LoginGuest event with no name or profilePic, so only the device id and
    /// location fields identify the request.
    /// </summary>
    public void LoginGuestCheck(SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("deviceId", Utility.Instance.GetDeviceId());
        body.put("isFbLogin", false);
        body.put("platform", Utility.Instance.GetCurrentPlatformName());
        body.put("ip", UserManager.Instance.IpAddress);
        body.put("latitude", UserManager.Instance.Latitude);
        body.put("longitude", UserManager.Instance.Longitude);

        print("LoginGuestCheck  : " + body.toString());
        defaultSocket.Emit(Constants.Events.LoginGuest, action, Json.Decode(body.toString()));
    }

    /// <summary>
    /// Needs UserManager.Instance.PlayerId to be set, which the login flows supply.
    /// </summary>
    public void LogOut(SocketIOAckCallback action)
    { 
        JSON_Object body = new JSON_Object();
        body.put("playerId", UserManager.Instance.PlayerId);
        
        print("LogOut  : " + body.toString());
        defaultSocket.Emit(Constants.Events.LogOut, action, Json.Decode(body.toString()));
    }

    /// <summary>
    /// Sends only the picture index; the server decides how that index maps to an image.
    /// </summary>
    public void UpdateProfile(int profilePicId, SocketIOAckCallback action)
    { 
        JSON_Object body = new JSON_Object();
        body.put("playerId", UserManager.Instance.PlayerId);
        body.put("profilePic", profilePicId);
        
        print("UpdateProfile  : " + body.toString());
        defaultSocket.Emit(Constants.Events.UpdateProfile, action, Json.Decode(body.toString()));
    }

    /// <summary>
    /// The type string is passed through unchanged; this method does not check cash or type.
    /// </summary>
    public void CashRequest(int cash, string type, SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("playerId", UserManager.Instance.PlayerId);
        body.put("cash", cash);
        body.put("type", type);

        print("CashRequest  : " + body.toString());
        defaultSocket.Emit(Constants.Events.CashRequest, action, Json.Decode(body.toString()));
    }

    /// <summary>
    /// Same JoinRoom event as JoinCashGameRoom, with bootAmount fixed at 0; both send the current
    /// IsCashPlayer flag.
    /// </summary>
    public void JoinRoom(SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("playerId", UserManager.Instance.PlayerId);
        body.put("bootAmount", 0);
        body.put("isCashPlayer", UserManager.Instance.IsCashPlayer);

        print("JoinRoom  : " + body.toString());
        teepPattiSocket.Emit(Constants.Events.JoinRoom, action, Json.Decode(body.toString()));
    }

    /// <summary>
    /// Differs from JoinRoom only by sending the caller's bootAmount.
    /// </summary>
    public void JoinCashGameRoom(int bootAmount, SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("playerId", UserManager.Instance.PlayerId);
        body.put("bootAmount", bootAmount);
        body.put("isCashPlayer", UserManager.Instance.IsCashPlayer);

        print("JoinRoom  : " + body.toString());
        teepPattiSocket.Emit(Constants.Events.JoinRoom, action, Json.Decode(body.toString()));
    }

    /// <summary>
    /// Goes over the root socket even though it concerns tables, so it works before any room is
    /// joined.
    /// </summary>
    public void GetTableList(SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("playerId", UserManager.Instance.PlayerId);

        print("GetTableList  : " + body.toString());
        defaultSocket.Emit(Constants.Events.GetTableList, action, Json.Decode(body.toString()));
    }

    /// <summary>
    /// This and every later room method read TableManager.Instance.RoomId when called, so a room
    /// must already be joined or that id is stale or empty.
    /// </summary>
    public void ResubscribeRoom(SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("playerId", UserManager.Instance.PlayerId);
        body.put("roomId", TableManager.Instance.RoomId);

        print("ResubscribeRoom  : " + body.toString());
        teepPattiSocket.Emit(Constants.Events.ResubscribeRoom, action, Json.Decode(body.toString()));
    }
    /// <summary>
    /// Sends only player and room ids; any chip return arrives in the acknowledgement or in later
    /// server events.
    /// </summary>
    public void LeaveTable(SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("playerId", UserManager.Instance.PlayerId);
        body.put("roomId", TableManager.Instance.RoomId);

        print("LeaveTable  : " + body.toString());
        teepPattiSocket.Emit(Constants.Events.LeaveTable, action, Json.Decode(body.toString()));
    }
    public void StandUp(SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("playerId", UserManager.Instance.PlayerId);
        body.put("roomId", TableManager.Instance.RoomId);

        print("StandUp  : " + body.toString());
        teepPattiSocket.Emit(Constants.Events.StandUp, action, Json.Decode(body.toString()));
    }

    public void SeeCard(SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("playerId", UserManager.Instance.PlayerId);
        body.put("roomId", TableManager.Instance.RoomId);

        print("SeeCard  : " + body.toString());
        teepPattiSocket.Emit(Constants.Events.SeeCard, action, Json.Decode(body.toString()));
    }

    /// <summary>
    /// Chaal, pack, side show and show all use the one PlayerAction event. The "action" value is
    /// the PlayerAction enum member name, for example "chaal". Only chaal forwards the caller's
    /// isRaised; the other three always send hasRaised false.
    /// </summary>
    public void PlayerActionChaal(long chaalAmount, bool isRaised, SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        // ToString on an enum yields the member name, so renaming a PlayerAction member changes
        // the text the server receives.
        body.put("action", PlayerAction.chaal.ToString());
        body.put("chaalAmount", chaalAmount);
        body.put("playerId", UserManager.Instance.PlayerId);
        body.put("roomId", TableManager.Instance.RoomId);
        body.put("hasRaised", isRaised);

        print("PlayerAction  : " + body.toString());
        teepPattiSocket.Emit(Constants.Events.PlayerAction, action, Json.Decode(body.toString()));
    }

    /// <summary>
    /// Pack carries no amount field, only the action, ids and hasRaised false.
    /// </summary>
    public void PlayerActionPack(SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("action", PlayerAction.pack.ToString());
        body.put("playerId", UserManager.Instance.PlayerId);
        body.put("roomId", TableManager.Instance.RoomId);
        body.put("hasRaised", false);

        print("PlayerActionPack  : " + body.toString());
        teepPattiSocket.Emit(Constants.Events.PlayerAction, action, Json.Decode(body.toString()));
    }

    /// <summary>
    /// The amount goes under "sideShowAmount", not "chaalAmount", so the server reads a different
    /// key for each action.
    /// </summary>
    public void PlayerActionSideShow(long sideShowAmount, SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("action", PlayerAction.sideshow.ToString());
        body.put("sideShowAmount", sideShowAmount);
        body.put("playerId", UserManager.Instance.PlayerId);
        body.put("roomId", TableManager.Instance.RoomId);
        body.put("hasRaised", false);

        print("PlayerActionSideShow  : " + body.toString());
        teepPattiSocket.Emit(Constants.Events.PlayerAction, action, Json.Decode(body.toString()));
    }

    /// <summary>
    /// The amount goes under "showAmount"; otherwise the body matches the side show body.
    /// </summary>
    public void PlayerActionShow(long showAmount, SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("action", PlayerAction.show.ToString());
        body.put("showAmount", showAmount);
        body.put("playerId", UserManager.Instance.PlayerId);
        body.put("roomId", TableManager.Instance.RoomId);
        body.put("hasRaised", false);

        print("PlayerActionShow  : " + body.toString());
        teepPattiSocket.Emit(Constants.Events.PlayerAction, action, Json.Decode(body.toString()));
    }

    /// <summary>
    /// Both player ids come from the caller, not from UserManager. The keys "formPlayerId" and
    /// "responce" are sent exactly as written, so the server must use the same spellings.
    /// </summary>
    public void SideShowResponse(string toPlayerId, string formPlayerId, bool response, SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("toPlayerId", toPlayerId);
        body.put("formPlayerId", formPlayerId);
        body.put("responce", response);
        body.put("roomId", TableManager.Instance.RoomId);

        print("SideShowResponse  : " + body.toString());
        teepPattiSocket.Emit(Constants.Events.SideShowResponse, action, Json.Decode(body.toString()));
    }

    /// <summary>
    /// No amount is sent; TipToDealerResponse carries tipAmount back from the server.
    /// </summary>
    public void TipToDealer(SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("playerId", UserManager.Instance.PlayerId);
        body.put("roomId", TableManager.Instance.RoomId);

        print("TipToDealer  : " + body.toString());
        teepPattiSocket.Emit(Constants.Events.TipToDealer, action, Json.Decode(body.toString()));
    }

    /// <summary>
    /// Goes over the root socket; the reply matches PlayerProfileResponse.
    /// </summary>
    public void PlayerProfile(SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("playerId", UserManager.Instance.PlayerId);

        print("PlayerProfile  : " + body.toString());
        defaultSocket.Emit(Constants.Events.PlayerProfile, action, Json.Decode(body.toString()));
    }


    /// <summary>
    /// Only the chip count and player id are sent; nothing here verifies a store purchase.
    /// </summary>
    public void InAppPurchase(int chipsQuantity, SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("playerId", UserManager.Instance.PlayerId);
        body.put("chips", chipsQuantity);
        
        print("InAppPurchase  : " + body.toString());
        defaultSocket.Emit(Constants.Events.InAppPurchase, action, Json.Decode(body.toString()));
    }


    /// <summary>
    /// dealerId is sent under the key "dealerPic", matching ChangeDealerResponse.dealerPic.
    /// </summary>
    public void ChangeDealer(float dealerAmount, int dealerId, SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("playerId", UserManager.Instance.PlayerId);
        body.put("roomId", TableManager.Instance.RoomId);
        body.put("dealerAmount", dealerAmount);
        body.put("dealerPic", dealerId);
        
        print("ChangeDealer  : " + body.toString());
        teepPattiSocket.Emit(Constants.Events.ChangeDealer, action, Json.Decode(body.toString()));
    }

    /// <summary>
    /// The sender is read from UserManager and sent as "fromPlayerId"; the recipient comes from the
    /// caller.
    /// </summary>
    public void GiftSend(string toPlayerId, float giftAmount, int giftId, SocketIOAckCallback action)
    {
        JSON_Object body = new JSON_Object();
        body.put("fromPlayerId", UserManager.Instance.PlayerId);
        body.put("roomId", TableManager.Instance.RoomId);
        body.put("giftAmount", giftAmount);
        body.put("giftId", giftId);
        body.put("toPlayerId", toPlayerId);
        
        print("GiftSend  : " + body.toString());
        teepPattiSocket.Emit(Constants.Events.GiftSend, action, Json.Decode(body.toString()));
    }



    #endregion

    #region API HTTP CALLS

    /// <summary>
    /// Plain GET to the third-party URL in Constants. Send returns at once, and callback runs when
    /// the request finishes or fails.
    /// </summary>
    public void GetIPAPI(OnRequestFinishedDelegate callback)
    {
        
        HTTPRequest request = new HTTPRequest(new System.Uri(Constants.ThirdPartyURL.APIURL), HTTPMethods.Get, callback);
        request.Send();
    }
    /// <summary>
    /// POSTs ip and version as form fields. The ip is whatever UserManager holds at the moment of
    /// the call, so it is only filled in if that value was set beforehand.
    /// </summary>
    public void PreCheckAPI(OnRequestFinishedDelegate callback)
    {
        print(Constants.ServerDetail.BaseURL + Constants.APIUrl.PreCheck);
        HTTPRequest request = new HTTPRequest(new System.Uri( Constants.ServerDetail.BaseURL + Constants.APIUrl.PreCheck), HTTPMethods.Post, callback);
        request.AddField("ip", UserManager.Instance.IpAddress);
        request.AddField("version", Application.version);
        request.Send();
        print("version: " + Application.version);
    }

    #endregion

    #region HELPER FUNCTIONS

    /// <summary>
    /// Called once from Start. Both namespace sockets come from the one manager, so they share its
    /// transport and reconnection settings.
    /// </summary>
    private void ConnectSocket()
    {
        // 1000 ms gives a one-second wait between reconnection attempts.
        var reconnectionDelay = System.TimeSpan.FromMilliseconds(1000);

        SocketOptions options = new SocketOptions();
        // With AutoConnect true the manager starts connecting on construction, without an explicit
        // Open call.
        options.AutoConnect = true;
        options.ReconnectionDelay = reconnectionDelay;
        // Forces the WebSocket transport from the start instead of beginning with HTTP polling.
        options.ConnectWith = BestHTTP.SocketIO.Transports.TransportTypes.WebSocket;

        // The engine path "/socket.io/" is appended to BaseURL, so BaseURL must not already end in
        // a slash or the path gets a double slash.
        socketManager = new SocketManager(new System.Uri(Constants.ServerDetail.BaseURL + "/socket.io/"), options);


        HTTPManager.Setup();

        // GetSocket returns the socket for a namespace; "/" is the same root socket that
        // socketManager.Socket exposes.
        defaultSocket = socketManager.GetSocket("/");
        teepPattiSocket = socketManager.GetSocket("/farm");


        #region Default Socket

        // Only the root namespace gets connect and disconnect handlers; "/farm" state is not
        // tracked here.
        socketManager.Socket.On(Constants.Events.Connect, OnConnect);
        socketManager.Socket.On(Constants.Events.Disconnect, OnDisconnect);

        #endregion
    }

    #endregion
}


/// <summary>
/// Generic envelope of status and message around a typed result. The class constraint keeps T a
/// reference type, so result can be null when absent.
/// </summary>
[System.Serializable]
public class EventResponse<T> where T : class
{
    public string status;
    public T result;
    public string message;
}

/// <summary>
/// Non-generic envelope whose result is kept as a plain string.
/// </summary>
[System.Serializable]
public class EventResponse
{
    public string status;
    public string message;
    public string result;
}

/// <summary>
/// chips and cash are int here but long in PlayerProfileResponse, so values above int's range fit
/// only the latter.
/// </summary>
[System.Serializable]
public class LoginResponse
{
    public string playerId;
    public string username;
    public string name;
    public int chips;
    public int cash;
    public bool isCashPlayer;
    public int profilePic;
}

[System.Serializable]
public class RegisterResponse
{
    public string playerId;
    public string username;
    public int chips;
    public int cash;
}

/// <summary>
/// Room limits arrive as long; maxBlind and dealerPic are small ints.
/// </summary>
[System.Serializable]
public class JoinRoomResponse
{
    public string roomId;
    public long bootAmount;
    public long chaalLimit;
    public long potLimit;
    public int maxBlind;
    public int dealerPic;
}

[System.Serializable]
public class PlayerInfoResponse
{
    public string id;
    public string status;
    public string playerName;
    public long chips;
    public bool blind;
    public bool packed;
    public int seatIndex;
    public int profilePic;
}

/// <summary>
/// Wraps a bare list in an object field named result, so a serializer that needs a top-level object
/// can read a player list.
/// </summary>
[System.Serializable]
public class PlayerInfoListResponse
{
    public List<PlayerInfoResponse> result;
}

/// <summary>
/// One entry per player, with the chips and boot after collection and the resulting pot.
/// </summary>
[System.Serializable]
public class BootAmountCollectResponse
{
    public List<PlayerChips> playerChip;
    public long pot;

    [System.Serializable]
    public class PlayerChips
    {
        public string id;
        public long chips;
        public long boot;
    }
}

/// <summary>
/// Carries only player ids and the dealer id; card values arrive separately, in
/// SeeCardEventResponse.
/// </summary>
[System.Serializable]
public class PlayerDeckResponse
{
    public List<Player> playerCards;
    public string dealerId;

    [System.Serializable]
    public class Player
    {
        public string playerId;
    }
}

[System.Serializable]
public class CurrentGameDataResponse
{
    public long pot;
}

[System.Serializable]
public class GameStartWaitResponse
{
    public string roomId;
    public int timer;
    public int maxTimer;
}

[System.Serializable]
public class PlayerLeftResponse
{
    public string playerId;
}

/// <summary>
/// Only says which player looked at their cards, without the cards themselves.
/// </summary>
[System.Serializable]
public class CardSeenResponse
{
    public string playerId;
}

/// <summary>
/// Carries the card strings, unlike CardSeenResponse, which has only the player id.
/// </summary>
[System.Serializable]
public class SeeCardEventResponse
{
    public string playerId;
    public List<string> cards;
}

/// <summary>
/// Bet bounds arrive as minChaal and maxChaal, and the enable flags decide which action buttons the
/// turn allows.
/// </summary>
[System.Serializable]
public class TurnPlayerResponse
{
    public string playerId;
    public long minChaal;
    public long maxChaal;
    public bool enableSideShowButton;
    public bool enableShowButton;
    public bool enableBlindButton;
    public float timer;
    public float maxTimer;
}

/// <summary>
/// Reports one action's bet together with the player's chips and the pot after it.
/// </summary>
[System.Serializable]
public class PlayerActionResponse
{
    public string playerId;
    public string action;
    public bool hasRaised;
    public long betAmount;
    public long playerChips;
    public long potAmount;
}


[System.Serializable]
public class SideShowRequestResponse
{
    public string fromPlayerId;
    public string toPlayerId;
    public float timer;
    public float maxTimer;
}

[System.Serializable]
public class TipToDealerResponse
{
    public string playerId;
    public float tipAmount;
    public long playerChips;
}

[System.Serializable]
public class RevertChipsResponse
{
    public string playerId;
    public long revertChips;
    public long playerChips;
}
/// <summary>
/// Winners form a list, so a finished game can report more than one; each entry has its own cards
/// and winnings.
/// </summary>
[System.Serializable]
public class GameFinishResponse
{
    public List<WinnerPlayer> winners;

    [System.Serializable]
    public class WinnerPlayer
    {
        public string playerId;
        public string playerName;
        public long playerChips;
        public long winingChips;
        public string winingType;
        public List<string> cards;
    }
}

/// <summary>
/// Each card-list response declares its own nested Player class; they have the same shape but are
/// distinct types and cannot be swapped.
/// </summary>
[System.Serializable]
public class OpenOpponentCardsResponse
{
    public List<Player> playersCards;

    [System.Serializable]
    public class Player
    {
        public string playerId;
        public List<string> cards;
    }
}

[System.Serializable]
public class SideShowPlayerPackResponse
{
    public string sideShowLoserId;
    public string sideShowWinnerId;
}
/// <summary>
/// Holds exactly one winner and one loser, each with cards, unlike the list-based card responses.
/// </summary>
[System.Serializable]
public class SideShowWinnerCardsResponse
{
    public Player winner;
    public Player loser;

    [System.Serializable]
    public class Player
    {
        public string playerId;
        public List<string> cards;
    }
}

[System.Serializable]
public class AllCardSeenResponse
{
    public List<Player> players;

    [System.Serializable]
    public class Player
    {
        public string playerId;
        public List<string> cards;
    }
}

/// <summary>
/// Uses the same "formPlayerId" spelling as the body sent by SideShowResponse.
/// </summary>
[System.Serializable]
public class SideShowActionNotificationResponse
{
    public string toPlayerId;
    public string formPlayerId;
    public bool action;
}

[System.Serializable]
public class SideShowWinnerResponse
{
    public string sideShowLoserId;
    public string sideShowWinnerId;
}

[System.Serializable]
public class PlayerProfileResponse
{
    public long chips;
    public long cash;
    public string username;
}

/// <summary>
/// Table limits and player counts are ints here, while room limits in JoinRoomResponse are long.
/// </summary>
[System.Serializable]
public class TableListResponse
{
    public List<Tables> tables;

    [System.Serializable]
    public class Tables
    {
        public string id;
        public string name;
        public int maxBet;
        public int maxPot;
        public int bootAmount;
        public int minPlayers;
        public int maxPlayers;
    }
}

/// <summary>
/// query, lat and lon are read from the third-party lookup; status is a string, not a bool.
/// </summary>
[System.Serializable]
public class IpAPICallResponse
{
    public string status;
    public string query;
    public double lat;
    public double lon;
}

/// <summary>
/// result.type is a string, and the android and ios fields are separate strings for each platform.
/// </summary>
[System.Serializable]
public class PreCheckAPICallResponse
{
    public string status;
    public Result result;
    public string message;

    [System.Serializable]
    public class Result
    {
        public string android;
        public string ios;
        public string type;
    }
}

/// <summary>
/// Holds a Sprite reference, so its entries are Unity assets set up in the editor rather than
/// filled from a server payload.
/// </summary>
[System.Serializable]
public class GiftAndRate
{
    public int id;
    public Sprite sprite;
    public string name;
    public int price;
}

/// <summary>
/// Mirrors ChangeDealer's body fields and adds the player's chips after the change.
/// </summary>
[System.Serializable]
public class ChangeDealerResponse
{
    public string playerId;
    public int dealerPic;
    public float dealerAmount;
    public long playerChips;
}

/// <summary>
/// Returns only the sender's updated chips; the recipient's chips are not included.
/// </summary>
[System.Serializable]
public class GiftSendResponse
{
    public string fromPlayerId;
    public string toPlayerId;
    public long fromPlayerChips;
    public int giftId;
}

/// <summary>
/// Only the updated chip total is returned.
/// </summary>
[System.Serializable]
public class InAppPurchaseResponse
{
    public long chips;
}
