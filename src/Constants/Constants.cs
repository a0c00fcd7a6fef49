/*
 * Groups the shared string and number constants as nested classes under the Constants namespace.
 * These are Socket.IO event names, response status values, animation timings, the server base
 * address and API path, remembered-login key names, user-facing message texts and popup button
 * titles. Other scripts read them by qualified name, such as Constants.Status.Success in the login
 * callback or Events.OnNewLogin in the broadcast listener. Two nested classes, PlayerPrefs and
 * Text, share names with Unity types. A file that imports both Constants and UnityEngine (or
 * UnityEngine.UI) must therefore qualify those names, or the reference is ambiguous.
 */
using System;
using UnityEngine;

namespace Constants
{
    public class Events
    {
        /// <summary>
        /// connect and disconnect are lowercase because Socket.IO uses those names for its built-in
        /// connection events, unlike the PascalCase names that follow.
        /// </summary>
        public const string Connect = "connect";
        public const string Disconnect = "disconnect";
        public const string RegisterPlayer = "RegisterPlayer";
        public const string LoginPlayer = "LoginPlayer";
        public const string LoginGuest = "LoginGuest";
        public const string LoginGuestCheck = "LoginGuestCheck";
        public const string Version = "version";
        public const string JoinRoom = "JoinRoom";
        public const string GetTableList = "GetTableList";
        public const string SeeCard = "SeeCard";
        public const string StandUp = "StandUp";
        public const string LeaveTable = "LeaveTable";
        public const string ResubscribeRoom = "ResubscribeRoom";
        public const string PlayerAction = "PlayerAction";
        public const string SideShowResponse = "SideShowResponce";
        public const string TipToDealer = "TipToDealer";
        public const string PlayerProfile = "PlayerProfile";
        public const string UpdateProfile = "UpdateProfile";
        public const string CashRequest = "CashRequest";
        public const string LogOut = "LogOut";
        public const string ChangeDealer = "ChangeDealer";
        public const string GiftSend = "GiftSend";
        public const string InAppPurchase = "InAppPurchase";

        /// <summary>
        /// The On-prefixed names start here; OnNewLogin is one of them, and GlobalBroadcastManager
        /// registers a handler for it with socket.On.
        /// </summary>
        public const string OnPlayerInfo = "OnPlayerInfo";
        public const string OnPlayerInfoList = "OnPlayerInfoList";
        public const string OnGameStartWait = "OnGameStartWait";
        public const string OnGameStarted = "OnGameStarted";
        public const string OnBootAmountCollect = "OnBootAmountCollect";
        public const string OnPlayerDeck = "OnPlayerDeck";
        public const string OnTurnPlayer = "OnTurnPlayer";
        public const string OnCardSeen = "OnCardSeen";
        public const string OnPlayerLeft = "OnPlayerLeft";
        public const string OnGameReset = "OnGameReset";
        public const string OnPlayerAction = "OnPlayerAction";
        public const string OnGameFinished = "OnGameFinished";
        public const string OnSideShowRequest = "OnSideShowRequest";
        public const string OnTipToDealer = "OnTipToDealer";
        public const string OnRevertChips = "OnRevertChips";
        public const string OnOpenOpponentCards = "OnOpenOpponentCards";
        public const string OnSideShowPlayerPack = "OnSideShowPlayerPack";
        public const string OnSideShowWinnerCards = "OnSideShowWinnerCards";
        public const string OnPotLimitReached = "OnPotLimitReached";
        public const string OnAllCardSeen = "OnAllCardSeen";
        public const string OnSideShowActionNotification = "OnSideShowActionNotification";
        public const string OnSideShowWinner = "OnSideShowWinner";
        public const string OnNewLogin = "OnNewLogin";
        public const string OnCurrentGameData = "OnCurrentGameData";
        public const string OnChangeDealer = "OnChangeDealer";
        public const string OnGiftSend = "OnGiftSend";
    }

    public class Status
    {
        /// <summary>
        /// Response handlers compare the parsed status field against these exact lowercase strings,
        /// so a differently cased value from the server takes the failure branch.
        /// </summary>
        public const string Success = "success";
        public const string Fail = "fail";
    }

    /// <summary>
    /// These are static fields rather than const, so code can retune them at run time, and every
    /// reader sees the new value.
    /// </summary>
    public class AnimationTiming
    {
        public static float ChipBootCollectionAnimationTime = 0.5f;
        public static float ChipPlayerToPotTransferAnimationTime = 0.5f;
        public static float ChipPlayerToDealerTransferAnimationTime = 0.5f;
        public static float ChipPotToPlayerTransferAnimationTime = 0.5f;
        public static float CardDistributionAnimationTime = 0.3f;
        public static float CardDistributionIntervalTime = 0.1f;
        public static float SafeTime = 0.05f;
    }

    /// <summary>
    /// The game server; here the stand-in server in stubs/server on this machine.
    /// </summary>
    public class ServerDetail
    {
        /// <summary>
        /// ThirdPartyURL.APIURL is concatenated from this constant at compile time, so changing the
        /// base address also moves the lookup endpoint.
        /// </summary>
        public const string BaseURL = "http://localhost:3700";
    }

    public class APIUrl
    {
        public const string PreCheck = "/api/preCheck";
    }

    /// <summary>
    /// The IP lookup service (answers status, query, lat, lon); on this machine the stand-in
    /// server answers it.
    /// </summary>
    public class ThirdPartyURL
    {
        public const string APIURL = ServerDetail.BaseURL + "/json";
    }

    /// <summary>
    /// Key names of the remembered login.
    /// </summary>
    public class PlayerPrefs
    {
        /// <summary>
        /// These are key names only; FaceBookScript writes 1 under IsFBLoggedIn after a successful
        /// login and 0 after a failed one, through UnityEngine.PlayerPrefs.
        /// </summary>
        public const string IsManualLoggedIn = "IsManualLoggedIn";
        public const string Username = "Username";
        public const string Password = "Password";
        public const string IsFBLoggedIn = "IsFBLoggedIn";
        public const string IsGuestLoggedIn = "IsGuestLoggedIn";
    }

    public class Message
    {
        /// <summary>
        /// These strings carry wording only; nothing in this class enforces the 10-digit or
        /// 6-character rules they describe.
        /// </summary>
        public const string PleaseWait = "Please wait...";
        public const string FeatureNotAvailable = "This feature is not available yet.";
        public const string UsernameLengthCanNotBeNull = "Please enter a username.";
        public const string EmailMobileLengthCanNotBeNull = "Please enter an email or mobile number.";
        public const string MobileInvalidLength = "The mobile number must have 10 digits.";
        public const string EmailInvalid = "Please enter a valid email address.";
        public const string PasswordInvalidLength = "The password must have at least 6 characters.";
    }

    public class StoreAppLinks
    {
        public const string googlePlayStoreLink = "https://play.google.com/store";
    }

    /// <summary>
    /// Popup button titles.
    /// </summary>
    public class Text
    {
        /// <summary>
        /// UIManager uses Yes and No on the default confirmation buttons and Ok on the
        /// single-button message popups.
        /// </summary>
        public const string Yes = "Yes";
        public const string No = "No";
        public const string Ok = "Ok";
    }
}
