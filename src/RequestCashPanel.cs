/*
 * Sends a cash request for an amount the player types, together with a type string passed in by
 * the button that calls it. Validation accepts only a positive whole number. The loader is shown
 * until the reply arrives. The server's message is shown either way, and the field is cleared on
 * success and each time the panel is enabled.
 */
using BestHTTP.SocketIO.Events;
using UnityEngine;
using UnityEngine.UI;

public class RequestCashPanel : MonoBehaviour
{
    #region Shared
    public InputField inputCashValue;

    #endregion


    #region Unity Functions

    void OnEnable()
    {
        Reset();
    }

    #endregion
    #region Event Functions

    /// <summary>
    /// Raises the close button tap event.
    /// </summary>
    public void OnCloseButtonTap()
    {
        this.Close();
    }

    /// <summary>
    /// Raises the request button tap event.
    /// </summary>
    public void OnRequestButtonTap(string type)
    {
        // When validation fails, nothing is sent and no loader is shown.
        if (Validation())
        {
            UIManager.Instance.DisplayLoader(Constants.Message.PleaseWait);
            // int.Parse reads the same text that Validation just accepted, so it parses the value
            // already checked.
            APIManager.Instance.CashRequest(int.Parse(inputCashValue.text), type, (socket, packet, args) =>
                                            {
                    UIManager.Instance.HideLoader();
                    print("CashRequest Response:" + packet.ToString());

                    JSONArray jsonArray = new JSONArray(packet.ToString());
                    var responseData = JsonUtility.FromJson<EventResponse>(jsonArray.getString(jsonArray.length() - 1));

                    if (responseData.status == Constants.Status.Success)
                    {
                        UIManager.Instance.DisplayMessagePanel(responseData.message);
                        Reset();
                    }
                    else
                    {
                        UIManager.Instance.DisplayMessagePanel(responseData.message);
                    }

                });

        }

    }
    #endregion

    void Reset()
    {
        inputCashValue.text = string.Empty;
    }

    bool Validation()
    {
        int cashValue;
        // Rejects empty text, non-numeric text, values beyond int range, zero and negatives, e.g.
        // "", "abc", "0" and "-5".
        if (!int.TryParse(inputCashValue.text, out cashValue) || cashValue <= 0)
        {
            UIManager.Instance.DisplayMessagePanel("Invalid cash value");
            return false;
        }
        return true;
    }
}
