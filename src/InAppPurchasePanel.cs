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
            EventResponse<InAppPurchaseResponse> chaalEventResponse = JsonUtility.FromJson<EventResponse<InAppPurchaseResponse>>(jsonArray.getString(jsonArray.length() - 1));
            if (chaalEventResponse.status == "success") {
                UserManager.Instance.Chips = chaalEventResponse.result.chips;
                UIManager.Instance.DisplayMessagePanel(chaalEventResponse.message);
            }
            else {
                UIManager.Instance.DisplayMessagePanel(chaalEventResponse.message);
            }
        });
    }

    public void ClosePanel() {
        MyExtension.Close(this);
    }
}
