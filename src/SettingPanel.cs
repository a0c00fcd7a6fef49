/*
 * Handles the settings menu: closing it, logging out, and two entries that only report that the
 * feature is unavailable. Logout closes the panel before it sends the request, so the panel stays
 * closed even if logout fails. On success the saved login flags are cleared, Facebook is signed
 * out if the user logged in that way, user data is reset, global broadcasts are turned off, and
 * the view returns from the lobby to the login panel.
 */
using BestHTTP.SocketIO.Events;
using Facebook.Unity;
using UnityEngine;

public class SettingPanel : MonoBehaviour
{
    /// <summary>
    /// Raises the close button tap event.
    /// </summary>
    public void OnCloseButtonTap()
    {
        this.Close();
    }

    /// <summary>
    /// Raises the logout button tap event.
    /// </summary>
    public void OnLogoutButtonTap()
    {
        this.Close();

        UIManager.Instance.DisplayLoader(Constants.Message.PleaseWait);
        APIManager.Instance.LogOut((socket, packet, args) =>
                                   {
                print("LogOut response: " + packet.ToString());
                UIManager.Instance.HideLoader();

                JSONArray jsonArray = new JSONArray(packet.ToString());
                var responseData = JsonUtility.FromJson<EventResponse>(jsonArray.getString(jsonArray.length() - 1));

                if (responseData.status == Constants.Status.Success)
                {
                    // The Facebook session and its saved flag are cleared only for Facebook
                    // logins.
                    if (UserManager.Instance.IsFacebookLogin)
                    {
                        FB.LogOut();
                        PlayerPrefs.SetInt(Constants.PlayerPrefs.IsFBLoggedIn, 0);
                    }

                    // The manual and guest flags are cleared for every login type, so no saved
                    // login method remains after logout.
                    PlayerPrefs.SetInt(Constants.PlayerPrefs.IsManualLoggedIn, 0);
                    PlayerPrefs.SetInt(Constants.PlayerPrefs.IsGuestLoggedIn, 0);
                    UserManager.Instance.ResetData();
                    // Broadcasts are turned off before the lobby closes, so no lobby event
                    // handlers stay subscribed after logout.
                    GlobalBroadcastManager.Instance.DisableBroadcasts();

                    UIManager.Instance.lobbyPanel.Close();
                    UIManager.Instance.loginPanel.Open();
                }
                else
                {
                    UIManager.Instance.DisplayMessagePanel(responseData.message);
                }
            });
    }

    public void OnGameTutorialButtonTap()
    {
        UIManager.Instance.DisplayMessagePanel(Constants.Message.FeatureNotAvailable);
    }

    public void OnLearnVariationButtonTap()
    {
        UIManager.Instance.DisplayMessagePanel(Constants.Message.FeatureNotAvailable);
    }
}
