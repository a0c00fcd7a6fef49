/*
 * Keeps the logged-in player's session data and mirrors some of it into the profile and lobby UI.
 * Chips, Cash and ProfilePicId write to the UI on every set. The lobby balance shows cash for a
 * cash player and chips otherwise. ResetData clears the identity and balances, and GetUserName
 * picks the name to display for the login type.
 */
using Constants;
using UnityEngine;
using UnityEngine.UI;

public class UserManager : MonoBehaviour
{
    public static UserManager Instance;

    public bool IsFacebookLogin { get { return _isFacebookLogin; } set { _isFacebookLogin = value; } }

    public string PlayerId { get { return _playerId; } set { _playerId = value; } }
    public string Username { get { return _username; } set { _username = value; } }
    public string Name { get { return _name; } set { _name = value; } }
    /// <summary>
    /// The profile always shows the chip value, but the lobby balance shows it only for a non-cash
    /// player; with IsCashPlayer true, Chips = 500 changes only the profile text. The layout is
    /// then rebuilt so the lobby balance box resizes.
    /// </summary>
    public long Chips { get { return _chips; } set { _chips = value; UIManager.Instance.profilePanel.txtChipsValue.text = _chips.ToString(); if (!Instance.IsCashPlayer) { UIManager.Instance.lobbyPanel.txtChips.text = _chips.ToString(); } Utility.Instance.ForceUpdateCanvasHorizontal(UIManager.Instance.lobbyPanel.txtChips.transform.parent.parent.GetComponent<ContentSizeFitter>()); } }
    /// <summary>
    /// This mirrors Chips: for a cash player, Cash = 120 sets both the profile cash text and the
    /// lobby balance to "120".
    /// </summary>
    public long Cash { get { return _cash; } set { _cash = value; UIManager.Instance.profilePanel.txtCashValue.text = _cash.ToString(); if (Instance.IsCashPlayer) { UIManager.Instance.lobbyPanel.txtChips.text = _cash.ToString(); } Utility.Instance.ForceUpdateCanvasHorizontal(UIManager.Instance.lobbyPanel.txtChips.transform.parent.parent.GetComponent<ContentSizeFitter>()); } }
    public bool IsCashPlayer { get { return _isCashPlayer; } set { _isCashPlayer = value; } }
    /// <summary>
    /// The value indexes spriteAvatarList and updates both the lobby and profile pictures, so it
    /// must lie between 0 and Count - 1.
    /// </summary>
    public int ProfilePicId
    {
        get { return _profilePicId; }
        set
        {
            _profilePicId = value;
            UIManager.Instance.lobbyPanel.imgLobbyProfilePicture.sprite = UIManager.Instance.spriteAvatarList[value];
            UIManager.Instance.profilePanel.imgProfilePicture.sprite = UIManager.Instance.spriteAvatarList[value];
        }
    }

    public double Latitude { get { return _latitude; } set { _latitude = value; } }
    public double Longitude { get { return _longitude; } set { _longitude = value; } }
    public string IpAddress { get { return _ipAddress; } set { _ipAddress = value; } }

    /// <summary>
    /// The backing fields are public, so writing them directly skips the UI updates done by the
    /// property setters.
    /// </summary>
    public bool _isFacebookLogin;
    public string _playerId, _username, _name;
    public long _chips, _cash;
    public bool _isCashPlayer;
    public int _profilePicId;

    public double _latitude, _longitude;
    public string _ipAddress;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The zeros go through the setters, so the UI texts also become "0"; IsCashPlayer,
    /// ProfilePicId and the location fields keep their values.
    /// </summary>
    public void ResetData()
    {
        IsFacebookLogin = false;
        PlayerId = string.Empty;
        Username = string.Empty;
        Name = string.Empty;
        Chips = 0;
        Cash = 0;
    }

    /// <summary>
    /// Facebook sessions show the display name from the server reply, and the other sessions show
    /// the account username.
    /// </summary>
    public string GetUserName()
    {
        if (IsFacebookLogin)
        {
            return Name;
        }
        return Username;
    }
}
