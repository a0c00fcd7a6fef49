/*
 * Builds in code the object trees a Unity scene would load. The game's components are created and
 * their public fields are filled with freshly made child objects, named so that the printed paths
 * read like the fields. Each Build keeps its root inactive until everything is wired, so nothing
 * under it becomes active with a reference still unset. Placeholder sprites carry only a name,
 * which the screen prints. Panels, popups and templates start inactive, so they stay off the
 * screen and out of Find until the scripts activate them.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds what a Unity scene would hold: the objects the scripts' fields point at, named after
/// those fields, with blank placeholder sprites. Each Build returns the scene's root, activated.
/// </summary>
public static class Scene
{
	#region Building blocks

	/// <summary>
	/// Activity is set before parenting. An object made inactive here hides its whole subtree from
	/// Find and Screen.
	/// </summary>
	static GameObject Obj(string name, Transform parent, bool active = true)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.SetActive(active);
		if (parent != null) gameObject.transform.SetParent(parent, false);
		return gameObject;
	}

	/// <summary>
	/// Every wired component gets its own named object, and so a path of its own.
	/// </summary>
	static T Add<T>(string name, Transform parent, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	/// <summary>
	/// An empty Text prints nothing on the screen until a script fills it.
	/// </summary>
	static Text Txt(string name, Transform parent, string text = "")
	{
		Text t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	/// <summary>A Text inside a box of its own, for scripts that switch or resize the text's parent.</summary>
	static Text BoxedTxt(string name, Transform parent, bool fitter = false)
	{
		// The Text sits at name+"Box"/name, for example GamePanel/DealerMessageBox/DealerMessage.
		GameObject box = Obj(name + "Box", parent);
		if (fitter) box.AddComponent<ContentSizeFitter>();
		return Txt(name, box.transform);
	}

	static Image Img(string name, Transform parent, Sprite sprite = null, bool active = true)
	{
		// An Image without a sprite is left off the screen.
		Image image = Add<Image>(name, parent, active);
		image.sprite = sprite;
		return image;
	}

	/// <summary>A button, with the handler the scene's persistent listener calls.</summary>
	static Button Btn(string name, Transform parent, UnityAction onClick = null, bool active = true)
	{
		Button button = Add<Button>(name, parent, active);
		// Without onClick the button starts with no listener here, so any handler it has must come
		// from the scripts.
		if (onClick != null) button.onClick.AddPersistentListener(onClick);
		return button;
	}

	/// <summary>
	/// No image data, only the name that Screen prints in angle brackets.
	/// </summary>
	static Sprite Sprite(string name) { return new Sprite { name = name }; }

	static void SetPrivate(object target, string field, object value)
	{
		// GetField looks only at the runtime type, so a private field declared in a base class is
		// not found. A field that is not found makes SetValue throw a NullReferenceException.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	#endregion

	#region Game scene

	public static GameObject BuildGame()
	{
		GameObject root = Obj("Game", null, false);
		// Screen skips an object named Managers together with everything under it, but paths such
		// as Game/Managers/UIManager still work for tap.
		Transform managers = Obj("Managers", root.transform).transform;
		Transform canvas = Obj("Canvas", root.transform).transform;
		// Prefabs is inactive, so the templates built under it never print and cannot be found.
		Transform prefabs = Obj("Prefabs", root.transform, false).transform;

		UIManager ui = Add<UIManager>("UIManager", managers);
		Add<APIManager>("APIManager", managers);
		Add<UserManager>("UserManager", managers);
		Add<TableManager>("TableManager", managers);
		Add<GlobalBroadcastManager>("GlobalBroadcastManager", managers);
		Add<FaceBookScript>("FaceBookScript", managers);

		ui.spriteDefaultGiftIcon = Sprite("GiftIcon");
		ui.spriteRupeeCoin = Sprite("RupeeCoin");
		ui.spriteNormalCoin = Sprite("ChipsCoin");
		ui.spriteAvatarList = new List<Sprite>();
		for (int i = 0; i < 6; i++) ui.spriteAvatarList.Add(Sprite("Avatar" + i));
		ui.spriteDealerList = new List<Sprite>();
		for (int i = 0; i < 3; i++) ui.spriteDealerList.Add(Sprite("Dealer" + i));
		ui.spriteGiftList = new List<GiftAndRate>();
		string[] gifts = { "Rose", "Cake", "Car" };
		// Gift i gets id i and price 10·(i+1), so Rose costs 10, Cake 20 and Car 30.
		for (int i = 0; i < gifts.Length; i++) ui.spriteGiftList.Add(new GiftAndRate { id = i, name = gifts[i], price = 10 * (i + 1), sprite = Sprite(gifts[i]) });

		AvatarManager avatars = Add<AvatarManager>("AvatarManager", managers);
		// Both fields refer to the same list instance, so a change to one shows in the other.
		avatars.avatarList = ui.spriteAvatarList;

		CardManager cards = Add<CardManager>("CardManager", managers);
		cards.cardBackSprite = Sprite("CardBack");
		cards.spadesCardsList = Suit("S");
		cards.diamondsCardsList = Suit("D");
		cards.clubsCardsList = Suit("C");
		cards.heartsCardsList = Suit("H");
		// The card template is an Image that shows the back sprite, with a Card component added.
		cards.prefabCard = Img("Card", prefabs, cards.cardBackSprite).gameObject;
		cards.prefabCard.AddComponent<Card>();

		PrefabManager prefabManager = Add<PrefabManager>("PrefabManager", managers);
		prefabManager.prefabBetChip = Obj("BetChip", prefabs);
		Img("Icon", prefabManager.prefabBetChip.transform);
		Txt("Amount", prefabManager.prefabBetChip.transform);

		SoundManager sound = Add<SoundManager>("SoundManager", managers);
		// Each AudioSource lives on its own child of SoundManager, inside Managers, so none of
		// them appears on the screen.
		sound.audioChipsMove = Add<AudioSource>("ChipsMove", sound.transform);
		sound.audioPack = Add<AudioSource>("Pack", sound.transform);
		sound.audioTurnNotification = Add<AudioSource>("TurnNotification", sound.transform);
		sound.audioOpenCard = Add<AudioSource>("OpenCard", sound.transform);
		sound.audioCardShuffle = Add<AudioSource>("CardShuffle", sound.transform);
		sound.audioWinner = Add<AudioSource>("Winner", sound.transform);

		ui.loadingPanel = Add<LoadingPanel>("LoadingPanel", canvas, false);
		// The fill image has a sprite, so the screen shows the loading percentage whenever the
		// fill is below 1.
		ui.loadingPanel.imgLoadingBarFill = Img("LoadingBarFill", ui.loadingPanel.transform, Sprite("LoadingBar"));
		ui.loadingPanel.txtLoadingValue = Txt("LoadingValue", ui.loadingPanel.transform);

		ui.loginPanel = Add<LoginPanel>("LoginPanel", canvas, false);

		ui.registerPanel = Add<RegisterPanel>("RegisterPanel", canvas, false);
		// Panel names keep the paths apart: Canvas/RegisterPanel/Username and
		// Canvas/ManualLoginPanel/Username are separate fields.
		ui.registerPanel.inptUsername = Add<InputField>("Username", ui.registerPanel.transform);
		ui.registerPanel.inptEmailOrMobile = Add<InputField>("EmailOrMobile", ui.registerPanel.transform);
		ui.registerPanel.inptPassword = Add<InputField>("Password", ui.registerPanel.transform);

		ui.manualLoginPanel = Add<ManualLoginPanel>("ManualLoginPanel", canvas, false);
		ui.manualLoginPanel.inptUsername = Add<InputField>("Username", ui.manualLoginPanel.transform);
		ui.manualLoginPanel.inptPassword = Add<InputField>("Password", ui.manualLoginPanel.transform);

		ui.guestRegisterPanel = Add<GuestRegisterPanel>("GuestRegisterPanel", canvas, false);
		ui.guestRegisterPanel.inptName = Add<InputField>("Name", ui.guestRegisterPanel.transform);
		ui.guestRegisterPanel.imgSelectedAvatar = Img("SelectedAvatar", ui.guestRegisterPanel.transform);

		ui.lobbyPanel = BuildLobby(canvas, prefabs);
		ui.gamePanel = BuildTable(canvas, prefabs);

		ui.profilePanel = Add<ProfilePanel>("ProfilePanel", canvas, false);
		ui.profilePanel.txtPlayerName = Txt("PlayerName", ui.profilePanel.transform);
		// Boxed, so the scripts can switch or resize the parent without touching the panel itself.
		ui.profilePanel.txtChipsValue = BoxedTxt("ChipsValue", ui.profilePanel.transform);
		ui.profilePanel.txtCashValue = BoxedTxt("CashValue", ui.profilePanel.transform);
		ui.profilePanel.imgProfilePicture = Img("ProfilePicture", ui.profilePanel.transform);

		ui.inAppPurchasePanel = Add<InAppPurchasePanel>("InAppPurchasePanel", canvas, false);
		int[] packs = { 10000, 50000, 100000 };
		string[] prices = { "$0.99", "$3.99", "$6.99" };
		// Product i gets packs[i] and prices[i]. Product1, for example, holds 50000 chips, costs
		// "$3.99" and is described as "50000 chips". The Text fields start empty.
		for (int i = 0; i < packs.Length; i++)
		{
			IAPProductDetails product = Add<IAPProductDetails>("Product" + i, ui.inAppPurchasePanel.transform);
			product.txtProductTitle = Txt("Title", product.transform);
			product.txtProductDescription = Txt("Description", product.transform);
			product.txtProductPrice = Txt("Price", product.transform);
			product.chipsQty = packs[i];
			product.description = packs[i] + " chips";
			product.price = prices[i];
		}

		ui.giftStorePanel = Add<GiftStorePanel>("GiftStorePanel", canvas, false);
		ui.giftStorePanel.transGiftContainer = Obj("Gifts", ui.giftStorePanel.transform).transform;
		// The row template sits under the inactive Prefabs object. Only Gifts, the container, sits
		// in the panel.
		GiftRowObject giftRow = Add<GiftRowObject>("GiftRow", prefabs);
		giftRow.imgGift = Img("Gift", giftRow.transform);
		giftRow.txtGiftName = Txt("Name", giftRow.transform);
		giftRow.txtPrice = Txt("Price", giftRow.transform);
		ui.giftStorePanel.prefabGift = giftRow;

		ui.settingPanel = Add<SettingPanel>("SettingPanel", canvas, false);

		ui.gameHistoryPanel = Add<GameHistoryPanel>("GameHistoryPanel", canvas, false);
		ui.gameHistoryPanel.sampleWebView = Add<SampleWebView>("WebView", ui.gameHistoryPanel.transform);
		// go is the WebView's own object, not the panel.
		ui.gameHistoryPanel.go = ui.gameHistoryPanel.sampleWebView.gameObject;
		ui.cashHistoryPanel = Add<CashHistoryPanel>("CashHistoryPanel", canvas, false);
		ui.cashHistoryPanel.sampleWebView = Add<SampleWebView>("WebView", ui.cashHistoryPanel.transform);
		ui.cashHistoryPanel.go = ui.cashHistoryPanel.sampleWebView.gameObject;

		ui.avatarSelectionPanel = Add<AvatarSelectionPanel>("AvatarSelectionPanel", canvas, false);
		ui.avatarSelectionPanel.transformAvatarContainer = Obj("Avatars", ui.avatarSelectionPanel.transform).transform;
		AvatarRowObject avatarRow = Add<AvatarRowObject>("AvatarRow", prefabs);
		avatarRow.imgAvatar = Img("Avatar", avatarRow.transform);
		avatarRow.txtPrice = Txt("Price", avatarRow.transform);
		avatarRow.imgCoinIcon = Img("CoinIcon", avatarRow.transform);
		// This field takes the template's GameObject, while the gift store takes the GiftRowObject
		// component.
		ui.avatarSelectionPanel.prefabAvatarPanel = avatarRow.gameObject;

		ui.requestCashPanel = Add<RequestCashPanel>("RequestCashPanel", canvas, false);
		ui.requestCashPanel.inputCashValue = Add<InputField>("CashValue", ui.requestCashPanel.transform);

		Loader loader = Add<Loader>("Loader", canvas, false);
		loader.txtMessage = Txt("Message", loader.transform);
		// These three UIManager fields are non-public, so they are set through reflection. The
		// names must match the field names exactly, capitals included.
		SetPrivate(ui, "loader", loader);
		SetPrivate(ui, "messagePopupPanel", Popup("MessagePopup", canvas));
		SetPrivate(ui, "CustomMessagePopupPanel", Popup("CustomMessagePopup", canvas));

		// This single activation starts the whole scene, with every field above already set.
		root.SetActive(true);
		return root;
	}

	static List<Sprite> Suit(string suit)
	{
		List<Sprite> list = new List<Sprite>();
		// Thirteen sprites per suit, named rank then suit, from "2S" at index 0 to "AS" at index
		// 12. T stands for ten.
		foreach (char rank in "23456789TJQKA") list.Add(Sprite(rank + suit));
		return list;
	}

	/// <summary>The popup's buttons close it, as the scene's persistent listeners do.</summary>
	static ConfirmationPopup Popup(string name, Transform canvas)
	{
		ConfirmationPopup popup = Add<ConfirmationPopup>(name, canvas, false);
		popup.txtMessage = Txt("Message", popup.transform);
		popup.btnPositiveAction = Btn("Positive", popup.transform);
		popup.txtPositiveButton = Txt("Title", popup.btnPositiveAction.transform);
		popup.btnNegativeAction = Btn("Negative", popup.transform);
		popup.txtNegativeButton = Txt("Title", popup.btnNegativeAction.transform);
		popup.btnOK = Btn("OK", popup.transform);
		popup.txtOKButton = Txt("Title", popup.btnOK.transform);
		// All three buttons close the popup whichever one is pressed. Their titles are children,
		// as in MessagePopup/OK/Title.
		foreach (Button button in new[] { popup.btnPositiveAction, popup.btnNegativeAction, popup.btnOK })
		{
			button.onClick.AddPersistentListener(popup.OnCloseButtonTap);
		}
		return popup;
	}

	static LobbyPanel BuildLobby(Transform canvas, Transform prefabs)
	{
		LobbyPanel lobby = Add<LobbyPanel>("LobbyPanel", canvas, false);
		Transform t = lobby.transform;
		lobby.txtPlayerName = Txt("PlayerName", t);
		// The chips icon and text share ChipsBar, and the fitter sits one level up on ChipsBox.
		GameObject chipsBox = Obj("ChipsBox", t);
		chipsBox.AddComponent<ContentSizeFitter>();
		GameObject chipsBar = Obj("ChipsBar", chipsBox.transform);
		lobby.imgChipsIcon = Img("ChipsIcon", chipsBar.transform);
		lobby.txtChips = Txt("Chips", chipsBar.transform);
		lobby.txtCurrentAppVersion = Txt("AppVersion", t);
		lobby.imgLobbyProfilePicture = Img("ProfilePicture", t);
		// These buttons carry persistent handlers, so a plain "tap" with no method name runs them.
		lobby.btnBuyChips = Btn("BuyChips", t, lobby.OnBuyChipsButtonTap);
		lobby.btnCashHistory = Btn("CashHistory", t, lobby.OnCashHistoryButtonTap);
		lobby.btnGameHistory = Btn("GameHistory", t, lobby.OnGameHistoryButtonTap);
		lobby.btnRequestCash = Btn("RequestCash", t, lobby.OnRequestCashButtonTap);

		// Table selection starts hidden inside the lobby, and its row template goes to Prefabs.
		lobby.tableSelectionPanel = Add<TableSelectionPanel>("TableSelectionPanel", t, false);
		lobby.tableSelectionPanel.transParent = Obj("Tables", lobby.tableSelectionPanel.transform).transform;
		GameTypePanelRowObject row = Add<GameTypePanelRowObject>("TableRow", prefabs);
		row.txtBootAmount = Txt("BootAmount", row.transform);
		row.txtMaxBet = Txt("MaxBet", row.transform);
		row.txtPotLimit = Txt("PotLimit", row.transform);
		row.txtMinPlayer = Txt("MinPlayers", row.transform);
		row.txtMaxPlayer = Txt("MaxPlayers", row.transform);
		lobby.tableSelectionPanel.prefabTableList = row.gameObject;
		return lobby;
	}

	static GamePanel BuildTable(Transform canvas, Transform prefabs)
	{
		GamePanel game = Add<GamePanel>("GamePanel", canvas, false);
		Transform t = game.transform;
		// The panel's own transform is handed back to it.
		game.transformGamePanel = t;
		game.imgDealer = Img("Dealer", t);
		game.transformDealerTipBox = Obj("DealerTipBox", t).transform;
		game.txtDealerMessage = BoxedTxt("DealerMessage", t);
		game.transformTableCardDeck = Obj("CardDeck", t).transform;
		game.panelTableAmount = Img("TableAmount", t, Sprite("TableAmount"));
		game.transformTablePotAmount = Obj("TablePotAmount", game.panelTableAmount.transform).transform;
		// The pot text gets a fitted box of its own. The chips icon on the next line becomes the
		// text's sibling inside that box.
		game.txtPotAmount = BoxedTxt("PotAmount", game.panelTableAmount.transform, true);
		game.imgPotAmountChipsIcon = Img("PotChipsIcon", game.txtPotAmount.transform.parent);
		game.txtNotificationMessage = BoxedTxt("NotificationMessage", t);
		// See Cards starts hidden. Its handler, SeeCardEvent, is listed in Commands.Handlers
		// because it does not start with "On".
		game.btnSeeCards = Btn("SeeCards", t, game.SeeCardEvent, false);
		game.btnTip = Btn("Tip", t, game.OnTipButtonTap);

		// Seats are added in order, so playerPanel[i] is Seat{i}. Each seat holds SitHere and
		// Invite buttons with no listeners and an inactive Player.
		for (int i = 0; i < 5; i++)
		{
			PlayerPanel seat = Add<PlayerPanel>("Seat" + i, t);
			seat.btnSitHere = Btn("SitHere", seat.transform);
			seat.btnInvite = Btn("Invite", seat.transform);
			seat.teenPattiPlayer = BuildPlayer(seat.transform);
			game.playerPanel.Add(seat);
		}

		game.betPanel = Add<BetPanel>("BetPanel", t, false);
		// panelBet and betPanel are the same object.
		game.panelBet = game.betPanel.gameObject;
		Transform b = game.betPanel.transform;
		game.betPanel.btnPack = Btn("Pack", b, game.betPanel.OnPackButtonTap);
		game.betPanel.btnShow = Btn("Show", b, game.betPanel.OnShowButtonTap);
		game.betPanel.btnSideShow = Btn("SideShow", b, game.betPanel.OnSideShowButtonTap);
		game.betPanel.btnBlind = Btn("Blind", b, game.betPanel.OnBlindButtonTap);
		game.betPanel.btnChaal = Btn("Chaal", b, game.betPanel.OnChaalButtonTap);
		// MinusChaal and PlusChaal are wired to OnMinusButtonTap and OnPlusButtonTap.
		game.betPanel.btnMinusChaal = Btn("MinusChaal", b, game.betPanel.OnMinusButtonTap);
		game.betPanel.txtChaalValue = Txt("ChaalValue", b);
		game.betPanel.btnPlusChaal = Btn("PlusChaal", b, game.betPanel.OnPlusButtonTap);

		game.tableInfoPanel = Add<TableInfoPanel>("TableInfoPanel", t, false);
		game.tableInfoPanel.txtBootAmount = Txt("BootAmount", game.tableInfoPanel.transform);
		game.tableInfoPanel.txtChaalLimit = Txt("ChaalLimit", game.tableInfoPanel.transform);
		game.tableInfoPanel.txtPotLimit = Txt("PotLimit", game.tableInfoPanel.transform);
		game.tableInfoPanel.txtMaxBlind = Txt("MaxBlind", game.tableInfoPanel.transform);

		game.dealerSelectionPanel = Add<DealerSelectionPanel>("DealerSelectionPanel", t, false);
		game.dealerSelectionPanel.transformDealerContainer = Obj("Dealers", game.dealerSelectionPanel.transform).transform;
		DealerRowObject row = Add<DealerRowObject>("DealerRow", prefabs);
		row.imgDealer = Img("Dealer", row.transform);
		row.txtPrice = Txt("Price", row.transform);
		row.imgCoinIcon = Img("CoinIcon", row.transform);
		game.dealerSelectionPanel.prefabDealerPanel = row.gameObject;

		// The back menu is an inactive Image with a sprite, so it prints once activated.
		game.panelBackMenu = Img("BackMenu", t, Sprite("BackMenu"), false);
		return game;
	}

	static TeenPattiPlayer BuildPlayer(Transform seat)
	{
		TeenPattiPlayer player = Add<TeenPattiPlayer>("Player", seat, false);
		Transform t = player.transform;
		player.imgProfilePicture = Img("ProfilePicture", t);
		player.txtName = Txt("Name", t);
		player.txtPlayerChips = Txt("Chips", t);
		player.txtPlayerLastAction = BoxedTxt("LastAction", t);
		// Both the timer image and its TurnTimerBox start inactive, and the timer prints only
		// after both are activated.
		player.imgPlayerTurnTimer = Img("TurnTimer", Obj("TurnTimerBox", t, false).transform, Sprite("TurnTimer"), false);
		player.iconDealer = Img("DealerIcon", t, Sprite("DealerIcon"), false);
		player.animationWinner = Img("Winner", t, Sprite("WinnerAnimation"), false);
		player.imgGift = Img("Gift", t, Sprite("GiftIcon"));
		// The card containers sit inside boxes of their own, CardBox/Cards and
		// OpenCardBox/OpenCards.
		player.transformCardContainer = Obj("Cards", Obj("CardBox", t).transform).transform;
		player.transformOpenCardContainer = Obj("OpenCards", Obj("OpenCardBox", t).transform).transform;
		// Card{i} and OpenCard{i} sit at index i of their lists. They have no sprite, so they
		// print only after one is set.
		for (int i = 0; i < 3; i++)
		{
			player.playerCards.Add(Img("Card" + i, player.transformCardContainer));
			player.playerOpenCards.Add(Img("OpenCard" + i, player.transformOpenCardContainer));
		}
		return player;
	}

	#endregion

	#region Other scenes

	public static GameObject BuildAdmin()
	{
		GameObject root = Obj("Admin", null, false);
		AdminMasterPanel admin = Add<AdminMasterPanel>("AdminMasterPanel", root.transform);
		admin.sampleWebView = Add<SampleWebView>("WebView", admin.transform);
		// As in the history panels, go is the WebView's own object.
		admin.go = admin.sampleWebView.gameObject;
		root.SetActive(true);
		return root;
	}

	public static GameObject BuildDemo()
	{
		GameObject root = Obj("Demo", null, false);
		DemoNavigationScript demo = Add<DemoNavigationScript>("DemoNavigation", root.transform);
		demo.prevObject = Txt("PreviousScreen", root.transform, "Previous screen").gameObject;
		demo.currentObject = Txt("CurrentScreen", root.transform, "Current screen").gameObject;
		demo.nextObject = Txt("NextScreen", root.transform, "Next screen").gameObject;
		// Only "Current screen" shows at start, because the previous and next texts are hidden.
		demo.prevObject.SetActive(false);
		demo.nextObject.SetActive(false);
		root.SetActive(true);
		return root;
	}

	public static GameObject BuildBenchmark(int spawnType, int numberOfNPC)
	{
		GameObject root = Obj("Benchmark", null, false);
		Benchmark03 benchmark = Add<Benchmark03>("Benchmark03", root.transform);
		benchmark.SpawnType = spawnType;
		benchmark.NumberOfNPC = numberOfNPC;
		// The font carries only a name. The spawn type and the count come from the command line,
		// defaulting to 0 and 12.
		benchmark.TheFont = new Font { name = "Font" };
		root.SetActive(true);
		return root;
	}

	#endregion
}
