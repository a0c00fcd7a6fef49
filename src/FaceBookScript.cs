/*
 * Runs the Facebook sign-in and hands the result to the game server. Awake initialises the SDK.
 * LoginWithFacebook asks for the public_profile and email permissions and, when no error comes
 * back, calls GetFbIdAndName. That method reads the id and name from /me, keeps them in fbAppId
 * and fbName, and passes them to APIManager.LoginPlayerFacebook. The server reply then fills
 * UserManager, records the remembered-login flag and swaps the login panel for the lobby. Every
 * error branch shows a message panel and hides the loader.
 */
using Facebook.MiniJSON;
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;


public class FaceBookScript : MonoBehaviour
{
    public static FaceBookScript Instance;
    public string fbAppId;
    public string fbName;

    private void Awake()
    {
        Instance = this;
        FB.Init();
    }
    public void LoginWithFacebook()
    {
        // Only these two read permissions are requested; the later /me query asks for nothing
        // beyond id and name.
        var perms = new List<string>() { "public_profile", "email" };
        FB.LogInWithReadPermissions(perms, result =>
        {
            if (result.Error != null)
            {
                UIManager.Instance.DisplayMessagePanel(result.Error);
                UIManager.Instance.HideLoader();
            }
            else
            {
                GetFbIdAndName();
            }
        });


    }

    public void GetFbIdAndName()
    {
        FB.API("/me?fields=id,name", HttpMethod.GET, result =>
        {

            if (result.Error != null)
            {
                UIManager.Instance.HideLoader();
                UIManager.Instance.DisplayMessagePanel(result.Error);
            }
            else
            {
                // RawResult is parsed with MiniJSON into a dictionary; indexing id or name throws
                // KeyNotFoundException if the reply lacks either field.
                var profile = Json.Deserialize(result.RawResult) as Dictionary<string, object>;

                fbAppId = profile["id"].ToString();
                fbName = profile["name"].ToString();

                print("your id is: " + fbAppId);
                print("your name is: " + fbName);


                APIManager.Instance.LoginPlayerFacebook(fbName, fbAppId, (socket, packet, args) =>
                {
                    UIManager.Instance.HideLoader();
                    print("Login[Facebook] Response:" + packet.ToString());
                    // The packet text is parsed as a JSON array, and the login payload is taken
                    // from its last element, index length - 1 (1 for a two-element array).
                    JSONArray array = new JSONArray(packet.ToString());

                    EventResponse<LoginResponse> itemData = JsonUtility.FromJson<EventResponse<LoginResponse>>(array.getString(array.length() - 1));

                    if (itemData.status == Constants.Status.Success)
                    {
                        // Chips, Cash and ProfilePicId are property setters that also rewrite
                        // profile and lobby UI, so they need UIManager's panels assigned.
                        UserManager.Instance.PlayerId = itemData.result.playerId;
                        UserManager.Instance.Username = itemData.result.username;
                        UserManager.Instance.Name = itemData.result.name;
                        UserManager.Instance.Chips = itemData.result.chips;
                        UserManager.Instance.Cash = itemData.result.cash;
                        UserManager.Instance.IsFacebookLogin = true;
                        UserManager.Instance.IsCashPlayer = itemData.result.isCashPlayer;
                        // ProfilePicId must be a valid index into UIManager.spriteAvatarList, or
                        // the setter throws ArgumentOutOfRangeException.
                        UserManager.Instance.ProfilePicId = itemData.result.profilePic;
                        // Remember player state after login successfully.
                        PlayerPrefs.SetInt(Constants.PlayerPrefs.IsFBLoggedIn, 1);

                        // The lobby opens only after the fields above are stored, so it shows this
                        // login's balance and avatar.
                        UIManager.Instance.loginPanel.Close();
                        UIManager.Instance.lobbyPanel.Open();

                    }
                    else
                    { // Forget player state if login is failed.
                        PlayerPrefs.SetInt(Constants.PlayerPrefs.IsFBLoggedIn, 0);
                        UIManager.Instance.DisplayMessagePanel(itemData.message);
                    }

                });

            }
        });
    }
}
