/*
 * Drives one seat at the card table: name, chip count, avatar, turn timer, dealer icon, gift, last
 * action and the player's cards. Cards use two containers that are switched between: playerCards
 * for face-down cards and playerOpenCards for revealed ones, matched by index. When the seat is
 * enabled it subscribes to the player-left event, and when disabled it unsubscribes, clears its
 * identity, hides the timer and removes extra card children. Setting PlayerId enlarges the seat
 * when it is the local player's. Coroutines move dealt cards into place and fill the turn timer.
 */
using System.Collections;
using System.Collections.Generic;
using BestHTTP.SocketIO.Events;
using UnityEngine;
using UnityEngine.UI;

public class TeenPattiPlayer : MonoBehaviour
{
    #region Shared

    [Header("Text")]
    public Text txtName;
    public Text txtPlayerChips;
    public Text txtPlayerLastAction;

    [Header("Image")]
    public Image imgProfilePicture;
    public Image imgPlayerTurnTimer;
    public Image imgGift;

    [Header("Transform")]
    public Transform transformCardContainer;
    public Transform transformOpenCardContainer;

    [Header("Icon")]
    public Image iconDealer;

    [Header("Animation")]
    public Image animationWinner;
    #endregion

    #region Private

    public string _playerId;
    public string _name;
    public long _playerChips;
    public int _profilePicId;
    /// <summary>
    /// The running turn-timer coroutine, kept so StopTurnTimerAnimation can stop it; it stays null
    /// until a timer is first shown.
    /// </summary>
    IEnumerator coroutine;
    #endregion

    /// <summary>
    /// playerCards and playerOpenCards are indexed together, so the card loops below need both
    /// lists to be at least as long as the number of cards handled.
    /// </summary>
    public List<Image> playerCards = new List<Image>();
    public List<Image> playerOpenCards = new List<Image>();

    #region Unity Functions

    void OnEnable()
    {
        StopWinnerAnimation();
        EnableBroadcasts();
    }

    void OnDisable()
    {
        // Clearing the id also resets the seat's scale to 1, unless the local player id is itself
        // empty.
        PlayerId = string.Empty;
        PlayerName = string.Empty;
        PlayerChips = 0;
        Gift = UIManager.Instance.spriteDefaultGiftIcon;

        DisableBroadcasts();
        ClosePlayerTimer();
        // The first three children of the card container are kept and later ones are destroyed;
        // because Unity destroys objects at the end of the frame, childCount and the indexes stay
        // the same while the loop runs.
        for (int i = 3; i < transformCardContainer.childCount; i++)
        {
            Destroy(transformCardContainer.GetChild(i).gameObject);
        }
    }


    #endregion

    #region Public

    /// <summary>
    /// Hides both card containers and the closed container's parent, and turns each face-down card
    /// back to the card-back sprite so the next hand starts hidden.
    /// </summary>
    public void CloseCardContainer()
    {
        transformCardContainer.gameObject.SetActive(false);
        transformCardContainer.parent.gameObject.SetActive(false);
        transformOpenCardContainer.gameObject.SetActive(false);
        ResetCardBackImage();

        foreach (var item in playerCards)
        {
            item.Close();
        }
    }

    /// <summary>
    /// Fill is set to 0 after the coroutine stops, so no partly filled bar stays on screen.
    /// </summary>
    public void ClosePlayerTimer()
    {
        StopTurnTimerAnimation();
        imgPlayerTurnTimer.fillAmount = 0;
        imgPlayerTurnTimer.Close();
        imgPlayerTurnTimer.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Animates obj from where it is now to toPos over time seconds; when it arrives,
    /// imgOriginalCard is shown.
    /// </summary>
    public void MoveCardObject(Image imgOriginalCard, Transform obj, Vector3 toPos, float time)
    {
        StartCoroutine(MoveCardObjectSmoothly(imgOriginalCard, obj, obj.position, toPos, time));
    }

    public void ResetCardBackImage()
    {
        foreach (var item in playerCards)
        {
            item.sprite = CardManager.Instance.cardBackSprite;
        }
    }

    public void DisplayTurnTimerAnimation(float timer)
    {
        // While the timer image is active, further calls return early, so only one timer coroutine
        // runs at a time.
        if (imgPlayerTurnTimer.isActiveAndEnabled)
        {
            return;
        }
        imgPlayerTurnTimer.transform.parent.gameObject.SetActive(true);
        imgPlayerTurnTimer.Open();
        coroutine = DisplayTurnTimer(timer);
        StartCoroutine(coroutine);
    }

    public void StopTurnTimerAnimation()
    {
        // Before any timer has been shown, coroutine is null and there is nothing to stop.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        imgPlayerTurnTimer.Close();
        imgPlayerTurnTimer.transform.parent.gameObject.SetActive(false);
    }

    public void PlayerPacked()
    {
        CloseCardContainer();
        StopTurnTimerAnimation();
    }

    public void OpenClosedCards()
    {
        transformCardContainer.gameObject.SetActive(true);
        transformOpenCardContainer.gameObject.SetActive(false);

        foreach (var item in playerCards)
        {
            item.Open();
        }
    }

    public void OpenCards(List<string> cards)
    {
        // Only the local player's seat hides the see-cards button; other seats just play the
        // reveal.
        if(UserManager.Instance.PlayerId == this.PlayerId){
            UIManager.Instance.gamePanel.btnSeeCards.Close();
        }
        SoundManager.Instance.PlayOpenCardAudio();
        StartCoroutine(OpenCardsAnimation(cards));
    }

    IEnumerator OpenCardsAnimation(List<string> cards)
    {
        // Runs only if the open-card container is hidden, so revealing cards again does nothing
        // until the container is closed.
        if (!transformOpenCardContainer.gameObject.activeSelf){
            transformOpenCardContainer.gameObject.SetActive(true);
            for (int i = 0; i < cards.Count; i++)
            {
                playerCards[i].Close();
                playerOpenCards[i].sprite = CardManager.Instance.cardBackSprite;
            }

            // For 0.1 seconds the open cards show backs before the face sprites are set.
            yield return new WaitForSeconds(0.1f);
            for (int i = 0; i < cards.Count; i++)
            {
                playerOpenCards[i].sprite = Utility.Instance.GetCard(cards[i]);
            }
        }
    }
    public void OpenCardContainer()
    {
        transformCardContainer.gameObject.SetActive(true);
        transformCardContainer.parent.gameObject.SetActive(true);
    }
    public void OpenCardContainerWithClosedCard()
    {
        transformCardContainer.gameObject.SetActive(true);
        transformCardContainer.parent.gameObject.SetActive(true);

        // The loop count comes from playerOpenCards but the loop indexes playerCards, so
        // playerCards needs at least as many entries.
        for (int i = 0; i < playerOpenCards.Count; i++)
        {
            playerCards[i].Close();
            playerCards[i].sprite = CardManager.Instance.cardBackSprite;
            playerCards[i].Open();
        }
    }

    public void OpenDealerIcon()
    {
        iconDealer.Open();
    }

    public void CloseDealerIcon()
    {
        iconDealer.Close();
    }

    public void StartWinnerAnimation()
    {
        // Closes first so Open is always applied from a closed state.
        animationWinner.Close();
        animationWinner.Open();
    }

    public void StopWinnerAnimation()
    {
        animationWinner.Close();
    }

    public void PlayerStatus(string status)
    {
        // Only the "playing" status acts, showing face-down cards; any other status is ignored.
        if (status == "playing")
        {
            OpenCardContainerWithClosedCard();
        }
    }

    public void IsPlayerBlind(bool blindStatus)
    {
        if (blindStatus)
        {
            PlayerLastAction = "Blind";
        }
        else
        {
            PlayerLastAction = "Seen";
        }
    }

    public void IsPlayerPacked(bool packedStatus)
    {
        // false does nothing, so the last action shown stays as it was.
        if (packedStatus)
        {
            CloseCardContainer();
            PlayerLastAction = "Packed";
        }
    }

    public void OpenGiftPanel()
    {
        UIManager.Instance.giftStorePanel.SetData(PlayerId);
    }

    #endregion

    #region Private

    /// <summary>
    /// Enables the broadcasts.
    /// </summary>
    void EnableBroadcasts()
    {
        // Subscribed on enable and removed on disable with the same handler, so a disabled seat
        // gets no player-left events.
        APIManager.Instance.teepPattiSocket.On(Constants.Events.OnPlayerLeft, OnPlayerLeftReceived);
    }

    /// <summary>
    /// Disables the broadcasts.
    /// </summary>
    void DisableBroadcasts()
    {
        APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnPlayerLeft, OnPlayerLeftReceived);
    }

    /// <summary>
    /// Raises the player left received event.
    /// </summary>
    /// <param name="socket">Socket.</param>
    /// <param name="packet">Packet.</param>
    /// <param name="arg">Argument.</param>
    void OnPlayerLeftReceived(BestHTTP.SocketIO.Socket socket, BestHTTP.SocketIO.Packet packet, params object[] arg)
    {
        JSONArray jsonArray = new JSONArray(packet.ToString());
        var responseData = JsonUtility.FromJson<PlayerLeftResponse>(jsonArray.getString(jsonArray.length() - 1));

        // Every seat receives the event; only the seat whose id matches reacts.
        if (PlayerId == responseData.playerId)
        {
            var playerPanel = transform.parent.GetComponent<PlayerPanel>();
            CloseCardContainer();
            // If the local player is already seated, the empty seat offers Invite; otherwise it
            // offers Sit Here.
            if (UIManager.Instance.gamePanel.isOwnPlayerSeated)
            {
                playerPanel.btnSitHere.Close();
                playerPanel.btnInvite.Open();
            }
            else
            {
                playerPanel.btnSitHere.Open();
                playerPanel.btnInvite.Close();
            }

            this.Close();
        }
    }
    #endregion

    #region IENumerator

    IEnumerator MoveCardObjectSmoothly(Image imgOriginalCard, Transform obj, Vector3 fromPos, Vector3 toPos, float time)
    {
        var fromScale = obj.localScale;
        var toScale = imgOriginalCard.transform.localScale;

        var fromRotation = obj.localRotation;
        var toRotation = imgOriginalCard.transform.localRotation;
        for (float i = 0f; i < 1f;)
        {
            // Each frame adds deltaTime/time to i; with time 0.5 at 60 fps that is about 0.033, so
            // the move takes about 30 frames. i can pass 1 on the last step, but Lerp clamps to 1,
            // so the card ends exactly at toPos with the target scale and rotation.
            i += Time.deltaTime * (1 / time);
            obj.position = Vector3.Lerp(fromPos, toPos, i);
            obj.localScale = Vector3.Lerp(fromScale, toScale, i);
            obj.localRotation = Quaternion.Lerp(fromRotation, toRotation, i);
            yield return 0;
        }
        imgOriginalCard.Open();

    }

    IEnumerator DisplayTurnTimer(float time)
    {
        float greenBarFillAmountMax = 0;
        // Iterate through the percentage
        while (greenBarFillAmountMax < 1)
        {
            // Each step adds deltaTime/time to the fill, and the loop ends once the fill reaches
            // 1.
            float value = (1 / time) * Time.deltaTime;
            greenBarFillAmountMax += value;

            // Set the fillAmount of the image to the percentage we've done
            imgPlayerTurnTimer.fillAmount = greenBarFillAmountMax;

            // Yield here and pick up the next frame
            yield return new WaitForSeconds(value);
        }
    }

    #endregion

    #region Properties

    public string PlayerName
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
            txtName.text = _name;
        }
    }

    public long PlayerChips
    {
        get
        {
            return _playerChips;
        }
        set
        {
            _playerChips = value;
            txtPlayerChips.text = _playerChips.ToString();
        }
    }

    public int ProfilePicId
    {
        get
        {
            return _profilePicId;
        }
        set
        {
            _profilePicId = value;
            // The id is a zero-based index into the same avatar sprite list the avatar rows use.
            imgProfilePicture.sprite = UIManager.Instance.spriteAvatarList[value];
        }
    }

    public string PlayerId
    {
        get
        {
            return _playerId;
        }
        set
        {
            _playerId = value;
            if (_playerId == UserManager.Instance.PlayerId)
            {
                // The local player's seat is drawn at 1.3 times size and its open-card area at
                // 1.5; any other id resets both to 1, so a reused seat goes back to normal size.
                transform.parent.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                transformOpenCardContainer.transform.parent.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

            }
            else
            {
                transform.parent.transform.localScale = Vector3.one;
                transformOpenCardContainer.transform.parent.transform.localScale = Vector3.one;
            }
        }
    }

    public string PlayerLastAction
    {
        set
        {
            // An empty string clears the text and hides the label's parent object; any other text
            // shows it.
            if (value.Length == 0)
            {
                txtPlayerLastAction.text = string.Empty;
                txtPlayerLastAction.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                txtPlayerLastAction.text = value;
                txtPlayerLastAction.transform.parent.gameObject.SetActive(true);
            }
        }
    }

    public Sprite Gift
    {
        set
        {
            imgGift.sprite = value;
            // Keeps the gift picture's aspect ratio whatever shape the sprite is.
            imgGift.preserveAspect = true;
        }
    }

    #endregion

}
