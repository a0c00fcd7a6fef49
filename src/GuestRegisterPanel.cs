/*
 * Collects a guest's name and avatar choice and logs in as a guest over the socket API. Each time
 * the panel is enabled, the name field is cleared and a random avatar is picked. On a successful
 * login, the returned profile is copied into UserManager, a flag is saved so that later launches
 * can resume the guest session, and the lobby opens. On failure, the server message is shown.
 */
using BestHTTP.SocketIO;
using UnityEngine;
using UnityEngine.UI;

public class GuestRegisterPanel : MonoBehaviour
{
    [Header("InputField")]
    public InputField inptName;

    [Header("Image")]
    public Image imgSelectedAvatar;

    /// <summary>
    /// Index into UIManager.Instance.spriteAvatarList; it is sent to the server as the guest's
    /// avatar.
    /// </summary>
    private int avatarIndex;

    void OnEnable() {
        Reset();
        // Random.Range with int arguments excludes the maximum, so with 5 avatars the index is 0
        // to 4.
        avatarIndex = Random.Range(0, UIManager.Instance.spriteAvatarList.Count);
        imgSelectedAvatar.sprite = UIManager.Instance.spriteAvatarList[avatarIndex];

    }

    public void OnUploadPhotoButtonTap() {
       // With a zero delay the loader is shown for about a frame, and then the
       // feature-not-available message appears.
       StartCoroutine(Wait(0f));
    }

    public void OnLoginButtonTap() {
        if (Validation()) {
            string name = inptName.text;

            UIManager.Instance.DisplayLoader(Constants.Message.PleaseWait);
            APIManager.Instance.LoginGuest(name, avatarIndex, (Socket socket, Packet packet, object[] args) => {
                UIManager.Instance.HideLoader();
                print("LoginGuest Response:" + packet.ToString());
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
                    // Saved only on success; LoginPanel reads this flag when it is enabled and
                    // tries the guest check login automatically.
                    PlayerPrefs.SetInt(Constants.PlayerPrefs.IsGuestLoggedIn, 1);

                    MyExtension.Close(this);
                    MyExtension.Open(UIManager.Instance.lobbyPanel);
                }
                else {
                    UIManager.Instance.DisplayMessagePanel(loginResponse.message);
                }
            });
        }
    }

    public void OnCloseButtonTap() {
        MyExtension.Close(this);
        MyExtension.Open(UIManager.Instance.loginPanel);
    }

    /// <summary>
    /// An index at or past the end of the list falls back to a random avatar. For example, index 7
    /// with 5 avatars picks one of 0 to 4.
    /// </summary>
    public void OnAvatarSelectionButtonTap(int index) {
        if (UIManager.Instance.spriteAvatarList.Count > index) {
            this.avatarIndex = index;
        imgSelectedAvatar.sprite = UIManager.Instance.spriteAvatarList[avatarIndex];
        }
        else {
            avatarIndex = Random.Range(0, UIManager.Instance.spriteAvatarList.Count);
            imgSelectedAvatar.sprite = UIManager.Instance.spriteAvatarList[avatarIndex];
        }

    }

    private void Reset() {
        inptName.text = string.Empty;
    }

    private bool Validation() {
        string name = inptName.text;

        // Only an empty name is rejected; a name made only of spaces passes.
        if (name.Length == 0) {
            UIManager.Instance.DisplayMessagePanel("Invalid name");
            return false;
        }
        return true;
    }

    System.Collections.IEnumerator Wait(float time) {
        UIManager.Instance.DisplayLoader(Constants.Message.PleaseWait);
        yield return new WaitForSeconds(time);
        UIManager.Instance.HideLoader();
        UIManager.Instance.DisplayMessagePanel(Constants.Message.FeatureNotAvailable);
    }
}
