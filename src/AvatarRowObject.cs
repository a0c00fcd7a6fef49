/*
 * Shows one avatar the player can pick, with its price and coin icon, and asks the server to make
 * it the player's profile picture. SetData must run first: it stores the avatar id and price, and
 * picks the sprite by that id. SetAsCurrentAvatar sends the stored id and shows a loader while it
 * waits. The reply callback hides the loader and reads the server's status. Only on success is the
 * id written to UserManager and the selection panel closed; otherwise the server's message is
 * shown.
 */
using BestHTTP.SocketIO.Events;
using UnityEngine;
using UnityEngine.UI;

public class AvatarRowObject : MonoBehaviour
{
    #region Shared
    public Image imgAvatar;
    public Text txtPrice;
    public Image imgCoinIcon;


    #endregion

    #region Private
    int profilePicId;
    int price;
    #endregion


    public void SetData(int profilePicId, int price)
    {
        this.profilePicId = profilePicId;
        // Goes through the Price property, not the field, so the price label is refreshed along
        // with the value.
        this.Price = price;
        // The id is used directly as a zero-based index into UIManager's avatar sprite list, so it
        // must lie within that list's range.
        imgAvatar.sprite = UIManager.Instance.spriteAvatarList[profilePicId];
        imgCoinIcon.sprite = UIManager.Instance.CoinIconSprite;

        this.Open();
    }

    public void SetAsCurrentAvatar()
    {
        UIManager.Instance.DisplayLoader(Constants.Message.PleaseWait);

        APIManager.Instance.UpdateProfile(profilePicId, (socket, packet, args) =>
                                                                {
                                                                    // The loader is hidden before the status is read, so
                                                                    // it goes away on success and on failure alike.
                                                                    UIManager.Instance.HideLoader();
                                                                    print("UpdateProfile Response:" + packet.ToString());

                                                                    // The response body is taken from the last element
                                                                    // of the packet's JSON array; any earlier elements
                                                                    // are ignored.
                                                                    JSONArray jsonArray = new JSONArray(packet.ToString());
                                                                    var responseData = JsonUtility.FromJson<EventResponse>(jsonArray.getString(jsonArray.length() - 1));

                                                                    if (responseData.status == Constants.Status.Success)
                                                                    {
                                                                        // The local profile picture id changes only after
                                                                        // the server reports success, so a rejected change
                                                                        // leaves the old avatar in place.
                                                                        UserManager.Instance.ProfilePicId = profilePicId;
                                                                        UIManager.Instance.avatarSelectionPanel.Close();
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
            // A price of 0 shows "FREE"; any other value shows its digits, so 250 shows "250".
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
