/*
 * Acts as the central UI hub: it holds every panel, the coin, dealer, avatar and gift sprites, the
 * loader and two reusable popups. Start prepares the app and leaves only the loading panel open.
 * The Display methods reconfigure one shared popup on each call. They clear earlier listeners, set
 * texts, choose between the Yes/No pair and the single OK button, then open it. Other scripts call
 * these through Instance, which Awake sets before any Start runs.
 */
using Constants;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    [Header("Panel Reference")]
    public LoadingPanel loadingPanel;
    public LoginPanel loginPanel;
    public RegisterPanel registerPanel;
    public ManualLoginPanel manualLoginPanel;
    public GuestRegisterPanel guestRegisterPanel;
    public LobbyPanel lobbyPanel;
    public GamePanel gamePanel;
    public ProfilePanel profilePanel;
    public InAppPurchasePanel inAppPurchasePanel;
    public GiftStorePanel giftStorePanel;
    public SettingPanel settingPanel;
    public GameHistoryPanel gameHistoryPanel;
    public CashHistoryPanel cashHistoryPanel;
    public AvatarSelectionPanel avatarSelectionPanel;
    public RequestCashPanel requestCashPanel;

    [Header("Default Sprites")]
    public Sprite spriteDefaultGiftIcon;

    [Header("Sprite List")]
    public Sprite spriteRupeeCoin;
    public Sprite spriteNormalCoin;
    public List<Sprite> spriteDealerList, spriteAvatarList;
    public List<GiftAndRate> spriteGiftList;

    [Header("Utility Panels")]
    [SerializeField] Loader loader;
    [SerializeField] ConfirmationPopup messagePopupPanel, CustomMessagePopupPanel;

    void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Turning off the Unity logger also silences Debug.Log and MonoBehaviour.print from every
        // other script, including the login and broadcast prints.
        Debug.unityLogger.logEnabled = false;
        // To let game run in background if not in focus
        Application.runInBackground = true;
        // To disable auto sleep when screen is not touch for some time
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Every panel is closed first, so the loading panel is the only one open, whatever state
        // the scene was saved in.
        DisableAllPanel();
        // Open loading panel till connection to socket is established.
        loadingPanel.Open();
    }

    /// <summary>
    /// The default empty message overwrites any text left over from an earlier loader call.
    /// </summary>
    public void DisplayLoader(string message = "")
    {
        loader.txtMessage.text = message;
        loader.Open();
    }

    public void HideLoader()
    {
        loader.Close();
    }

    /// <summary>
    /// Confirmation and plain messages share messagePopupPanel, so opening one replaces the texts,
    /// callbacks and visible buttons of the other.
    /// </summary>
    public void DisplayConfirmationPanel(string message, UnityAction affirmativeAction, UnityAction negativeAction)
    {
        messagePopupPanel.txtMessage.text = message;
        messagePopupPanel.txtPositiveButton.text = Text.Yes;
        messagePopupPanel.txtNegativeButton.text = Text.No;
        // RemoveAllListeners drops only listeners added at run time; without it, callbacks from
        // earlier popups would also fire on this click.
        messagePopupPanel.btnPositiveAction.onClick.RemoveAllListeners();
        messagePopupPanel.btnNegativeAction.onClick.RemoveAllListeners();
        messagePopupPanel.btnPositiveAction.onClick.AddListener(affirmativeAction);
        messagePopupPanel.btnNegativeAction.onClick.AddListener(negativeAction);
        messagePopupPanel.btnPositiveAction.gameObject.SetActive(true);
        messagePopupPanel.btnNegativeAction.gameObject.SetActive(true);
        // The OK button is hidden so that only the two choice buttons can answer the question.
        messagePopupPanel.btnOK.gameObject.SetActive(false);
        messagePopupPanel.Open();
    }

    /// <summary>
    /// This overload matches the first one, except that the caller supplies both button titles
    /// instead of Yes and No.
    /// </summary>
    public void DisplayConfirmationPanel(string message, string positiveButtonTitle, string negativeButtonTitle, UnityAction affirmativeAction, UnityAction negativeAction)
    {
        messagePopupPanel.txtMessage.text = message;
        messagePopupPanel.txtPositiveButton.text = positiveButtonTitle;
        messagePopupPanel.txtNegativeButton.text = negativeButtonTitle;
        messagePopupPanel.btnPositiveAction.onClick.RemoveAllListeners();
        messagePopupPanel.btnNegativeAction.onClick.RemoveAllListeners();
        messagePopupPanel.btnPositiveAction.onClick.AddListener(affirmativeAction);
        messagePopupPanel.btnNegativeAction.onClick.AddListener(negativeAction);
        messagePopupPanel.btnPositiveAction.gameObject.SetActive(true);
        messagePopupPanel.btnNegativeAction.gameObject.SetActive(true);
        messagePopupPanel.btnOK.gameObject.SetActive(false);
        messagePopupPanel.Open();
    }

    /// <summary>
    /// This uses the separate CustomMessagePopupPanel, so it can show a message without disturbing
    /// an open messagePopupPanel.
    /// </summary>
    public void DisplayCustomMessagePanel(string message, UnityAction playerAction = null)
    {
        CustomMessagePopupPanel.txtMessage.text = message;
        CustomMessagePopupPanel.btnOK.onClick.RemoveAllListeners();
        // With a null action, the OK button is left with no run-time listener after the clear
        // above.
        if (playerAction != null)
        {
            CustomMessagePopupPanel.btnOK.onClick.AddListener(playerAction);
        }

        CustomMessagePopupPanel.btnPositiveAction.gameObject.SetActive(false);
        CustomMessagePopupPanel.btnNegativeAction.gameObject.SetActive(false);
        CustomMessagePopupPanel.btnOK.gameObject.SetActive(true);
        CustomMessagePopupPanel.txtOKButton.text = Text.Ok;
        CustomMessagePopupPanel.Open();
    }

    public void DisplayMessagePanel(string message, UnityAction playerAction = null)
    {
        messagePopupPanel.txtMessage.text = message;
        messagePopupPanel.btnOK.onClick.RemoveAllListeners();
        if (playerAction != null)
        {
            messagePopupPanel.btnOK.onClick.AddListener(playerAction);
        }

        // Only the positive and negative buttons are hidden here; their old listeners stay
        // attached until the next confirmation clears them.
        messagePopupPanel.btnPositiveAction.gameObject.SetActive(false);
        messagePopupPanel.btnNegativeAction.gameObject.SetActive(false);
        messagePopupPanel.btnOK.gameObject.SetActive(true);
        messagePopupPanel.txtOKButton.text = Text.Ok;
        messagePopupPanel.Open();
    }

    /// <summary>
    /// This matches the previous overload except for the OK button title; GlobalBroadcastManager
    /// uses the default form with a quit action.
    /// </summary>
    public void DisplayMessagePanel(string message, string okButtonTitle, UnityAction playerAction = null)
    {
        messagePopupPanel.txtMessage.text = message;
        messagePopupPanel.btnOK.onClick.RemoveAllListeners();
        if (playerAction != null)
        {
            messagePopupPanel.btnOK.onClick.AddListener(playerAction);
        }

        messagePopupPanel.btnPositiveAction.gameObject.SetActive(false);
        messagePopupPanel.btnNegativeAction.gameObject.SetActive(false);
        messagePopupPanel.btnOK.gameObject.SetActive(true);
        messagePopupPanel.txtOKButton.text = okButtonTitle;
        messagePopupPanel.Open();
    }

    /// <summary>
    /// The loader and both message popups are not closed here, so a message shown after this call
    /// stays visible.
    /// </summary>
    public void DisableAllPanel()
    {
        loadingPanel.Close();
        loginPanel.Close();
        registerPanel.Close();
        manualLoginPanel.Close();
        guestRegisterPanel.Close();
        lobbyPanel.Close();
        gamePanel.Close();
        profilePanel.Close();
        inAppPurchasePanel.Close();
        giftStorePanel.Close();
        settingPanel.Close();
        cashHistoryPanel.Close();
        gameHistoryPanel.Close();
        avatarSelectionPanel.Close();
        requestCashPanel.Close();
    }

    /// <summary>
    /// The coin icon is picked at each read, so a change to IsCashPlayer shows up on the next
    /// access, for example in PrefabManager.BetChips.
    /// </summary>
    public Sprite CoinIconSprite { get { if (UserManager.Instance.IsCashPlayer) return spriteRupeeCoin; else return spriteNormalCoin; } }
}
