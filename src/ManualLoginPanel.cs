/*
 * Logs in with a username and password typed by the player. Input is checked locally first and
 * then sent with LoginPlayer. On success, the profile is copied into UserManager, the credentials
 * and a manual-login flag are saved to PlayerPrefs for LoginPanel's automatic resume, and the
 * lobby opens. The fields are cleared each time the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using BestHTTP.SocketIO;



public class ManualLoginPanel : MonoBehaviour
{
    public InputField inptUsername;
    public InputField inptPassword;

    /// <summary>
    /// Passwords shorter than this are rejected before any request is sent; for example, a
    /// 5-character password fails.
    /// </summary>
    private int minPasswordLength = 6;
    private int minMobileLength = 10;

    void OnEnable() {
        Reset();
    }

    public void OnLoginButtonTap() {
        if (!Validation())
            return;

        // The loader is shown only after validation passes, so a rejected form never leaves it on
        // screen.
        UIManager.Instance.DisplayLoader(Constants.Message.PleaseWait);
        
        // The text is read into locals, so the callback saves exactly the values that were sent,
        // even if the fields change in the meantime.
        string username = inptUsername.text;
        string password = inptPassword.text;

        APIManager.Instance.LoginPlayer(username, password, (Socket socket, Packet packet, object[] args) => {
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
                
                // LoginPanel.OnEnable reads these keys to log in again on the next visit.
                PlayerPrefs.SetInt(Constants.PlayerPrefs.IsManualLoggedIn, 1);
                PlayerPrefs.SetString(Constants.PlayerPrefs.Username, username);
                PlayerPrefs.SetString(Constants.PlayerPrefs.Password, password);

                MyExtension.Close(this);
                MyExtension.Open(UIManager.Instance.lobbyPanel);
            }
            else {
                UIManager.Instance.DisplayMessagePanel(loginResponse.message);
            }

        });
    }

    public void OnBackButtonTap() {
        MyExtension.Close(this);
        MyExtension.Open(UIManager.Instance.loginPanel);
    }

    private void Reset() {
        inptUsername.text = string.Empty;
        inptPassword.text = string.Empty;
    }

    private bool Validation() {
        string username = inptUsername.text;
        string password = inptPassword.text;

        // Checks run in order and stop at the first failure, so only one message is shown.
        if (username.Length == 0) {
            UIManager.Instance.DisplayMessagePanel(Constants.Message.UsernameLengthCanNotBeNull);
            return false;
        }
        
        if (password.Length < minPasswordLength) {
            UIManager.Instance.DisplayMessagePanel(Constants.Message.PasswordInvalidLength);
            return false;
        }
        return true;
    }
}
