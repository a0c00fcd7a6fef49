/*
 * Drives the on-table screen of a Teen Patti room. When enabled it registers socket event
 * handlers; each server broadcast then becomes a seat, card, chip, pot or message update, and the
 * handlers are removed again when the panel is disabled. Incoming payloads are parsed from the
 * last element of the packet's JSON array, and most handlers find players by id through
 * GetTeenPattiPlayerObject. Server seat numbers are mapped to local panels through newPlayerIndex,
 * so the local player sits at panel 0 once seated. Chip and card movements run as coroutines, and
 * the pot or chip labels they feed are mostly written only after the animation time has passed.
 */
using BestHTTP.SocketIO;
using BestHTTP.SocketIO.Events;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GamePanel : MonoBehaviour
{
	[Header("Panel")]
	public Image panelBackMenu;
	public DealerSelectionPanel dealerSelectionPanel;

	[Header("Text")]
	public Text txtPotAmount;
	public Text txtNotificationMessage;
	public Text txtDealerMessage;

	[Header("Buttons")]
	public Button btnSeeCards;
	public Button btnTip;

	[Header("Panels")]
	public Image panelTableAmount;
	public GameObject panelBet;
	public BetPanel betPanel;
	public TableInfoPanel tableInfoPanel;

	[Header("Transform")]
	public Transform transformGamePanel;
	public Transform transformTableCardDeck;
	public Transform transformTablePotAmount;
	public Transform transformDealerTipBox;

	[Header("Images")]
	public Image imgPotAmountChipsIcon;
	public Image imgDealer;

	[Header("Teen Patti Player")]
	public List<PlayerPanel> playerPanel = new List<PlayerPanel>();

	[Header("Private")]
	public int ownPlayerSeatIndex;
	public bool isOwnPlayerSeated;
	/// <summary>
	/// Maps a server seat index to a playerPanel position. ClearGamePanel sets it to the identity
	/// map, and OnPlayerInfoListReceived rotates it once the local player appears in the list. Its
	/// length must match playerPanel, which OnEnable ensures by sizing it from playerPanel.Count.
	/// </summary>
	public int[] newPlayerIndex;

	/// <summary>
	/// Backing value for PotAmount; write through the property so the pot label stays in step with
	/// it.
	/// </summary>
	private long _potAmount;

	private void OnEnable()
	{
		// Reset runs first, so the pot box, the notification box and the side panels start hidden
		// before any new broadcast arrives.
		Reset();

		// Allocated before ClearGamePanel because ClearGamePanel fills it and
		// OnPlayerInfoListReceived indexes it by server seat; a fresh array also drops any
		// rotation left from a previous visit.
		newPlayerIndex = new int[playerPanel.Count];

		MyExtension.Close(btnTip);

		txtDealerMessage.transform.parent.gameObject.SetActive(false);
		panelBet.SetActive(false);

		ClearGamePanel();
		SetGameImages();
		SetTableInfo();
		// The resubscribe reply is only logged; the room state itself reaches the panel through
		// the broadcast handlers registered next.
		ReSubscribe();
		// Broadcasts are enabled last, after seats, images and table info are prepared, so no
		// handler runs against a half-initialised panel.
		EnableBroadcasts();
	}

	private void OnDisable()
	{
		// Every handler added in EnableBroadcasts is removed here with the same method group, so a
		// disabled panel gets no more events and the next OnEnable registers one fresh set.
		DisableBroadcasts();

		// Hides every seat's buttons and player view, leaving the panels blank for the next time
		// the screen opens.
		foreach (PlayerPanel player in playerPanel)
		{
			MyExtension.Close(player.btnInvite);
			MyExtension.Close(player.btnSitHere);

			player.teenPattiPlayer.CloseCardContainer();
			MyExtension.Close(player.teenPattiPlayer);
		}
	}

	public void OnBackButtonTap()
	{
		MyExtension.Open(panelBackMenu);
	}

	public void OnSettingButtonTap()
	{
		UIManager.Instance.DisplayMessagePanel(Constants.Message.FeatureNotAvailable);
	}

	public void OnInfoButtonTap()
	{
		MyExtension.Open(tableInfoPanel);
	}

	public void OnInAppPurchaseButtonTap()
	{
		MyExtension.Open(UIManager.Instance.inAppPurchasePanel);
	}

	public void OnMessageButtonTap()
	{
		UIManager.Instance.DisplayMessagePanel(Constants.Message.FeatureNotAvailable);
	}

	public void OnCloseButtonTap()
	{
		MyExtension.Close(panelBackMenu);
	}

	public void OnExitGameButtonTap()
	{
		// The loader stays up until the server answers; the callback hides it first, whatever the
		// outcome.
		UIManager.Instance.DisplayLoader(Constants.Message.PleaseWait);

		APIManager.Instance.LeaveTable(delegate (Socket socket, Packet packet, object[] args)
		{
			UIManager.Instance.HideLoader();
			print("LeaveTable Response:" + packet.ToString());
			JSONArray jsonArray = new JSONArray(packet.ToString());
			// The reply is a JSON array whose last element holds the status object, the same shape
			// every handler in this class reads.
			EventResponse eventResponse = JsonUtility.FromJson<EventResponse>(jsonArray.getString(jsonArray.length() - 1));

			if (eventResponse.status == Constants.Status.Success)
			{
				// Closing this panel runs OnDisable, which unsubscribes the table broadcasts
				// before the lobby opens.
				MyExtension.Close(this);
				MyExtension.Open(UIManager.Instance.lobbyPanel);
			}
			else
			{
				UIManager.Instance.DisplayMessagePanel(eventResponse.message);
			}
		});
	}

	public void OnStandUpButtonTap()
	{
		UIManager.Instance.DisplayMessagePanel(Constants.Message.FeatureNotAvailable);
	}

	public void OnStandUpNextRoundButtonTap()
	{
		UIManager.Instance.DisplayMessagePanel(Constants.Message.FeatureNotAvailable);
	}

	public void SeeCardEvent()
	{
		// The button is hidden before the request so a second tap cannot send another one; it
		// comes back only if the server reports failure.
		MyExtension.Close(btnSeeCards);

		APIManager.Instance.SeeCard(delegate (Socket socket, Packet packet, object[] args)
		{
			print("SeeCard Response:" + packet.ToString());
			JSONArray jsonArray = new JSONArray(packet.ToString());
			EventResponse<SeeCardEventResponse> eventResponse = JsonUtility.FromJson<EventResponse<SeeCardEventResponse>>(jsonArray.getString(jsonArray.length() - 1));

			if (eventResponse.status == Constants.Status.Success)
			{
				TeenPattiPlayer receiverTeenPattiPlayer = GetTeenPattiPlayerObject(eventResponse.result.playerId);

				// The reply names the player and carries the card faces, which are opened on that
				// seat before the seat is labelled Seen.
				receiverTeenPattiPlayer.OpenCards(eventResponse.result.cards);
				receiverTeenPattiPlayer.PlayerLastAction = "Seen";
			}
			else
			{
				MyExtension.Open(btnSeeCards);
				UIManager.Instance.DisplayMessagePanel(eventResponse.message);
			}
		});
	}

	public void OnTipButtonTap()
	{
		APIManager.Instance.TipToDealer(delegate (Socket socket, Packet packet, object[] args)
		{
			print("TipToDealer Response:" + packet.ToString());
			JSONArray jsonArray = new JSONArray(packet.ToString());
			EventResponse eventResponse = JsonUtility.FromJson<EventResponse>(jsonArray.getString(jsonArray.length() - 1));

			if (eventResponse.status == Constants.Status.Success)
			{
				// The bubble is turned off before DealerMessage turns it on again, so a repeated
				// thank-you re-enables its parent rather than leaving it untouched.
				txtDealerMessage.transform.parent.gameObject.SetActive(false);
				DealerMessage(UserManager.Instance.GetUserName() + ", thanks for the tip!");
			}
			else
			{
				UIManager.Instance.DisplayMessagePanel(eventResponse.message);
			}
		});

	}

	public void OnDealerButtonTap()
	{
		MyExtension.Open(dealerSelectionPanel);
	}

	private void Reset()
	{
		// A pot of 0 and an empty NotificationMessage both hide their boxes through the property
		// setters.
		PotAmount = 0;
		NotificationMessage = string.Empty;

		MyExtension.Close(panelBackMenu);
		MyExtension.Close(tableInfoPanel);

		MyExtension.Close(dealerSelectionPanel);


	}

	private void ReSubscribe()
	{
		APIManager.Instance.ResubscribeRoom(delegate (Socket socket, Packet packet, object[] args)
		{
			print(packet.ToString());
		});
	}

	private void SetGameImages()
	{
		imgPotAmountChipsIcon.sprite = UIManager.Instance.CoinIconSprite;
	}

	private void SetTableInfo()
	{
		// Copies the table limits held by TableManager into the info panel, so they are in place
		// when OnInfoButtonTap opens it.
		tableInfoPanel.BootAmount = TableManager.Instance.BootAmount;
		tableInfoPanel.ChaalLimit = TableManager.Instance.ChaalLimit;
		tableInfoPanel.PotLimit = TableManager.Instance.PotLimit;
		tableInfoPanel.MaxBlind = TableManager.Instance.MaxBlind;
	}

	private void EnableBroadcasts()
	{
		// Each event name is bound to one handler below. Any pair added here needs a matching Off
		// in DisableBroadcasts, or the handler would stay attached after the panel closes.
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnPlayerInfoList, OnPlayerInfoListReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnCurrentGameData, OnCurrentGameDataReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnGameStartWait, OnGameStartWaitReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnGameStarted, OnGameStartedReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnBootAmountCollect, OnBootAmountCollectReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnPlayerDeck, OnPlayerDeckReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnTurnPlayer, OnTurnPlayerReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnCardSeen, OnCardSeenReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnPlayerLeft, OnPlayerLeftReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnGameReset, OnGameResetReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnPlayerAction, OnPlayerActionReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnGameFinished, OnGameFinishedReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnSideShowRequest, OnSideShowRequestReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnTipToDealer, OnTipToDealerReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnRevertChips, OnRevertChipsReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnOpenOpponentCards, OnOpenOpponentCardsReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnSideShowPlayerPack, OnSideShowPlayerPackReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnSideShowWinnerCards, OnSideShowWinnerCardsReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnPotLimitReached, OnPotLimitReachedReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnAllCardSeen, OnAllCardSeenReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnSideShowActionNotification, OnSideShowActionNotificationReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnSideShowWinner, OnSideShowWinnerReceived);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnChangeDealer, OnChangeDealer);
		APIManager.Instance.teepPattiSocket.On(Constants.Events.OnGiftSend, OnGiftSend);
	}

	private void DisableBroadcasts()
	{
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnPlayerInfoList, OnPlayerInfoListReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnCurrentGameData, OnCurrentGameDataReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnGameStartWait, OnGameStartWaitReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnGameStarted, OnGameStartedReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnBootAmountCollect, OnBootAmountCollectReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnPlayerDeck, OnPlayerDeckReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnTurnPlayer, OnTurnPlayerReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnCardSeen, OnCardSeenReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnPlayerLeft, OnPlayerLeftReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnGameReset, OnGameResetReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnPlayerAction, OnPlayerActionReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnGameFinished, OnGameFinishedReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnSideShowRequest, OnSideShowRequestReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnTipToDealer, OnTipToDealerReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnRevertChips, OnRevertChipsReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnOpenOpponentCards, OnOpenOpponentCardsReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnSideShowPlayerPack, OnSideShowPlayerPackReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnSideShowWinnerCards, OnSideShowWinnerCardsReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnPotLimitReached, OnPotLimitReachedReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnAllCardSeen, OnAllCardSeenReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnSideShowActionNotification, OnSideShowActionNotificationReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnSideShowWinner, OnSideShowWinnerReceived);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnChangeDealer, OnChangeDealer);
		APIManager.Instance.teepPattiSocket.Off(Constants.Events.OnGiftSend, OnGiftSend);
	}

	private void OnPlayerInfoListReceived(Socket socket, Packet packet, params object[] arg)
	{
		print("OnPlayerInfoListReceived: " + packet.ToString());
		JSONArray jsonArray = new JSONArray(packet.ToString());
		// The payload's result list holds player records with server seat index, profile, chips
		// and round status.
		PlayerInfoListResponse playerInfoListResponse = JsonUtility.FromJson<PlayerInfoListResponse>(jsonArray.getString(jsonArray.length() - 1));

		foreach (PlayerInfoResponse playerInfoResponse in playerInfoListResponse.result)
		{
			// The first pass looks only for the local player, so the seat rotation is known before
			// any panel is filled.
			if (playerInfoResponse.id == UserManager.Instance.PlayerId)
			{
				// Seats shown while watching used the identity map, so they are cleared and laid out
				// again in the rotated order.
				if (!isOwnPlayerSeated)
				{
					ClearGamePanel();
				}
				// ClearGamePanel resets isOwnPlayerSeated to false, so the flag must be set after
				// that call.
				isOwnPlayerSeated = true;
				ownPlayerSeatIndex = playerInfoResponse.seatIndex;
			}
		}

		if (isOwnPlayerSeated)
		{
			// Rotates the map so the local seat lands on panel 0 and later seats follow in rising
			// index order, wrapping round. With 5 panels and own seat 2, the map is seat 2→0, 3→1,
			// 4→2, 0→3 and 1→4.
			newPlayerIndex[ownPlayerSeatIndex] = 0;

			int count = 0;
			for (int i = ownPlayerSeatIndex + 1; i < newPlayerIndex.Length; i++)
			{
				newPlayerIndex[i] = ++count;
			}

			for (int i = 0; i < ownPlayerSeatIndex; i++)
			{
				newPlayerIndex[i] = ++count;
			}
		}

		// Players already shown on some panel are skipped, so a repeated list only fills newly
		// arrived players; each goes to the rotated position of its server seat.
		foreach (PlayerInfoResponse playerInfoResponse in playerInfoListResponse.result)
		{
			if (GetTeenPattiPlayerObject(playerInfoResponse.id) == null)
			{
				GeneratePlayer(playerInfoResponse, newPlayerIndex[playerInfoResponse.seatIndex]);
			}
		}

		if (isOwnPlayerSeated)
		{
			// Once seated, the local player can tip, and empty panels switch from Sit Here to
			// Invite.
			MyExtension.Open(btnTip);
			EnableInviteButtons();
		}
	}

	private void OnCurrentGameDataReceived(Socket socket, Packet packet, params object[] arg)
	{
		print("OnCurrentGameDataReceived: " + packet.ToString());
		JSONArray jsonArray = new JSONArray(packet.ToString());
		CurrentGameDataResponse currentGameDataResponse = JsonUtility.FromJson<CurrentGameDataResponse>(jsonArray.getString(jsonArray.length() - 1));

		// Only the pot is taken from the current game data.
		PotAmount = currentGameDataResponse.pot;
	}

	private void OnGameStartWaitReceived(Socket socket, Packet packet, params object[] arg)
	{
		JSONArray jsonArray = new JSONArray(packet.ToString());
		GameStartWaitResponse gameStartWaitResponse = JsonUtility.FromJson<GameStartWaitResponse>(jsonArray.getString(jsonArray.length() - 1));

		// The timer value is shown as sent. No countdown runs here, so each new wait broadcast
		// replaces the text.
		NotificationMessage = "Game will start in " + gameStartWaitResponse.timer;
	}

	private void OnGameStartedReceived(Socket socket, Packet packet, params object[] arg)
	{
		print("OnGameStartedReceived: " + packet.ToString());
		NotificationMessage = string.Empty;
	}

	private void OnBootAmountCollectReceived(Socket socket, Packet packet, params object[] arg)
	{
		print("OnBootAmountCollectReceived: " + packet.ToString());
		JSONArray jsonArray = new JSONArray(packet.ToString());
		BootAmountCollectResponse bootAmountCollectResponse = JsonUtility.FromJson<BootAmountCollectResponse>(jsonArray.getString(jsonArray.length() - 1));

		// The coroutine animates each player's boot and sets the pot once the animation time has
		// passed, while the notification shows at once.
		StartCoroutine(CollectBootAmount(bootAmountCollectResponse, Constants.AnimationTiming.ChipBootCollectionAnimationTime));

		NotificationMessage = "Collecting boot amount";
	}

	private void OnPlayerDeckReceived(Socket socket, Packet packet, params object[] arg)
	{
		print("OnPlayerDeckReceived: " + packet.ToString());
		JSONArray jsonArray = new JSONArray(packet.ToString());
		PlayerDeckResponse playerDeckResponse = JsonUtility.FromJson<PlayerDeckResponse>(jsonArray.getString(jsonArray.length() - 1));

		// The dealer icon moves before dealing starts, and the See Cards button opens immediately,
		// while the cards are still moving.
		SetDealerIcon(playerDeckResponse.dealerId);

		StartCoroutine(DistributeCards(playerDeckResponse));

		MyExtension.Open(btnSeeCards);
	}

	private void OnTurnPlayerReceived(Socket socket, Packet packet, params object[] arg)
	{
		JSONArray jsonArray = new JSONArray(packet.ToString());
		TurnPlayerResponse turnPlayerResponse = JsonUtility.FromJson<TurnPlayerResponse>(jsonArray.getString(jsonArray.length() - 1));

		// The timer is started only on the named player and only if it is not already running, so
		// repeated broadcasts for the same turn do not restart it. Timers running on every other
		// seat are stopped.
		foreach (PlayerPanel playerPanel in playerPanel)
		{
			if (playerPanel.teenPattiPlayer.PlayerId == turnPlayerResponse.playerId)
			{
				if (playerPanel.teenPattiPlayer.imgPlayerTurnTimer.isActiveAndEnabled == false)
				{
					print("OnTurnPlayerReceived: " + packet.ToString());
					playerPanel.teenPattiPlayer.DisplayTurnTimerAnimation(turnPlayerResponse.timer);
				}
			}
			else if (playerPanel.teenPattiPlayer.imgPlayerTurnTimer.isActiveAndEnabled == true)
			{
				playerPanel.teenPattiPlayer.StopTurnTimerAnimation();
			}
		}

		// Bet controls are shown only to the local player on its own turn; on anyone else's turn
		// an open bet panel is closed.
		if (turnPlayerResponse.playerId == UserManager.Instance.PlayerId)
		{
			// Sound and vibration fire only when the bet panel is newly opened, not on each
			// repeated turn broadcast.
			if (betPanel.isActiveAndEnabled == false)
			{
				SoundManager.Instance.PlayTurnNotificationAudio();
				SoundManager.Instance.PlayVibration();

				MyExtension.Open(betPanel);
			}

			// Show and side show are hidden first and then reopened from the flags, so a button
			// allowed on an earlier turn does not carry over.
			MyExtension.Close(betPanel.btnShow);
			MyExtension.Close(betPanel.btnSideShow);

			if (turnPlayerResponse.enableShowButton)
			{
				MyExtension.Open(betPanel.btnShow);
			}

			if (turnPlayerResponse.enableSideShowButton)
			{
				MyExtension.Open(betPanel.btnSideShow);
			}

			print("enableBlindButton: " + turnPlayerResponse.enableBlindButton);

			// Blind and chaal are exclusive: exactly one of the two buttons is open after this
			// block.
			if (turnPlayerResponse.enableBlindButton)
			{
				MyExtension.Open(betPanel.btnBlind);
				MyExtension.Close(betPanel.btnChaal);
			}
			else
			{
				MyExtension.Close(betPanel.btnBlind);
				MyExtension.Open(betPanel.btnChaal);
			}

			// SetMinMaxChaalValue is called only when the minimum or maximum differs from what the
			// bet panel already holds.
			if (turnPlayerResponse.minChaal != betPanel.MinChaal
				|| turnPlayerResponse.maxChaal != betPanel.MaxChaal)
			{
				betPanel.SetMinMaxChaalValue(turnPlayerResponse.minChaal, turnPlayerResponse.maxChaal);
			}
		}
		else if (betPanel.isActiveAndEnabled == true)
		{
			MyExtension.Close(betPanel);
		}
	}

	private void OnCardSeenReceived(Socket socket, Packet packet, params object[] arg)
	{
		print("OnCardSeenReceived: " + packet.ToString());
		JSONArray jsonArray = new JSONArray(packet.ToString());
		CardSeenResponse cardSeenResponse = JsonUtility.FromJson<CardSeenResponse>(jsonArray.getString(jsonArray.length() - 1));

		TeenPattiPlayer receiverTeenPattiPlayer = GetTeenPattiPlayerObject(cardSeenResponse.playerId);

		// The local player is skipped here; its own seen state is set from the SeeCard reply in
		// SeeCardEvent.
		if (receiverTeenPattiPlayer != null && receiverTeenPattiPlayer.PlayerId != UserManager.Instance.PlayerId)
		{
			receiverTeenPattiPlayer.PlayerLastAction = "Seen";
		}
	}

	private void OnPlayerActionReceived(Socket socket, Packet packet, params object[] arg)
	{
		print("OnPlayerActionReceived: " + packet.ToString());
		JSONArray jsonArray = new JSONArray(packet.ToString());
		PlayerActionResponse playerActionResponse = JsonUtility.FromJson<PlayerActionResponse>(jsonArray.getString(jsonArray.length() - 1));

		TeenPattiPlayer teenPattiPlayer = GetTeenPattiPlayerObject(playerActionResponse.playerId);

		// For a known player, PlayerToPotChipsTransfer sets the pot after the chip animation. An
		// unknown player has no animation, so the pot is set straight away. An action string that
		// matches none of the four branches changes nothing.
		if (teenPattiPlayer != null)
		{
			if (playerActionResponse.action == PlayerAction.chaal.ToString())
			{
				StartCoroutine(PlayerToPotChipsTransfer(playerActionResponse, teenPattiPlayer, Constants.AnimationTiming.ChipPlayerToPotTransferAnimationTime));
			}
			else if (playerActionResponse.action == PlayerAction.show.ToString())
			{
				// Show stops the acting player's timer, sends the chips and clears the player's
				// action label.
				teenPattiPlayer.ClosePlayerTimer();
				StartCoroutine(PlayerToPotChipsTransfer(playerActionResponse, teenPattiPlayer, Constants.AnimationTiming.ChipPlayerToPotTransferAnimationTime));
				teenPattiPlayer.PlayerLastAction = string.Empty;
			}
			else if (playerActionResponse.action == PlayerAction.sideshow.ToString())
			{
				StartCoroutine(PlayerToPotChipsTransfer(playerActionResponse, teenPattiPlayer, Constants.AnimationTiming.ChipPlayerToPotTransferAnimationTime));
			}
			else if (playerActionResponse.action == PlayerAction.pack.ToString())
			{
				// Pack moves no chips; the player is only marked packed.
				teenPattiPlayer.PlayerPacked();
				teenPattiPlayer.PlayerLastAction = "Packed";
			}
		}
		else
		{
			PotAmount = playerActionResponse.potAmount;
		}
	}

	private void OnSideShowPlayerPackReceived(Socket socket, Packet packet, params object[] arg)
	{
		print("OnSideShowPlayerPackReceived: " + packet.ToString());
		JSONArray jsonArray = new JSONArray(packet.ToString());
		SideShowPlayerPackResponse sideShowPlayerPackResponse = JsonUtility.FromJson<SideShowPlayerPackResponse>(jsonArray.getString(jsonArray.length() - 1));

		// Both ids come from one payload. The loser is marked packed, and the winner's cards are
		// turned face up unless the winner is the local player.
		TeenPattiPlayer sideShowLoserTeenPattiPlayer = GetTeenPattiPlayerObject(sideShowPlayerPackResponse.sideShowLoserId);
		TeenPattiPlayer sideShowWinnerTeenPattiPlayer = GetTeenPattiPlayerObject(sideShowPlayerPackResponse.sideShowWinnerId);

		if (sideShowLoserTeenPattiPlayer != null)
		{
			sideShowLoserTeenPattiPlayer.PlayerPacked();
			sideShowLoserTeenPattiPlayer.PlayerLastAction = "Packed";
		}

		if (sideShowWinnerTeenPattiPlayer.PlayerId != UserManager.Instance.PlayerId)
		{
			sideShowWinnerTeenPattiPlayer.OpenClosedCards();
		}

		NotificationMessage = sideShowWinnerTeenPattiPlayer.PlayerName + " won the sideshow against " + sideShowLoserTeenPattiPlayer.PlayerName;
	}

	private void OnSideShowWinnerCardsReceived(Socket socket, Packet packet, params object[] arg)
	{
		print("OnSideShowWinnerCardsReceived: " + packet.ToString());
		JSONArray jsonArray = new JSONArray(packet.ToString());
		SideShowWinnerCardsResponse sideShowWinnerCardsResponse = JsonUtility.FromJson<SideShowWinnerCardsResponse>(jsonArray.getString(jsonArray.length() - 1));

		// Both sides of the side show get their card faces from the payload; a side that is not on
		// the panels is skipped.
		TeenPattiPlayer winnerTeenPattiPlayer = GetTeenPattiPlayerObject(sideShowWinnerCardsResponse.winner.playerId);
		TeenPattiPlayer loserTeenPattiPlayer = GetTeenPattiPlayerObject(sideShowWinnerCardsResponse.loser.playerId);

		if (winnerTeenPattiPlayer != null)
		{
			winnerTeenPattiPlayer.OpenCards(sideShowWinnerCardsResponse.winner.cards);
		}

		if (loserTeenPattiPlayer != null)
		{
			loserTeenPattiPlayer.OpenCards(sideShowWinnerCardsResponse.loser.cards);
		}

	}

	private void OnPotLimitReachedReceived(Socket socket, Packet packet, params object[] arg)
	{
		print("OnPotLimitReachedReceived: " + packet.ToString());
		NotificationMessage = "Pot limit reached";
	}

	private void OnAllCardSeenReceived(Socket socket, Packet packet, params object[] arg)
	{
		print("OnAllCardSeenReceived: " + packet.ToString());
		JSONArray jsonArray = new JSONArray(packet.ToString());
		AllCardSeenResponse allCardSeenResponse = JsonUtility.FromJson<AllCardSeenResponse>(jsonArray.getString(jsonArray.length() - 1));

		// The local player gets its own card faces, while other players are only labelled Seen, so
		// their cards stay hidden.
		foreach (AllCardSeenResponse.Player player in allCardSeenResponse.players)
		{
			TeenPattiPlayer receiverTeenPattiPlayer = GetTeenPattiPlayerObject(player.playerId);

			if (receiverTeenPattiPlayer != null)
			{
				if (receiverTeenPattiPlayer.PlayerId == UserManager.Instance.PlayerId)
				{
					receiverTeenPattiPlayer.OpenCards(player.cards);
				}
				else
				{
					receiverTeenPattiPlayer.PlayerLastAction = "Seen";
				}
			}
		}
	}

	private void OnSideShowActionNotificationReceived(Socket socket, Packet packet, params object[] arg)
	{
		print("OnSideShowActionNotificationReceived: " + packet.ToString());
		JSONArray jsonArray = new JSONArray(packet.ToString());
		SideShowActionNotificationResponse sideShowActionNotificationResponse = JsonUtility.FromJson<SideShowActionNotificationResponse>(jsonArray.getString(jsonArray.length() - 1));

		TeenPattiPlayer initiatedSideShowTeenPattiPlayer = GetTeenPattiPlayerObject(sideShowActionNotificationResponse.formPlayerId);
		TeenPattiPlayer targetedPlayerTeenPattiPlayer = GetTeenPattiPlayerObject(sideShowActionNotificationResponse.toPlayerId);

		string sideShowAction;

		// The bool action becomes the word accept or denied; the message names the player given by
		// formPlayerId.
		if (sideShowActionNotificationResponse.action == true)
		{
			sideShowAction = "accept";
		}
		else
		{
			sideShowAction = "denied";
		}

		NotificationMessage = initiatedSideShowTeenPattiPlayer.PlayerName + " has " + sideShowAction + " the side show request";
	}

	private void OnSideShowWinnerReceived(Socket socket, Packet packet, params object[] arg)
	{
		print("OnSideShowWinnerReceived: " + packet.ToString());

		JSONArray jsonArray = new JSONArray(packet.ToString());
		SideShowWinnerResponse sideShowWinnerResponse = JsonUtility.FromJson<SideShowWinnerResponse>(jsonArray.getString(jsonArray.length() - 1));

		TeenPattiPlayer sideShowWinnerTeenPattiPlayer = GetTeenPattiPlayerObject(sideShowWinnerResponse.sideShowWinnerId);
		TeenPattiPlayer sideShowLoserTeenPattiPlayer = GetTeenPattiPlayerObject(sideShowWinnerResponse.sideShowLoserId);

		// Builds the announcement from the winner and loser names in the payload.
		NotificationMessage = sideShowWinnerTeenPattiPlayer.PlayerName + " won side show request against " + sideShowLoserTeenPattiPlayer.PlayerName;
	}

	private void OnPlayerLeftReceived(Socket socket, Packet packet, params object[] arg)
	{
		print("OnPlayerLeftReceived: " + packet.ToString());
	}

	private void OnGameResetReceived(Socket socket, Packet packet, params object[] arg)
	{
		print("OnGameResetReceived: " + packet.ToString());

		// Clears the round state on every seat but keeps the players seated; the pot and
		// notification are cleared too.
		foreach (PlayerPanel playerPanel in playerPanel)
		{
			playerPanel.teenPattiPlayer.CloseCardContainer();
			playerPanel.teenPattiPlayer.ClosePlayerTimer();
			playerPanel.teenPattiPlayer.PlayerLastAction = string.Empty;
			playerPanel.teenPattiPlayer.CloseDealerIcon();
		}

		PotAmount = 0;
		NotificationMessage = string.Empty;
	}

	private void OnGameFinishedReceived(Socket socket, Packet packet, params object[] arg)
	{
		print("OnGameFinishedReceived: " + packet.ToString());

		// The bet panel closes at once, so no bet can be placed after a result is announced.
		MyExtension.Close(betPanel);

		JSONArray jsonArray = new JSONArray(packet.ToString());
		GameFinishResponse gameFinishResponse = JsonUtility.FromJson<GameFinishResponse>(jsonArray.getString(jsonArray.length() - 1));

		// Each winner found on the panels stops its timer, plays sound and animation and receives
		// pot chips. The notification is overwritten for each winner, so with two winners only the
		// last one's message remains.
		foreach (GameFinishResponse.WinnerPlayer winnerPlayer in gameFinishResponse.winners)
		{
			TeenPattiPlayer winnerTeenPattiPlayer = GetTeenPattiPlayerObject(winnerPlayer.playerId);

			if (winnerTeenPattiPlayer != null)
			{
				winnerTeenPattiPlayer.StopTurnTimerAnimation();
				SoundManager.Instance.PlayWinnerAudio();
				winnerTeenPattiPlayer.StartWinnerAnimation();
				StartCoroutine(PotToPlayerWinnerChipsTransfer(winnerPlayer, winnerTeenPattiPlayer, Constants.AnimationTiming.ChipPotToPlayerTransferAnimationTime));
				NotificationMessage = winnerPlayer.playerName + " won by " + winnerPlayer.winingType;
			}

		}

		// The pot is cleared immediately, while the winner chip coroutines are still moving; their
		// chip labels update only after the transfer time.
		PotAmount = 0;
	}

	private void OnSideShowRequestReceived(Socket socket, Packet packet, params object[] arg)
	{
		print("OnSideShowRequestReceived: " + packet.ToString());

		JSONArray jsonArray = new JSONArray(packet.ToString());
		SideShowRequestResponse sideShowRequestResponse = JsonUtility.FromJson<SideShowRequestResponse>(jsonArray.getString(jsonArray.length() - 1));

		// Exactly one branch runs. The targeted player answers through a confirmation panel, the
		// requester sees a sent message, and any other player sees who asked whom.
		if (UserManager.Instance.PlayerId == sideShowRequestResponse.toPlayerId)
		{
			UIManager.Instance.DisplayConfirmationPanel("Side show request from " + GetTeenPattiPlayerObject(sideShowRequestResponse.fromPlayerId).PlayerName, "Accept", "Denied", delegate
			{
				// Accept sends true and Denied sends false, both with the same from and to ids;
				// the reply is only logged.
				APIManager.Instance.SideShowResponse(sideShowRequestResponse.fromPlayerId, sideShowRequestResponse.toPlayerId, true, delegate (Socket eventSocket, Packet eventPacket, object[] eventArg)
				{
					print("SideShowResponse: " + eventPacket.ToString());
				});
			}, delegate
			{
				APIManager.Instance.SideShowResponse(sideShowRequestResponse.fromPlayerId, sideShowRequestResponse.toPlayerId, false, delegate (Socket eventSocket, Packet eventPacket, object[] eventArg)
				{
					print("SideShowResponse: " + eventPacket.ToString());
				});
			});
		}
		else if (UserManager.Instance.PlayerId == sideShowRequestResponse.fromPlayerId)
		{
			NotificationMessage = "You have send sideshow request to " + GetTeenPattiPlayerObject(sideShowRequestResponse.toPlayerId).PlayerName;
		}
		else
		{
            NotificationMessage = GetTeenPattiPlayerObject(sideShowRequestResponse.fromPlayerId).PlayerName + " player has send sideshow request to "  + GetTeenPattiPlayerObject(sideShowRequestResponse.toPlayerId).PlayerName;
		}
	}

	private void OnTipToDealerReceived(Socket socket, Packet packet, params object[] arg)
	{
		print("OnTipToDealerReceived: " + packet.ToString());
		JSONArray jsonArray = new JSONArray(packet.ToString());
		TipToDealerResponse tipToDealerResponse = JsonUtility.FromJson<TipToDealerResponse>(jsonArray.getString(jsonArray.length() - 1));

		TeenPattiPlayer teenPattiPlayer = GetTeenPattiPlayerObject(tipToDealerResponse.playerId);

		// The tip coroutine sets the tipper's chips at once and animates a chip to the dealer box.
		if (teenPattiPlayer != null)
		{
			StartCoroutine(PlayerToDealerChipsTransfer(tipToDealerResponse, teenPattiPlayer, Constants.AnimationTiming.ChipPlayerToDealerTransferAnimationTime));
		}
	}

	private void OnRevertChipsReceived(Socket socket, Packet packet, params object[] arg)
	{
		print("OnRevertChipsReceived: " + packet.ToString());
		JSONArray jsonArray = new JSONArray(packet.ToString());
		RevertChipsResponse revertChipsResponse = JsonUtility.FromJson<RevertChipsResponse>(jsonArray.getString(jsonArray.length() - 1));

		TeenPattiPlayer teenPattiPlayer = GetTeenPattiPlayerObject(revertChipsResponse.playerId);

		if (teenPattiPlayer != null)
		{
			// The player's cards are removed and the reverted chips move from the pot back to the
			// player; the pot is cleared right after the coroutine starts.
			teenPattiPlayer.CloseCardContainer();
			StartCoroutine(PotToPlayerRevertChipsTransfer(revertChipsResponse, teenPattiPlayer, Constants.AnimationTiming.ChipPotToPlayerTransferAnimationTime));
		}

		PotAmount = 0;
	}

	private void OnOpenOpponentCardsReceived(Socket socket, Packet packet, params object[] arg)
	{
		print("OnOpenOpponentCardsReceived: " + packet.ToString());
		JSONArray jsonArray = new JSONArray(packet.ToString());
		OpenOpponentCardsResponse openOpponentCardsResponse = JsonUtility.FromJson<OpenOpponentCardsResponse>(jsonArray.getString(jsonArray.length() - 1));

		// The cards are now opened from the payload, so the See Cards button is hidden.
		if (btnSeeCards.isActiveAndEnabled)
		{
			MyExtension.Close(btnSeeCards);
		}

		foreach (OpenOpponentCardsResponse.Player player in openOpponentCardsResponse.playersCards)
		{
			TeenPattiPlayer teenPattiPlayer = GetTeenPattiPlayerObject(player.playerId);

			teenPattiPlayer.PlayerLastAction = "Seen";
			teenPattiPlayer.OpenCards(player.cards);
		}
	}

	private void OnChangeDealer(Socket socket, Packet packet, params object[] arg)
	{
		print("OnChangeDealerReceived: " + packet.ToString());

		JSONArray jsonArray = new JSONArray(packet.ToString());
		ChangeDealerResponse changeDealerResponse = JsonUtility.FromJson<ChangeDealerResponse>(jsonArray.getString(jsonArray.length() - 1));

		// The table's dealer id is stored from dealerPic, and the player who made the change gets
		// the chip balance given in the payload.
		TableManager.Instance.DealerId = changeDealerResponse.dealerPic;

		TeenPattiPlayer teenPattiPlayer = GetTeenPattiPlayerObject(changeDealerResponse.playerId);

		if (teenPattiPlayer != null)
		{
			teenPattiPlayer.PlayerChips = changeDealerResponse.playerChips;
			NotificationMessage = teenPattiPlayer.PlayerName + " has just changed the dealer.";
		}
	}

	private void OnGiftSend(Socket socket, Packet packet, params object[] arg)
	{
		print("OnGiftSendReceived: " + packet.ToString());

		JSONArray jsonArray = new JSONArray(packet.ToString());
		GiftSendResponse giftSendResponse = JsonUtility.FromJson<GiftSendResponse>(jsonArray.getString(jsonArray.length() - 1));

		TeenPattiPlayer senderTeenPattiPlayer = GetTeenPattiPlayerObject(giftSendResponse.fromPlayerId);
		TeenPattiPlayer receiverTeenPattiPlayer = GetTeenPattiPlayerObject(giftSendResponse.toPlayerId);

		// The sender's balance is updated whenever the sender is on the panels, with or without an
		// animation.
		if (senderTeenPattiPlayer != null)
		{
			senderTeenPattiPlayer.PlayerChips = giftSendResponse.fromPlayerChips;
		}

		// The moving copy is made only when both players are shown and are different players; a
		// gift to oneself skips the animation.
		if (senderTeenPattiPlayer != null && receiverTeenPattiPlayer != null && senderTeenPattiPlayer != receiverTeenPattiPlayer)
		{
			// The copy is cloned from the receiver's gift image and parented under it, then shrunk
			// to half scale and moved from the sender's gift position to the receiver's.
			GameObject giftGameObject = Instantiate(receiverTeenPattiPlayer.imgGift.gameObject, receiverTeenPattiPlayer.imgGift.transform);

			// giftId indexes UIManager.Instance.spriteGiftList directly.
			giftGameObject.GetComponent<Image>().sprite = UIManager.Instance.spriteGiftList[giftSendResponse.giftId].sprite;
			giftGameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

			StartCoroutine(PlayerToPlayerGiftTransfer(giftGameObject, senderTeenPattiPlayer.imgGift.transform.position, receiverTeenPattiPlayer.imgGift.transform.position, 0.5f));
		}

		if (receiverTeenPattiPlayer != null)
		{
            // The receiver's gift slot is set immediately, without waiting for the moving copy to
            // arrive.
            receiverTeenPattiPlayer.Gift = UIManager.Instance.spriteGiftList[giftSendResponse.giftId].sprite;
		}
	}

	/// <summary>
	/// newSeatIndex is a playerPanel position, already mapped from the server seat through
	/// newPlayerIndex.
	/// </summary>
	private void GeneratePlayer(PlayerInfoResponse playerInfoResponse, int newSeatIndex)
	{
		// Generate Player
		MyExtension.Close(playerPanel[newSeatIndex].btnInvite);
		MyExtension.Close(playerPanel[newSeatIndex].btnSitHere);
		MyExtension.Open(playerPanel[newSeatIndex].teenPattiPlayer);

		playerPanel[newSeatIndex].teenPattiPlayer.PlayerId = playerInfoResponse.id;
		playerPanel[newSeatIndex].teenPattiPlayer.ProfilePicId = playerInfoResponse.profilePic;
		playerPanel[newSeatIndex].teenPattiPlayer.PlayerName = playerInfoResponse.playerName;
		playerPanel[newSeatIndex].teenPattiPlayer.PlayerChips = playerInfoResponse.chips;
		// Cards and last action are cleared so nothing from a previous occupant of the panel stays
		// visible.
		playerPanel[newSeatIndex].teenPattiPlayer.CloseCardContainer();
		playerPanel[newSeatIndex].teenPattiPlayer.PlayerLastAction = string.Empty;

		// Blind and packed state is applied only for players whose status is playing; other
		// players show just their profile and chips.
		if (playerInfoResponse.status == "playing")
		{
			playerPanel[newSeatIndex].teenPattiPlayer.PlayerStatus(playerInfoResponse.status);
			playerPanel[newSeatIndex].teenPattiPlayer.IsPlayerBlind(playerInfoResponse.blind);
			playerPanel[newSeatIndex].teenPattiPlayer.IsPlayerPacked(playerInfoResponse.packed);
		}
	}

	private void ClearGamePanel()
	{
		// Identity map: while the local player is watching, server seat i is shown on panel i.
		for (int i = 0; i < newPlayerIndex.Length; i++)
		{
			newPlayerIndex[i] = i;
		}

		isOwnPlayerSeated = false;

		// Every seat goes back to an empty Sit Here state with its player view hidden.
		foreach (PlayerPanel playerPanel in playerPanel)
		{
			MyExtension.Open(playerPanel.btnSitHere);
			MyExtension.Close(playerPanel.btnInvite);

			playerPanel.teenPattiPlayer.CloseCardContainer();
			MyExtension.Close(playerPanel.teenPattiPlayer);
		}
	}

	private void EnableInviteButtons()
	{
		foreach (PlayerPanel playerPanel in playerPanel)
		{
			// A seat counts as empty when its player view is not active.
			if (playerPanel.teenPattiPlayer.isActiveAndEnabled == false)
			{
				MyExtension.Close(playerPanel.btnSitHere);
				MyExtension.Open(playerPanel.btnInvite);
			}
		}
	}

	private void EnableSitButtons()
	{
		foreach (PlayerPanel playerPanel in playerPanel)
		{
			if (playerPanel.teenPattiPlayer.isActiveAndEnabled == false)
			{
				MyExtension.Open(playerPanel.btnSitHere);
				MyExtension.Close(playerPanel.btnInvite);
			}
		}
	}

	/// <summary>
	/// Searches all panels in order and returns the first whose PlayerId matches, or null when none
	/// does; callers that can receive an unseated id check for null.
	/// </summary>
	public TeenPattiPlayer GetTeenPattiPlayerObject(string playerId)
	{
		foreach (PlayerPanel playerPanel in playerPanel)
		{
			if (playerPanel.teenPattiPlayer.PlayerId == playerId)
			{
				return playerPanel.teenPattiPlayer;
			}
		}

		return null;
	}

	public void DealerMessage(string dealerMessage)
	{
		txtDealerMessage.text = dealerMessage;
		txtDealerMessage.transform.parent.gameObject.SetActive(true);
	}

	/// <summary>
	/// Clearing every icon first leaves exactly one dealer icon, on the named player.
	/// </summary>
	private void SetDealerIcon(string dealerPlayerId)
	{
		RemoveAllDealerIcon();
		GetTeenPattiPlayerObject(dealerPlayerId).OpenDealerIcon();
	}

	private void RemoveAllDealerIcon()
	{
		foreach (PlayerPanel playerPanel in playerPanel)
		{
			playerPanel.teenPattiPlayer.CloseDealerIcon();
		}
	}

	private IEnumerator DistributeCards(PlayerDeckResponse playerDeckResponse)
	{
		// Deals three rounds, one card to each listed player per round, and pauses
		// CardDistributionIntervalTime after every card. With 4 players that makes 12 cards and 12
		// pauses. Round i sends its card to slot playerCards[i].
		for (int i = 0; i < 3; i++)
		{
			foreach (PlayerDeckResponse.Player player in playerDeckResponse.playerCards)
			{
				TeenPattiPlayer teenPattiPlayer = GetTeenPattiPlayerObject(player.playerId);

				teenPattiPlayer.PlayerLastAction = "Blind";
				teenPattiPlayer.OpenCardContainer();

				// The temporary card starts at the deck's centre, then is reparented with its
				// world position kept so it can move into the player's card container. It is
				// destroyed SafeTime after the move should end.
				GameObject cardGameObject = Instantiate(CardManager.Instance.prefabCard, transformTableCardDeck, false);

				cardGameObject.transform.localPosition = Vector3.zero;
				cardGameObject.transform.SetParent(teenPattiPlayer.transformCardContainer, true);

				teenPattiPlayer.MoveCardObject(teenPattiPlayer.playerCards[i], cardGameObject.transform, teenPattiPlayer.playerCards[i].transform.position, Constants.AnimationTiming.CardDistributionAnimationTime);

				Destroy(cardGameObject, Constants.AnimationTiming.CardDistributionAnimationTime + Constants.AnimationTiming.SafeTime);

				yield return new WaitForSeconds(Constants.AnimationTiming.CardDistributionIntervalTime);
			}
		}
	}

	private IEnumerator CollectBootAmount(BootAmountCollectResponse bootAmountCollectResponse, float time)
	{
		// All chips leave in the same frame because the loop does not yield; a single wait of the
		// animation time follows before the pot is set.
		foreach (BootAmountCollectResponse.PlayerChips playerChip in bootAmountCollectResponse.playerChip)
		{
			TeenPattiPlayer teenPattiPlayer = GetTeenPattiPlayerObject(playerChip.id);

			if (teenPattiPlayer != null)
			{
				SoundManager.Instance.PlayChipsMoveAudio();

				teenPattiPlayer.PlayerChips = playerChip.chips;

				// The chip starts at the player's chip label, is reparented to the game panel with
				// its world position kept, and moves to the pot.
				GameObject chipObject = Instantiate(PrefabManager.Instance.BetChips, teenPattiPlayer.txtPlayerChips.transform, false);

				chipObject.transform.localPosition = Vector3.zero;
				chipObject.GetComponentInChildren<Text>().text = playerChip.boot.ToString();
				chipObject.transform.SetParent(transformGamePanel, true);

				Utility.Instance.MoveObject(chipObject.transform, targetPositionCoordinates: transformTablePotAmount.transform.position, time: time);

				Destroy(chipObject, time + Constants.AnimationTiming.SafeTime);
			}
		}

		yield return new WaitForSeconds(time);

		PotAmount = bootAmountCollectResponse.pot;

	}

	private IEnumerator PlayerToPotChipsTransfer(PlayerActionResponse playerActionResponse, TeenPattiPlayer teenPattiPlayer, float time)
	{
		if (teenPattiPlayer != null)
		{
			SoundManager.Instance.PlayChipsMoveAudio();

			// The player's balance drops at once, while the pot label rises only after the
			// transfer time.
			teenPattiPlayer.PlayerChips = playerActionResponse.playerChips;

			GameObject chipObject = Instantiate(PrefabManager.Instance.BetChips, teenPattiPlayer.txtPlayerChips.transform, false);

			chipObject.transform.localPosition = Vector3.zero;
			chipObject.GetComponentInChildren<Text>().text = playerActionResponse.betAmount.ToString();
			chipObject.transform.SetParent(transformGamePanel, true);

			Utility.Instance.MoveObject(chipObject.transform, targetPositionCoordinates: transformTablePotAmount.transform.position, time: time);

			Destroy(chipObject, time + Constants.AnimationTiming.SafeTime);
		}

		yield return new WaitForSeconds(time);

		PotAmount = playerActionResponse.potAmount;
	}

	private IEnumerator PotToPlayerRevertChipsTransfer(RevertChipsResponse revertChipsResponse, TeenPattiPlayer teenPattiPlayer, float time)
	{
		if (teenPattiPlayer != null)
		{
			SoundManager.Instance.PlayChipsMoveAudio();

			// The chip starts at the pot and is reparented under the player's chip label, with its
			// world position kept, before moving there.
			GameObject chipObject = Instantiate(PrefabManager.Instance.BetChips, transformTablePotAmount, false);

			chipObject.transform.localPosition = Vector3.zero;
			chipObject.GetComponentInChildren<Text>().text = revertChipsResponse.revertChips.ToString();
			chipObject.transform.SetParent(teenPattiPlayer.txtPlayerChips.transform, true);

			Utility.Instance.MoveObject(chipObject.transform, targetPositionCoordinates: teenPattiPlayer.txtPlayerChips.transform.position, time: time);

			Destroy(chipObject, time + Constants.AnimationTiming.SafeTime);
		}

		yield return new WaitForSeconds(time);

		// The player's balance is updated only after the chips have arrived.
		teenPattiPlayer.PlayerChips = revertChipsResponse.playerChips;
	}

	private IEnumerator PlayerToDealerChipsTransfer(TipToDealerResponse tipToDealerResponse, TeenPattiPlayer teenPattiPlayer, float time)
	{
		if (teenPattiPlayer != null)
		{
			SoundManager.Instance.PlayChipsMoveAudio();

			teenPattiPlayer.PlayerChips = tipToDealerResponse.playerChips;

			GameObject chipObject = Instantiate(PrefabManager.Instance.BetChips, teenPattiPlayer.txtPlayerChips.transform, false);

			chipObject.transform.localPosition = Vector3.zero;
			chipObject.GetComponentInChildren<Text>().text = tipToDealerResponse.tipAmount.ToString();
			// The chip is reparented under the dealer tip box and moves there; the balance was
			// already set before the move.
			chipObject.transform.SetParent(transformDealerTipBox, true);

			Utility.Instance.MoveObject(chipObject.transform, targetPositionCoordinates: transformDealerTipBox.position, time: time);

			Destroy(chipObject, time + Constants.AnimationTiming.SafeTime);
		}

		// The zero-second wait only yields; nothing runs after it.
		yield return new WaitForSeconds(0);
	}

	private IEnumerator PotToPlayerWinnerChipsTransfer(GameFinishResponse.WinnerPlayer winnerPlayer, TeenPattiPlayer teenPattiPlayer, float time)
	{
		if (teenPattiPlayer != null)
		{
			SoundManager.Instance.PlayChipsMoveAudio();

			GameObject chipObject = Instantiate(PrefabManager.Instance.BetChips, transformTablePotAmount, false);

			chipObject.transform.localPosition = Vector3.zero;
			chipObject.GetComponentInChildren<Text>().text = winnerPlayer.winingChips.ToString();
			chipObject.transform.SetParent(teenPattiPlayer.txtPlayerChips.transform, true);

			Utility.Instance.MoveObject(chipObject.transform, targetPositionCoordinates: teenPattiPlayer.txtPlayerChips.transform.position, time: time);

			Destroy(chipObject, time + Constants.AnimationTiming.SafeTime);
		}

		yield return new WaitForSeconds(time);

		// The balance updates once the winning chips have arrived.
		teenPattiPlayer.PlayerChips = winnerPlayer.playerChips;
	}

	private IEnumerator PlayerToPlayerGiftTransfer (GameObject giftGameObject, Vector3 senderPlayerGiftPosition, Vector3 receiverPlayerGiftPosition, float time)
	{
		// Moves the gift from the sender position to the receiver position in one call and
		// schedules its removal SafeTime after the move ends.
		Utility.Instance.MoveObject(giftGameObject.transform, senderPlayerGiftPosition, receiverPlayerGiftPosition, time);

		Destroy(giftGameObject, time + Constants.AnimationTiming.SafeTime);

		yield return new WaitForSeconds(0);
	}

	/// <summary>
	/// A positive value shows the pot box with the number and refreshes its ContentSizeFitter so
	/// the box fits the new text; zero or less hides the box and clears the text. For example, 1500
	/// shows 1500, and 0 hides the box.
	/// </summary>
	public long PotAmount
	{
		get
		{
			return _potAmount;
		}

		set
		{
			_potAmount = value;

			if (_potAmount > 0)
			{
				txtPotAmount.transform.parent.gameObject.SetActive(true);
				txtPotAmount.text = _potAmount.ToString();

				Utility.Instance.ForceUpdateCanvasHorizontal(txtPotAmount.transform.parent.GetComponent<ContentSizeFitter>());
			}
			else
			{
				txtPotAmount.transform.parent.gameObject.SetActive(false);
				txtPotAmount.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Write-only. A non-empty message turns the parent off and on again, so anything on it that
	/// reacts to being enabled runs again for each new message, even when a message is already
	/// showing. An empty string hides the box.
	/// </summary>
	public string NotificationMessage
	{
		set
		{
			if (value.Length > 0)
			{
				txtNotificationMessage.transform.parent.gameObject.SetActive(false);
				txtNotificationMessage.text = value;
				txtNotificationMessage.transform.parent.gameObject.SetActive(true);
			}
			else
			{
				txtNotificationMessage.text = string.Empty;
				txtNotificationMessage.transform.parent.gameObject.SetActive(false);
			}
		}
	}
}
