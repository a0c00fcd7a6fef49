/*
 * Drives the lobby and its side panels through the Game harness. Each test starts the game, logs
 * in (as a chips player by default, or as "cashplayer"), then taps buttons and checks labels,
 * sprites and which panels are open. Server answers arrive later, so Game.Run waits for a
 * condition and Game.Wait lets time pass. Engine.TakeNotices drains the recorded side effects,
 * such as sounds and opened links; it is called once before an action so that older notices do not
 * count.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Scene")]
public class LobbyTests
{
	[Fact]
	public void LobbyShowsTheChipsPlayerAndItsButtons()
	{
		Game.Start();
		string name = Game.LogIn();
		LobbyPanel lobby = Game.UI.lobbyPanel;
		// The version label is filled in later, so the test waits for it before checking the other
		// lobby fields.
		Game.Run(() => lobby.txtCurrentAppVersion.text.Length > 0, "the version");
		Assert.Equal(name, lobby.txtPlayerName.text);
		// A new chips account starts with 10000 chips, and the purchase test further down relies
		// on that same starting value.
		Assert.Equal("10000", lobby.txtChips.text);
		Assert.Equal("ChipsCoin", Game.Sprite(lobby.imgChipsIcon));
		Assert.Equal("Avatar0", Game.Sprite(lobby.imgLobbyProfilePicture));
		Assert.Equal("v1.0", lobby.txtCurrentAppVersion.text);
		Assert.True(lobby.btnBuyChips.isOpen());
		// A chips player sees only the buy button; the cash test further down checks the opposite
		// set of buttons.
		Assert.False(lobby.btnRequestCash.isOpen() || lobby.btnCashHistory.isOpen() || lobby.btnGameHistory.isOpen());

		lobby.OnTrophyButtonTap();
		Assert.Equal(Constants.Message.FeatureNotAvailable, Game.Message);
		// Drains the notice from earlier steps so that the next Contains sees only the link opened
		// by the rate tap.
		Engine.TakeNotices();
		lobby.OnRateButtonTap();
		Assert.Contains("opened link " + Constants.StoreAppLinks.googlePlayStoreLink, Engine.TakeNotices());
	}

	[Fact]
	public void CashPlayerSeesCashRequestsAndTablesAndTheProfileRefreshes()
	{
		Game.Start();
		Game.LogIn("cashplayer");
		LobbyPanel lobby = Game.UI.lobbyPanel;
		Assert.Equal("RupeeCoin", Game.Sprite(lobby.imgChipsIcon));
		Assert.False(lobby.btnBuyChips.isOpen());
		Assert.True(lobby.btnRequestCash.isOpen() && lobby.btnCashHistory.isOpen() && lobby.btnGameHistory.isOpen());
		// The balance is read once, before the requests, so that the refresh check and the seat
		// check can compare against it.
		string cash = UserManager.Instance.Cash.ToString();

		RequestCashPanel request = Game.UI.requestCashPanel;
		lobby.btnRequestCash.onClick.Invoke();
		// These inputs are rejected: empty, non-numeric, zero, negative and fractional, so a
		// request needs a positive whole number.
		foreach (string wrong in new[] { "", "abc", "0", "-5", "2.5" })
		{
			request.inputCashValue.text = wrong;
			request.OnRequestButtonTap("deposit");
			Assert.Equal("Invalid cash value", Game.Message);
			// Closes the error popup before the next invalid value is tried.
			Game.TapOk();
		}
		request.inputCashValue.text = "250";
		request.OnRequestButtonTap("withdraw");
		Game.Run(() => Game.Message != null, "the answer");
		Assert.Equal("Your withdraw request of 250 has been sent.", Game.Message);
		// After a successful send, the input field is cleared.
		Assert.Equal("", request.inputCashValue.text);
		Game.TapOk();
		request.OnCloseButtonTap();

		lobby.btnCashHistory.onClick.Invoke();
		SampleWebView web = Game.UI.cashHistoryPanel.sampleWebView;
		// The cash history page must list the withdraw request sent just above, so these two steps
		// have to stay in this order.
		Game.Run(() => web.PageText.Contains("withdraw 250"), "the cash history page");
		Game.UI.cashHistoryPanel.OnCloseButtonTap();
		// Closing the history panel clears the web view's page text.
		Assert.Null(web.PageText);
		lobby.btnGameHistory.onClick.Invoke();
		Game.Run(() => Game.UI.gameHistoryPanel.sampleWebView.PageText.Contains("Game history"), "the game history page");
		Game.UI.gameHistoryPanel.OnCloseButtonTap();

		// The label is blanked before waiting, so it only shows the cash value again if a refresh
		// rewrites it, not because it kept the value from login.
		lobby.txtChips.text = "";
		Game.Wait(10);
		Game.Run(() => lobby.txtChips.text == cash, "the refreshed cash");

		lobby.OnPlayNowButtonTap();
		// A cash player is offered two table rows; the first is checked below.
		Game.Run(() => lobby.tableSelectionPanel.transParent.childCount == 2, "the table list");
		GameTypePanelRowObject row = lobby.tableSelectionPanel.transParent.GetChild(0).GetComponent<GameTypePanelRowObject>();
		Assert.Equal("INR 10", row.txtBootAmount.text);
		// The pot limit of 320 is 32 times the boot of 10; the chips table in TableTests shows the
		// same ratio, 3200 for a boot of 100.
		Assert.Equal("Pot limit : 320", row.txtPotLimit.text);
		row.OnPlayNowButtonTap();
		Game.Run(() => Game.Table.isOpen(), "the cash table");
		Assert.False(lobby.isOpen());
		Assert.Equal("10", Game.Table.tableInfoPanel.txtBootAmount.text);
		Game.Run(() => Game.Seat(0).isActiveAndEnabled, "the own seat");
		// At a cash table, the own seat's chips label shows the cash balance captured earlier.
		Assert.Equal(cash, Game.Seat(0).txtPlayerChips.text);
		Assert.Equal("RupeeCoin", Game.Sprite(Game.Table.imgPotAmountChipsIcon));
	}

	[Fact]
	public void PlayNowTakesAChipsPlayerToTheTable()
	{
		Game.Start();
		string name = Game.LogIn();
		Game.UI.lobbyPanel.OnPlayNowButtonTap();
		Game.Run(() => Game.Table.isOpen(), "the table");
		Assert.False(Game.UI.lobbyPanel.isOpen());
		// A chips player who taps play now lands at a table with a boot of 100.
		Assert.Equal("100", Game.Table.tableInfoPanel.txtBootAmount.text);
		Assert.StartsWith("Dealer", Game.Sprite(Game.Table.imgDealer));
		Game.Run(() => Game.Seat(0).isActiveAndEnabled, "the own seat");
		Assert.Equal(name, Game.Seat(0).txtName.text);
		Assert.True(Game.Table.btnTip.isOpen());
		// Seat 1 is empty here, so it offers an invite button.
		Assert.True(Game.Table.playerPanel[1].btnInvite.isOpen());
	}

	[Fact]
	public void ProfileShowsThePlayerAndChangesTheAvatar()
	{
		Game.Start();
		string name = Game.LogIn();
		Game.UI.lobbyPanel.OnProfileButtonTap();
		ProfilePanel profile = Game.UI.profilePanel;
		Assert.Equal(name, profile.txtPlayerName.text);
		Assert.Equal("10000", profile.txtChipsValue.text);
		Assert.True(profile.txtChipsValue.transform.parent.gameObject.activeSelf);
		Assert.False(profile.txtCashValue.transform.parent.gameObject.activeSelf);

		profile.OnChangeProfilePictureButtonTap();
		// The avatar rows are filled in a frame after the panel opens, so the test waits one frame
		// before counting them.
		Game.Wait(Game.Frame);
		Transform rows = Game.UI.avatarSelectionPanel.transformAvatarContainer;
		Assert.Equal(6, rows.childCount);
		AvatarRowObject row = rows.GetChild(3).GetComponent<AvatarRowObject>();
		Assert.Equal("FREE", row.txtPrice.text);
		Assert.Equal("Avatar3", Game.Sprite(row.imgAvatar));
		// Choosing an avatar closes the selection panel and updates both the profile picture and
		// the lobby picture.
		row.SetAsCurrentAvatar();
		Game.Run(() => !Game.UI.avatarSelectionPanel.isOpen(), "the avatar change");
		Assert.Equal("Avatar3", Game.Sprite(profile.imgProfilePicture));
		Assert.Equal("Avatar3", Game.Sprite(Game.UI.lobbyPanel.imgLobbyProfilePicture));

		// Reopening the panel must still give six rows, which shows the list is rebuilt rather
		// than added to.
		Game.UI.avatarSelectionPanel.Open();
		Game.Wait(Game.Frame);
		Assert.Equal(6, rows.childCount);
	}

	[Fact]
	public void BuyingChipsShowsTheProductsAndIsAnsweredUnpaid()
	{
		Game.Start();
		Game.LogIn();
		Game.UI.lobbyPanel.btnBuyChips.onClick.Invoke();
		Game.Wait(Game.Frame);
		// Child 1 of the purchase panel holds the product checked here; the test depends on this
		// child order.
		IAPProductDetails product = Game.UI.inAppPurchasePanel.transform.GetChild(1).GetComponent<IAPProductDetails>();
		Assert.Equal("50000", product.txtProductTitle.text);
		Assert.Equal("$3.99", product.txtProductPrice.text);
		// A purchase shows the loader until the server answers. The answer says the product is not
		// paid, and the chip count stays at 10000.
		Game.UI.inAppPurchasePanel.UpdateChips(50000);
		Assert.True(Game.LoaderOpen);
		Game.Run(() => Game.Message != null, "the answer");
		Assert.Contains("not paid", Game.Message);
		Assert.Equal("10000", Game.UI.lobbyPanel.txtChips.text);
		Assert.False(Game.LoaderOpen);
	}

	[Fact]
	public void SettingsLogOutForgetsTheLogin()
	{
		Game.Start();
		Game.LogIn();
		Game.UI.lobbyPanel.OnSettingButtonTap();
		Game.UI.settingPanel.OnGameTutorialButtonTap();
		Assert.Equal(Constants.Message.FeatureNotAvailable, Game.Message);
		Game.TapOk();
		Game.UI.settingPanel.OnLogoutButtonTap();
		Assert.False(Game.UI.settingPanel.isOpen());
		Game.Run(() => Game.UI.loginPanel.isOpen(), "the login panel");
		Assert.False(Game.UI.lobbyPanel.isOpen());
		// Logging out clears the saved manual-login flag, empties the player id and turns off the
		// global broadcast.
		Assert.Equal(0, PlayerPrefs.GetInt(Constants.PlayerPrefs.IsManualLoggedIn));
		Assert.Equal("", UserManager.Instance.PlayerId);
		Assert.False(GlobalBroadcastManager.Instance.isBroadcastEnable);
	}

	[Fact]
	public void PopupsAndLoader()
	{
		Game.Start();
		bool yes = false, no = false;
		// In confirmation mode, the popup shows positive and negative buttons and hides OK.
		Game.UI.DisplayConfirmationPanel("Sure?", () => yes = true, () => no = true);
		ConfirmationPopup popup = Game.Popup("messagePopupPanel");
		Assert.Equal("Yes", popup.txtPositiveButton.text);
		Assert.False(popup.btnOK.isOpen());
		popup.btnPositiveAction.onClick.Invoke();
		Assert.True(yes && !no);
		Assert.False(popup.isOpen());

		Game.UI.DisplayMessagePanel("Done", "Fine");
		Assert.Equal("Fine", popup.txtOKButton.text);
		Assert.False(popup.btnPositiveAction.isOpen());
		// In message mode, the positive button is hidden; invoking its handler directly changes
		// neither flag, so the earlier callbacks do not fire again.
		popup.btnPositiveAction.onClick.Invoke();
		Assert.True(yes && !no);

		Game.UI.DisplayLoader("Working");
		Assert.True(Game.LoaderOpen);
		Game.UI.HideLoader();
		Assert.False(Game.LoaderOpen);
	}

	[Fact]
	public void UserManagerLabelsFollowTheCashFlagAndFacebookShowsTheName()
	{
		Game.Start();
		UserManager user = UserManager.Instance;
		// When IsCashPlayer is false, the lobby label shows chips and the profile's cash field
		// shows cash.
		user.IsCashPlayer = false;
		user.Chips = 500;
		user.Cash = 70;
		Assert.Equal("500", Game.UI.lobbyPanel.txtChips.text);
		Assert.Equal("70", Game.UI.profilePanel.txtCashValue.text);
		// With the flag set, the lobby label switches to cash, and the profile's chips field still
		// shows chips.
		user.IsCashPlayer = true;
		user.Cash = 80;
		user.Chips = 600;
		Assert.Equal("80", Game.UI.lobbyPanel.txtChips.text);
		Assert.Equal("600", Game.UI.profilePanel.txtChipsValue.text);

		// GetUserName returns Username unless IsFacebookLogin is set, in which case it returns
		// Name.
		user.Username = "fb123";
		user.Name = "Fiona";
		Assert.Equal("fb123", user.GetUserName());
		user.IsFacebookLogin = true;
		Assert.Equal("Fiona", user.GetUserName());
	}
}
