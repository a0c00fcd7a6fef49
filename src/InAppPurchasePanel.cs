/*
 * Requests a chip purchase of the given quantity over the socket API and shows a loader while it
 * waits. On success, the chip balance in UserManager is set to the server's value and the server
 * message is shown; on failure, only the message is shown.
 */
using BestHTTP.SocketIO;
using UnityEngine;

public class InAppPurchasePanel : MonoBehaviour
{
    public void UpdateChips(int chipsQuantity) {
        UIManager.Instance.DisplayLoader(Constants.Message.PleaseWait);
        APIManager.Instance.InAppPurchase(chipsQuantity, (Socket socket, Packet packet, object[] args) => {
            print("InAppPurchase response : " + packet.ToString());
            UIManager.Instance.HideLoader();

            JSONArray jsonArray = new JSONArray(packet.ToString());
            EventResponse<InAppPurchaseResponse> inAppPurchaseResponse = JsonUtility.FromJson<EventResponse<InAppPurchaseResponse>>(jsonArray.getString(jsonArray.length() - 1));
            if (inAppPurchaseResponse.status == Constants.Status.Success) {
                // The chips value is assigned, not added: the result's chips value becomes the
                // balance.
                UserManager.Instance.Chips = inAppPurchaseResponse.result.chips;
                UIManager.Instance.DisplayMessagePanel(inAppPurchaseResponse.message);
            }
            else {
                UIManager.Instance.DisplayMessagePanel(inAppPurchaseResponse.message);
            }
        });
    }

    public void ClosePanel() {
        MyExtension.Close(this);
    }
}
