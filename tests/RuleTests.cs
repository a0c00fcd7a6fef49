/*
 * Tests the table's own rules without bots. Events are fed straight into GamePanel's handlers.
 * OpenTable starts the game, sets the own player id and opens the table. Game.Deliver then calls a
 * named handler with an anonymous payload under a server event name. Info builds one player entry
 * with fixed defaults, so the tests can focus on seating, betting bounds, turn flags and side-show
 * prompts.
 */
using Xunit;

[Collection("Scene")]
public class RuleTests
{
	/// <summary>
	/// Shorthand for the table panel, so the tests below stay short.
	/// </summary>
	static GamePanel Table { get { return Game.Table; } }

	/// <summary>
	/// Every entry starts blind with 1000 chips, and profilePic 1 is why a newly seated player
	/// shows Avatar1.
	/// </summary>
	static object Info(string id, int seat, string status = "waiting") { return new { id, status, playerName = "P" + id, chips = 1000, blind = true, packed = false, seatIndex = seat, profilePic = 1 }; }

	static void OpenTable(string ownId)
	{
		Game.Start();
		// The own id is set before the table opens, so the handlers can tell the own entry apart
		// from the others.
		UserManager.Instance.PlayerId = ownId;
		Table.Open();
	}

	[Fact]
	public void BetPanelKeepsTheChosenBoundAndLocksWithoutAMaximum()
	{
		OpenTable("me");
		BetPanel bet = Table.betPanel;
		bet.Open();
		// The value starts at the minimum. Minus is disabled at the minimum and plus is disabled
		// at the maximum.
		bet.SetMinMaxChaalValue(10, 20);
		Assert.Equal("10", bet.txtChaalValue.text);
		Assert.False(bet.btnMinusChaal.interactable);
		Assert.True(bet.btnPlusChaal.interactable);
		bet.OnPlusButtonTap();
		Assert.Equal("20", bet.txtChaalValue.text);
		Assert.True(bet.btnMinusChaal.interactable && !bet.btnPlusChaal.interactable);
		// The value was at the old maximum of 20, so the new bounds move it to the new maximum of
		// 60, not to the minimum of 30; it keeps the bound it was on.
		bet.SetMinMaxChaalValue(30, 60);
		Assert.Equal("60", bet.txtChaalValue.text);
		Assert.True(bet.btnMinusChaal.interactable && !bet.btnPlusChaal.interactable);
		bet.OnMinusButtonTap();
		Assert.Equal("30", bet.txtChaalValue.text);
		Assert.True(!bet.btnMinusChaal.interactable && bet.btnPlusChaal.interactable);
		// A maximum of 0 shows the minimum of 40 and disables both buttons, so no raise is
		// possible.
		bet.SetMinMaxChaalValue(40, 0);
		Assert.Equal("40", bet.txtChaalValue.text);
		Assert.False(bet.btnMinusChaal.interactable || bet.btnPlusChaal.interactable);
		// Closing the panel resets the shown value to 0.
		bet.Close();
		Assert.Equal("0", bet.txtChaalValue.text);
	}

	[Fact]
	public void SeatsRotateSoTheOwnSeatIsFirstAfterWatchingAndARepeatedListAddsOnlyNewcomers()
	{
		OpenTable("me");
		// While the own id is not in the list, players sit in server order, so "a" takes local
		// seat 0.
		Game.Deliver(Table, "OnPlayerInfoListReceived", "OnPlayerInfoList", new { result = new[] { Info("a", 0), Info("b", 3) } });
		Assert.Equal("a", Game.Seat(0).PlayerId);
		// Once "me" appears at server seat 2, seats rotate so the own seat is local 0. Server 3
		// maps to (3-2)=1, and server 0 maps to (0-2+5)=3, so there are five seats, and local seat
		// 2 (server 4) is empty.
		Game.Deliver(Table, "OnPlayerInfoListReceived", "OnPlayerInfoList", new { result = new[] { Info("a", 0), Info("me", 2), Info("b", 3) } });
		Assert.Equal("me", Game.Seat(0).PlayerId);
		Assert.Equal("b", Game.Seat(1).PlayerId);
		Assert.Equal("a", Game.Seat(3).PlayerId);
		Assert.False(Game.Seat(2).isActiveAndEnabled);
		// The empty seat offers an invite, not "sit here", because the own player is already
		// seated.
		Assert.True(Table.playerPanel[2].btnInvite.isOpen() && !Table.playerPanel[2].btnSitHere.isOpen());
		Assert.True(Table.btnTip.isOpen());

		// Setting b's last action shows whether a repeated list rebuilds players who are already
		// seated.
		Game.Seat(1).PlayerLastAction = "Seen";
		Game.Deliver(Table, "OnPlayerInfoListReceived", "OnPlayerInfoList", new { result = new[] { Info("a", 0), Info("me", 2), Info("b", 3), Info("c", 4, "playing") } });
		// "Seen" survives the repeated list, so known players are kept as they are and only the
		// newcomer "c" is added.
		Assert.Equal("Seen", Game.Seat(1).txtPlayerLastAction.text);
		// Newcomer "c" at server seat 4 lands on local seat 2, the seat that was empty before.
		Assert.Equal("c", Game.Seat(2).PlayerId);
		// "c" is playing and blind, so its label reads "Blind".
		Assert.Equal("Blind", Game.Seat(2).txtPlayerLastAction.text);
		Assert.Equal("Avatar1", Game.Sprite(Game.Seat(2).imgProfilePicture));
	}

	[Fact]
	public void PotAndNotificationHideTheirBoxWhenEmpty()
	{
		OpenTable("me");
		// The pot box starts hidden, shows when the amount is non-zero, and returns to hidden with
		// empty text at 0.
		Assert.False(Table.txtPotAmount.transform.parent.gameObject.activeSelf);
		Table.PotAmount = 350;
		Assert.True(Table.txtPotAmount.transform.parent.gameObject.activeSelf);
		Assert.Equal("350", Table.txtPotAmount.text);
		Table.PotAmount = 0;
		Assert.False(Table.txtPotAmount.transform.parent.gameObject.activeSelf);
		Assert.Equal("", Table.txtPotAmount.text);

		// The notification box follows the same rule: it shows for a non-empty message and hides
		// for an empty one.
		Table.NotificationMessage = "Hello";
		Assert.True(Table.txtNotificationMessage.transform.parent.gameObject.activeSelf);
		Table.NotificationMessage = string.Empty;
		Assert.False(Table.txtNotificationMessage.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void TurnFlagsChooseTheBetButtons()
	{
		OpenTable("me");
		Game.Deliver(Table, "OnPlayerInfoListReceived", "OnPlayerInfoList", new { result = new[] { Info("me", 0), Info("b", 1) } });
		BetPanel bet = Table.betPanel;
		// With the blind flag on, the blind button shows and chaal hides; show and side show
		// follow their own flags.
		Game.Deliver(Table, "OnTurnPlayerReceived", "OnTurnPlayer", new { playerId = "me", minChaal = 10, maxChaal = 20, enableSideShowButton = false, enableShowButton = true, enableBlindButton = true, timer = 30, maxTimer = 30 });
		Assert.True(bet.isActiveAndEnabled);
		Assert.True(bet.btnShow.isOpen() && bet.btnBlind.isOpen() && !bet.btnChaal.isOpen() && !bet.btnSideShow.isOpen());
		Game.Deliver(Table, "OnTurnPlayerReceived", "OnTurnPlayer", new { playerId = "me", minChaal = 20, maxChaal = 40, enableSideShowButton = true, enableShowButton = false, enableBlindButton = false, timer = 30, maxTimer = 30 });
		// With blind disabled, chaal replaces it, and the shown value starts at the new minimum of
		// 20.
		Assert.True(!bet.btnShow.isOpen() && !bet.btnBlind.isOpen() && bet.btnChaal.isOpen() && bet.btnSideShow.isOpen());
		Assert.Equal("20", bet.txtChaalValue.text);
		// A turn for another player hides the own bet panel and moves the turn timer to that
		// player's seat.
		Game.Deliver(Table, "OnTurnPlayerReceived", "OnTurnPlayer", new { playerId = "b", minChaal = 20, maxChaal = 40, enableSideShowButton = false, enableShowButton = false, enableBlindButton = true, timer = 30, maxTimer = 30 });
		Assert.False(bet.isActiveAndEnabled);
		Assert.True(Game.Seat(1).imgPlayerTurnTimer.isActiveAndEnabled);
		Assert.False(Game.Seat(0).imgPlayerTurnTimer.isActiveAndEnabled);
	}

	[Fact]
	public void ASideShowRequestToMeAsksAndCanBeDenied()
	{
		OpenTable("me");
		Game.Deliver(Table, "OnPlayerInfoListReceived", "OnPlayerInfoList", new { result = new[] { Info("me", 0), Info("b", 1), Info("c", 2) } });
		// A request addressed to the own player opens the popup with Accept and Denied, naming the
		// sender by its player name ("P" plus the id).
		Game.Deliver(Table, "OnSideShowRequestReceived", "OnSideShowRequest", new { fromPlayerId = "b", toPlayerId = "me", timer = 10, maxTimer = 10 });
		ConfirmationPopup popup = Game.Popup("messagePopupPanel");
		Assert.Equal("Side show request from Pb", Game.Message);
		Assert.Equal("Accept", popup.txtPositiveButton.text);
		Assert.Equal("Denied", popup.txtNegativeButton.text);
		popup.btnNegativeAction.onClick.Invoke();
		Assert.False(popup.isOpen());

		// A request between two other players only updates the notification text.
		Game.Deliver(Table, "OnSideShowRequestReceived", "OnSideShowRequest", new { fromPlayerId = "b", toPlayerId = "c", timer = 10, maxTimer = 10 });
		Assert.Equal("Pb player has send sideshow request to Pc", Table.txtNotificationMessage.text);
		// The payload names the answering player in formPlayerId, which is why the notice names
		// "c".
		Game.Deliver(Table, "OnSideShowActionNotificationReceived", "OnSideShowActionNotification", new { toPlayerId = "b", formPlayerId = "c", action = false });
		Assert.Equal("Pc has denied the side show request", Table.txtNotificationMessage.text);
	}
}
