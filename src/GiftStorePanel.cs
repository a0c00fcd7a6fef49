/*
 * Shows each entry of the UI manager's gift list as a row and sends a chosen gift to one player
 * over the socket API. SetData must run before SendGift, because it sets the recipient id and then
 * opens the panel. Rows are built only once, in Start, so later changes to the gift list are not
 * shown.
 */
using BestHTTP.SocketIO;
using System.Collections.Generic;
using UnityEngine;

public class GiftStorePanel : MonoBehaviour
{
    [Header("Prefabs")]
    public GiftRowObject prefabGift;

    [Header("Transform")]
    public Transform transGiftContainer;

    private List<GiftRowObject> giftList = new List<GiftRowObject>();
    /// <summary>
    /// Recipient used by SendGift; it stays null until SetData is called.
    /// </summary>
    private string toPlayerId;

    void Start() {
        LoadGifts();
    }

    public void SetData(string toPlayerId) {
        this.toPlayerId = toPlayerId;

        MyExtension.Open(this);
    }

    public void ClosePanel() {
        MyExtension.Close(this);
    }

    public void SendGift(int giftId, int price) {
        APIManager.Instance.GiftSend(toPlayerId,price, giftId, (Socket socket, Packet packet, object[] args) => {
            print("SendGift Response:" + packet.ToString());
            JSONArray jsonArray = new JSONArray(packet.ToString());
            // The last element of the packet's JSON array holds the event response.
            EventResponse eventResponse = JsonUtility.FromJson<EventResponse>(jsonArray.getString(jsonArray.length() - 1));
            if (eventResponse.status == Constants.Status.Success) {
                
            }
            else {
                UIManager.Instance.DisplayMessagePanel(eventResponse.message);
            }
        });

        // The panel closes as soon as the request is sent, before the response arrives.
        MyExtension.Close(this);
    }

    private void LoadGifts() {
        foreach (GiftAndRate giftAndRate in UIManager.Instance.spriteGiftList) {
            GiftRowObject giftRowObject = Instantiate(prefabGift, transGiftContainer).GetComponent<GiftRowObject>();
            giftRowObject.SetData(giftAndRate);

            giftList.Add(giftRowObject);
        }
    }
}
