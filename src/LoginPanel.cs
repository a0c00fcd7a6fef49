/*
 * Serves as the login entry screen and also resumes a saved session whenever it is enabled. The
 * saved flags are checked in a fixed order (manual, then Facebook, then guest), and only the first
 * one that is set is used. Manual and guest logins go through socket calls; on success they copy
 * the login response into UserManager and open the lobby. Facebook login is handed to
 * FaceBookScript. A failed resume clears its saved flag, so the next enable does not retry it.
 */
using BestHTTP.SocketIO;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LoginPanel : MonoBehaviour
{
    void OnEnable() {
        if (PlayerPrefs.GetInt(Constants.PlayerPrefs.IsManualLoggedIn, 0) == 1) {
            // Replays the credentials that ManualLoginPanel saved after its last successful login.
            OnManualoginButtonTap(PlayerPrefs.GetString(Constants.PlayerPrefs.Username, string.Empty), PlayerPrefs.GetString(Constants.PlayerPrefs.Password));
        }
        else if (PlayerPrefs.GetInt(Constants.PlayerPrefs.IsFBLoggedIn, 0) == 1) {
            OnLoginWithFacebookButtonTap();
        }
        else if(PlayerPrefs.GetInt(Constants.PlayerPrefs.IsGuestLoggedIn, 0) == 1){
            OnCheckGuestLogin();
        }
    }

    public void OnLoginWithFacebookButtonTap() {
        UIManager.Instance.DisplayLoader(Constants.Message.PleaseWait);
        // If the Facebook SDK already holds a session, only the id and name are fetched; otherwise
        // a full login is started.
        if(Facebook.Unity.FB.IsLoggedIn) {
            FaceBookScript.Instance.GetFbIdAndName();
        }
        else {
            FaceBookScript.Instance.LoginWithFacebook();
        }
    }

    /// <summary>
    /// Guest play first checks for an existing guest account, and opens guest registration only if
    /// that check fails.
    /// </summary>
    public void OnPlayAsGuestButtonTap() {
        OnCheckGuestLoginAuto();
    }

    public void OnLoginButtonTap() {
        // Each navigation button closes this panel before opening the next one, so only one login
        // screen is active.
        MyExtension.Close(this);
        MyExtension.Open(UIManager.Instance.manualLoginPanel);
    }

    public void OnRegisterButtonTap() {
        MyExtension.Close(this);
        MyExtension.Open(UIManager.Instance.registerPanel);
    }

    /// <summary>
    /// Public, and called with saved credentials from OnEnable. Unlike ManualLoginPanel, it does
    /// not save the credentials again on success.
    /// </summary>
    public void OnManualoginButtonTap(string username, string password) {
        UIManager.Instance.DisplayLoader(Constants.Message.PleaseWait);
        APIManager.Instance.LoginPlayer(username, password, (Socket socket, Packet packet, object[] args) =>{
            UIManager.Instance.HideLoader();

            print("LoginPlayer Response:" + packet.ToString());

            JSONArray jsonArray = new JSONArray(packet.ToString());
            EventResponse<LoginResponse> loginResponse = JsonUtility.FromJson<EventResponse<LoginResponse>>(jsonArray.getString(jsonArray.length() - 1));
            if (loginResponse.status == Constants.Status.Success) {
                UserManager.Instance.PlayerId = loginResponse.result.playerId;
                UserManager.Instance.Username = loginResponse.result.username;
                UserManager.Instance.Name = loginResponse.result.name;
                UserManager.Instance.Chips = loginResponse.result.chips;
                UserManager.Instance.Cash = loginResponse.result.cash;
                UserManager.Instance.IsFacebookLogin = false;
                UserManager.Instance.IsCashPlayer = loginResponse.result.isCashPlayer;
                UserManager.Instance.ProfilePicId = loginResponse.result.profilePic;

                // On success the saved manual flag stays set, so the next enable logs in again
                // automatically.
                MyExtension.Close(this);
                MyExtension.Open(UIManager.Instance.lobbyPanel);
                

            }
            else {
                // Clearing the flag stops OnEnable from retrying rejected credentials each time
                // the panel opens.
                PlayerPrefs.SetInt(Constants.PlayerPrefs.IsManualLoggedIn, 0);
                UIManager.Instance.DisplayMessagePanel(loginResponse.message);
            }

        });
    }

    /// <summary>
    /// Used for the automatic resume; on failure it shows the server message and keeps this panel
    /// open.
    /// </summary>
    public void OnCheckGuestLogin()
    {
        UIManager.Instance.DisplayLoader(Constants.Message.PleaseWait);

        APIManager.Instance.LoginGuestCheck((Socket socket, Packet packet, object[] args) => {
            UIManager.Instance.HideLoader();

            print("OnCheckGuestLogin:" + packet.ToString());

            JSONArray jsonArray = new JSONArray(packet.ToString());
            EventResponse<LoginResponse> loginResponse = JsonUtility.FromJson<EventResponse<LoginResponse>>(jsonArray.getString(jsonArray.length() - 1));
            if (loginResponse.status == Constants.Status.Success) {
                UserManager.Instance.PlayerId = loginResponse.result.playerId;
                UserManager.Instance.Username = loginResponse.result.username;
                UserManager.Instance.Name = loginResponse.result.name;
                UserManager.Instance.Chips = loginResponse.result.chips;
                UserManager.Instance.Cash = loginResponse.result.cash;
                UserManager.Instance.IsFacebookLogin = false;
                UserManager.Instance.IsCashPlayer = loginResponse.result.isCashPlayer;
                UserManager.Instance.ProfilePicId = loginResponse.result.profilePic;

                MyExtension.Close(this);
                MyExtension.Open(UIManager.Instance.lobbyPanel);
            }
            else {
                // Clearing the flag means the next enable skips the guest resume.
                PlayerPrefs.SetInt(Constants.PlayerPrefs.IsGuestLoggedIn, 0);
                UIManager.Instance.DisplayMessagePanel(loginResponse.message);
            }
        });
    }

    /// <summary>
    /// Sends the same request as OnCheckGuestLogin, but on failure it opens the guest registration
    /// panel instead of showing a message.
    /// </summary>
    private void OnCheckGuestLoginAuto()
    {
        UIManager.Instance.DisplayLoader(Constants.Message.PleaseWait);

        APIManager.Instance.LoginGuestCheck((Socket socket, Packet packet, object[] args) =>
        {
            UIManager.Instance.HideLoader();

            print("OnCheckGuestLogin:" + packet.ToString());

            JSONArray jsonArray = new JSONArray(packet.ToString());
            EventResponse<LoginResponse> loginResponse = JsonUtility.FromJson<EventResponse<LoginResponse>>(jsonArray.getString(jsonArray.length() - 1));
            if (loginResponse.status == Constants.Status.Success)
            {
                UserManager.Instance.PlayerId = loginResponse.result.playerId;
                UserManager.Instance.Username = loginResponse.result.username;
                UserManager.Instance.Name = loginResponse.result.name;
                UserManager.Instance.Chips = loginResponse.result.chips;
                UserManager.Instance.Cash = loginResponse.result.cash;
                UserManager.Instance.IsFacebookLogin = false;
                UserManager.Instance.IsCashPlayer = loginResponse.result.isCashPlayer;
                UserManager.Instance.ProfilePicId = loginResponse.result.profilePic;

                MyExtension.Close(this);
                MyExtension.Open(UIManager.Instance.lobbyPanel);
            }
            else
            {
                PlayerPrefs.SetInt(Constants.PlayerPrefs.IsGuestLoggedIn, 0);
                // A failed check is the usual path for a new guest: the flag is cleared and
                // registration opens.
                MyExtension.Close(this);
                MyExtension.Open(UIManager.Instance.guestRegisterPanel);
            }
        });
    }

    /// <summary>
    /// Shows the loader for the given time, then shows a feature-not-available message.
    /// </summary>
    IEnumerator Wait(float time) {
        UIManager.Instance.DisplayLoader(Constants.Message.PleaseWait);
        yield return new WaitForSeconds(time);
        UIManager.Instance.HideLoader();
        UIManager.Instance.DisplayMessagePanel(Constants.Message.FeatureNotAvailable);
    }
}
