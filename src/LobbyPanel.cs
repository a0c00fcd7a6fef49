/*
 * Drives the lobby. On every enable, it shows the buttons for the player's mode (cash or chips),
 * enables global broadcasts, fills in the name and refreshes the profile. Cash players have their
 * profile fetched every ten seconds by a coroutine; chip players get a single fetch. Play Now
 * sends chip players straight into a room through JoinRoom and the game panel, while cash players
 * go through the table selection panel. Most other buttons open a panel held by UIManager or show
 * a feature-not-available message.
 */
using BestHTTP.SocketIO;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LobbyPanel : MonoBehaviour
{
    [Header("Text")]
    public Text txtPlayerName;
    public Text txtChips;
    public Text txtCurrentAppVersion;

    [Header("Image Picture")]
    public Image imgChipsIcon;

    [Header("Profile Picture")]
    public Image imgLobbyProfilePicture;

    [Header("Panel")]
    public TableSelectionPanel tableSelectionPanel;

    [Header("Button")]
    public Button btnBuyChips;
    public Button btnCashHistory;
    public Button btnGameHistory;
    public Button btnRequestCash;

    void Start() {
        txtCurrentAppVersion.text = "v" + Application.version;
    }

    void OnEnable() {
        // Reads IsCashPlayer, so the login flow must set it before the lobby is enabled.
        SelectGameMode();
        Reset();
        if (UserManager.Instance.IsCashPlayer) {
            // Requests the profile right away and then again every ten seconds.
            StartCoroutine(CheckPlayerCashAPI());
        }
        else {
            APIManager.Instance.PlayerProfile(PlayerProfileEventResponse);
        }
    }


    void OnDisable() {
        StopCoroutine(CheckPlayerCashAPI());
    }

    public void OnPlayNowButtonTap() {
        if (UserManager.Instance.IsCashPlayer) {
            // Cash players pick a table first instead of being placed in a room.
            GetTableListEvent();
        }
        else {
            callJoinRoom();
        }
    }

    private void callJoinRoom() {
    // The room settings are copied into TableManager before the game panel is opened, so they are
    // already set when it opens.
    APIManager.Instance.JoinRoom((Socket socket, Packet packet, object[] args) => {
            UIManager.Instance.HideLoader();

            print("Join Room Response:" + packet.ToString());

            JSONArray jsonArray = new JSONArray(packet.ToString());
            EventResponse<JoinRoomResponse> joinRoomResponse = JsonUtility.FromJson<EventResponse<JoinRoomResponse>>(jsonArray.getString(jsonArray.length() - 1));

            if (joinRoomResponse.status == Constants.Status.Success) {
                TableManager.Instance.RoomId = joinRoomResponse.result.roomId;
                TableManager.Instance.BootAmount = joinRoomResponse.result.bootAmount;
                TableManager.Instance.ChaalLimit = joinRoomResponse.result.chaalLimit;
                TableManager.Instance.PotLimit = joinRoomResponse.result.potLimit;
                TableManager.Instance.MaxBlind = joinRoomResponse.result.maxBlind;
                TableManager.Instance.DealerId = joinRoomResponse.result.dealerPic;

                MyExtension.Close(this);
                MyExtension.Open(UIManager.Instance.gamePanel);
            }
            else {
                UIManager.Instance.DisplayMessagePanel(joinRoomResponse.message);
            }
        });
    }

    private void GetTableListEvent() {
        MyExtension.Open(tableSelectionPanel);
    }



    public void OnProfileButtonTap() {
        MyExtension.Open(UIManager.Instance.profilePanel);
    }

    public void OnNotificationButtonTap() {
        UIManager.Instance.DisplayMessagePanel(Constants.Message.FeatureNotAvailable);
    }

    public void OnEarnChipsButtonTap() {
        UIManager.Instance.DisplayMessagePanel(Constants.Message.FeatureNotAvailable);
    }

    public void OnGiftsButtonTap() {
        UIManager.Instance.DisplayMessagePanel(Constants.Message.FeatureNotAvailable);
    }

    public void OnBuyChipsButtonTap()
    {
        MyExtension.Open(UIManager.Instance.inAppPurchasePanel);
    }

    public void OnCashHistoryButtonTap() {
        MyExtension.Open(UIManager.Instance.cashHistoryPanel);
    }

    public void OnGameHistoryButtonTap() {
        MyExtension.Open(UIManager.Instance.gameHistoryPanel);
    }

    public void OnRequestCashButtonTap() {
        MyExtension.Open(UIManager.Instance.requestCashPanel);
    }

    public void OnRateButtonTap()
    {
        Application.OpenURL(Constants.StoreAppLinks.googlePlayStoreLink);
    }

    public void OnHelpButtonTap() {
        UIManager.Instance.DisplayMessagePanel(Constants.Message.FeatureNotAvailable);
    }

    public void OnSettingButtonTap()
    {
        MyExtension.Open(UIManager.Instance.settingPanel);
    }

    public void OnTrophyButtonTap() {
        UIManager.Instance.DisplayMessagePanel(Constants.Message.FeatureNotAvailable);
    }

    private void Reset() {
        // This check keeps broadcasts from being enabled again on repeated lobby visits.
        if (!GlobalBroadcastManager.Instance.isBroadcastEnable) {
            GlobalBroadcastManager.Instance.EnableBroadcasts();
        }

        // The displayed name comes from UserManager.GetUserName, not directly from the Username
        // field.
        txtPlayerName.text = UserManager.Instance.GetUserName();
        imgChipsIcon.sprite = UIManager.Instance.CoinIconSprite;
    }

    /// <summary>
    /// Shared by the one-time fetch and the polling coroutine. On success it overwrites the
    /// username, chips and cash, but not the name or the cash-player flag.
    /// </summary>
    private void PlayerProfileEventResponse(Socket socket, Packet packet, params object[] args) {
        print("PlayerProfileEventResponse: " + packet.ToString());
        JSONArray jsonArray = new JSONArray(packet.ToString());
        EventResponse<PlayerProfileResponse> playerProfileResponse = JsonUtility.FromJson<EventResponse<PlayerProfileResponse>>(jsonArray.getString(jsonArray.length() - 1));

        if (playerProfileResponse.status == Constants.Status.Success) {
            UserManager.Instance.Username = playerProfileResponse.result.username;
            UserManager.Instance.Chips = playerProfileResponse.result.chips;
            UserManager.Instance.Cash = playerProfileResponse.result.cash;
        }
        else {
            UIManager.Instance.DisplayMessagePanel(playerProfileResponse.message);
        }
    }

    /// <summary>
    /// Cash players get cash history, request cash and game history; chip players get only buy
    /// chips. Every button is shown or hidden on each enable, so the set follows the current
    /// account.
    /// </summary>
    private void SelectGameMode() {
        if (UserManager.Instance.IsCashPlayer) {
            MyExtension.Close(btnBuyChips);

            MyExtension.Open(btnCashHistory);
            MyExtension.Open(btnRequestCash);
            MyExtension.Open(btnGameHistory);
        }
        else {
            MyExtension.Open(btnBuyChips);

            MyExtension.Close(btnGameHistory);
            MyExtension.Close(btnCashHistory);
            MyExtension.Close(btnRequestCash);
        }
    }

    /// <summary>
    /// Loops forever. Each pass sends a request without waiting for its response, then waits ten
    /// seconds.
    /// </summary>
    IEnumerator CheckPlayerCashAPI() {
        while (true) {
            APIManager.Instance.PlayerProfile(PlayerProfileEventResponse);
            yield return new WaitForSeconds(10f);
        }
    }
}
