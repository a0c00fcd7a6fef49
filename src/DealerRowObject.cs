/*
 * Shows one dealer the player can pick, with its price and coin icon, and asks the server to
 * switch to that dealer. SetData must run first: it stores the dealer id, sets the price label and
 * indexes the dealer sprite list by the id. SetAsCurrentDealer closes the dealer selection panel
 * before it sends the request, and it shows no loader. On success the callback does nothing here;
 * on failure it shows the server's message.
 */
using UnityEngine;
using UnityEngine.UI;

public class DealerRowObject : MonoBehaviour
{
    #region Shared
    public Image imgDealer;
    public Text txtPrice;
    public Image imgCoinIcon;
    #endregion

    #region Private

    private int dealerId;
    private int price;
    #endregion

    public void SetData(int dealerId, int price)
    {
        this.dealerId = dealerId;
        this.Price = price;
        // dealerId is a zero-based index into UIManager's dealer sprite list and must be within
        // its range.
        imgDealer.sprite = UIManager.Instance.spriteDealerList[dealerId];
        imgCoinIcon.sprite = UIManager.Instance.CoinIconSprite;

        this.Open();
    }

    public void SetAsCurrentDealer()
    {
        UIManager.Instance.gamePanel.dealerSelectionPanel.Close();

        // Both the stored price and the dealer id are sent, so the request carries whatever
        // SetData last set.
        APIManager.Instance.ChangeDealer(this.Price, dealerId, (socket, packet, args) =>
                                                                {
                                                                    print("ChangeDealer Response:" + packet.ToString());

                                                                    JSONArray jsonArray = new JSONArray(packet.ToString());
                                                                    var responseData = JsonUtility.FromJson<EventResponse>(jsonArray.getString(jsonArray.length() - 1));

                                                                    if (responseData.status == Constants.Status.Success)
                                                                    {
                                                                    }
                                                                    else
                                                                    {
                                                                        UIManager.Instance.DisplayMessagePanel(responseData.message);
                                                                    }


                                                                });
    }

    #region Properties
    public int Price
    {
        get
        {
            return price;
        }
        set
        {
            price = value;
            // A price of 0 is labelled "FREE"; any other value is shown as its number.
            if (price == 0)
            {
                txtPrice.text = "FREE";
            }
            else
            {
                txtPrice.text = price.ToString();
            }
        }
    }
    #endregion
}
