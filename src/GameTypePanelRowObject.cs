/*
 * Shows one cash-table option from the table list and joins a room at that stake when Play Now is
 * tapped. SetData keeps the table record and fills five labels from it. OnPlayNowButtonTap sends
 * only the table's boot amount and shows a loader until the reply arrives. On success the reply's
 * room settings are copied into TableManager before the panels switch from the lobby to the game;
 * on failure the server's message is shown.
 */
using BestHTTP.SocketIO.Events;
using UnityEngine;
using UnityEngine.UI;

public class GameTypePanelRowObject : MonoBehaviour
{
    public Text txtBootAmount;
    public Text txtMaxBet;
    public Text txtPotLimit;
    public Text txtMinPlayer;
    public Text txtMaxPlayer;

    /// <summary>
    /// The record set by SetData; OnPlayNowButtonTap reads its boot amount, so SetData must run
    /// before the button can be used.
    /// </summary>
    public TableListResponse.Tables data;

    public void SetData(TableListResponse.Tables data)
    {
        this.data = data;
        // The boot amount gets a currency prefix; the other labels get a caption prefix, e.g. a
        // max bet of 500 shows "Max bet : 500".
        txtBootAmount.text = "INR " + data.bootAmount;
        txtMaxBet.text = "Max bet : " + data.maxBet;
        txtPotLimit.text = "Pot limit : " + data.maxPot;
        txtMinPlayer.text = "Min players : " + data.minPlayers;
        txtMaxPlayer.text = "Max players : " + data.maxPlayers;
    }

    public void OnPlayNowButtonTap()
    {
        UIManager.Instance.DisplayLoader(Constants.Message.PleaseWait);
        // Only the boot amount is sent, not the whole table record.
        APIManager.Instance.JoinCashGameRoom(data.bootAmount, (socket, packet, args) =>
                                             {
                                                 UIManager.Instance.HideLoader();
                                                 print("Join Room Response:" + packet.ToString());

                                                 JSONArray jsonArray = new JSONArray(packet.ToString());
                                                 var responseData = JsonUtility.FromJson<EventResponse<JoinRoomResponse>>(jsonArray.getString(jsonArray.length() - 1));

                                                 if (responseData.status == Constants.Status.Success)
                                                 {
                                                     // The room settings come from the server's reply,
                                                     // not from the row's own data, and are stored before
                                                     // the game panel opens so they are in place when it
                                                     // opens.
                                                     TableManager.Instance.RoomId = responseData.result.roomId;
                                                     TableManager.Instance.BootAmount = responseData.result.bootAmount;
                                                     TableManager.Instance.ChaalLimit = responseData.result.chaalLimit;
                                                     TableManager.Instance.PotLimit = responseData.result.potLimit;
                                                     TableManager.Instance.MaxBlind = responseData.result.maxBlind;
                                                     TableManager.Instance.DealerId = responseData.result.dealerPic;

                                                     // The table list is closed first, then the lobby,
                                                     // then the game panel is opened.
                                                     UIManager.Instance.lobbyPanel.tableSelectionPanel.Close();
                                                     UIManager.Instance.lobbyPanel.Close();
                                                     UIManager.Instance.gamePanel.Open();
                                                 }
                                                 else
                                                 {
                                                     UIManager.Instance.DisplayMessagePanel(responseData.message);
                                                 }

                                             });
    }
}
