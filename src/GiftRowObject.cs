/*
 * Shows one gift's name, price and picture, keeps its GiftAndRate record, and passes that gift's
 * id and price to the gift store panel when the player sends it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftRowObject : MonoBehaviour
{
    #region Shared

    public Image imgGift;
    public Text txtGiftName;
    public Text txtPrice;

    #endregion

    #region Private

    GiftAndRate data;
    #endregion

    public void SetData(GiftAndRate data)
    {
        this.data = data;
        txtGiftName.text = data.name;
        txtPrice.text = data.price.ToString();
        imgGift.sprite = data.sprite;
        imgGift.preserveAspect = true;

        this.Open();
    }
    public void SendGift()
    {
        UIManager.Instance.giftStorePanel.SendGift(data.id,data.price);
    }
}
