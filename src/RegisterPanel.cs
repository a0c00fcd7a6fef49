/*
 * Runs the sign-up form: username, email or mobile number, and password. The fields are cleared
 * each time the panel is enabled and after a successful sign-up. OnRegisterButtonTap runs
 * Validation first and sends nothing if any check fails. Each failed check shows one message and
 * stops at the first failure. The server's message is shown whatever the result.
 */
using System;
using System.Text.RegularExpressions;
using BestHTTP.SocketIO.Events;
using UnityEngine;
using UnityEngine.UI;

public class RegisterPanel : MonoBehaviour
{
    #region Shared
    public InputField inptUsername;
    public InputField inptEmailOrMobile;
    public InputField inptPassword;

    #endregion

    #region Private

    /// <summary>
    /// Passwords shorter than this many characters are rejected.
    /// </summary>
    private int minPasswordLength = 6;
    /// <summary>
    /// A numeric contact entry must be exactly this many characters long.
    /// </summary>
    private int minMobileLength = 10;

    #endregion

    #region Unity Functions

    void OnEnable()
    {
        Reset();
    }

    #endregion

    #region Event Functions

    /// <summary>
    /// Raises the register button tap event.
    /// </summary>
    public void OnRegisterButtonTap()
    {
        if (!Validation())
        {
            return;
        }

        UIManager.Instance.DisplayLoader(Constants.Message.PleaseWait);
        string username = inptUsername.text;
        string emailOrMobile = inptEmailOrMobile.text;
        string password = inptPassword.text;

        APIManager.Instance.RegisterPlayer(username, emailOrMobile, password, (socket, packet, args) =>
            {
                UIManager.Instance.HideLoader(); 
                print("RegisterPlayer Response:" + packet.ToString());

                JSONArray jsonArray = new JSONArray(packet.ToString());
                var responseData = JsonUtility.FromJson<EventResponse<RegisterResponse>>(jsonArray.getString(jsonArray.length() - 1));

                if(responseData.status == Constants.Status.Success)
                {
                    // Only a successful sign-up clears the form; after a failure the entries stay
                    // so they can be corrected.
                    Reset();
                }
                UIManager.Instance.DisplayMessagePanel(responseData.message);

            });

    }

    /// <summary>
    /// Raises the back button tap event.
    /// </summary>
    public void OnBackButtonTap()
    {
        this.Close();

        UIManager.Instance.loginPanel.Open();
    }

    #endregion

    void Reset()
    {
        inptUsername.text = string.Empty;
        inptEmailOrMobile.text = string.Empty;
        inptPassword.text = string.Empty;
    }

    /// <summary>
    /// Checks run in this order: username, contact, password, and the first failure's message is
    /// the one shown.
    /// </summary>
    bool Validation()
    {
        string username = inptUsername.text;
        string emailOrMobile = inptEmailOrMobile.text;
        string password = inptPassword.text;

        long result;
        // If the contact parses as a long it is treated as a mobile number, otherwise as an email;
        // "9876543210" goes to the length check, while "98765abc" goes to the email check.
        bool isLongNumber = long.TryParse(emailOrMobile, out result);


        if (username.Length == 0)
        {
            UIManager.Instance.DisplayMessagePanel(Constants.Message.UsernameLengthCanNotBeNull);
            return false;
        }

        if (emailOrMobile.Length == 0)
        {
            UIManager.Instance.DisplayMessagePanel(Constants.Message.EmailMobileLengthCanNotBeNull);
            return false;
        }
        if (isLongNumber && emailOrMobile.Length != minMobileLength)
        {
            UIManager.Instance.DisplayMessagePanel(Constants.Message.MobileInvalidLength);
            return false;
        }
        if (!isLongNumber && !IsEmailValid(emailOrMobile))
        {
            UIManager.Instance.DisplayMessagePanel(Constants.Message.EmailInvalid);
            return false;
        }

        if (password.Length < minPasswordLength)
        {
            UIManager.Instance.DisplayMessagePanel(Constants.Message.PasswordInvalidLength);
            return false;
        }

        return true;
    }

    /// <summary>
    /// A cheap pre-check comes before the regex: the text must contain both "@" and ".", and the
    /// "@" must not sit right beside the first ".". For example "a@.com" gives |1 - 2| = 1 and is
    /// rejected.
    /// </summary>
    bool IsEmailValid(string email)
    {
        if (email.Contains("@") && email.Contains("."))
        {
            var result = Mathf.Abs(email.IndexOf("@") - email.IndexOf("."));
            if (result == 1)
            {
                return false;
            }
        }
        else
        {
            return false;
        }

        Regex rx = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$");
        Match match = rx.Match(email);

        if (!match.Success)
        {
            return false;
        }

        return true;
    }
}
