/*
 * Each test starts a fresh scene on a device folder, taps panel methods directly, then steps
 * frames with Game.Run until a message or panel shows, and checks what the UI displays. The tests
 * cover registration and its checks; manual, guest and Facebook logins; logins remembered across a
 * restart on one device folder; and the session ending when the same account logs in elsewhere.
 */
using System;
using UnityEngine;
using Xunit;

[Collection("Scene")]
public class AccountTests
{
	[Fact]
	public void RegisterSendsTheAccountAndClearsTheForm()
	{
		Game.Start();
		string name = Game.NewName();
		Game.UI.loginPanel.OnRegisterButtonTap();
		Assert.True(Game.UI.registerPanel.isOpen());
		Game.UI.registerPanel.inptUsername.text = name;
		Game.UI.registerPanel.inptEmailOrMobile.text = "9876543210";
		Game.UI.registerPanel.inptPassword.text = "secret1";
		Game.UI.registerPanel.OnRegisterButtonTap();
		Game.Run(() => Game.Message != null, "the answer");
		Assert.Contains("Registered", Game.Message);
		Assert.Equal("", Game.UI.registerPanel.inptUsername.text);

		// TapOk closes the first answer, so Message reads null until the second one arrives.
		// Registering the same name again must be refused as taken and, unlike the success case,
		// leave the form filled in.
		Game.TapOk();
		Game.UI.registerPanel.inptUsername.text = name;
		Game.UI.registerPanel.inptEmailOrMobile.text = "a@b.com";
		Game.UI.registerPanel.inptPassword.text = "secret1";
		Game.UI.registerPanel.OnRegisterButtonTap();
		Game.Run(() => Game.Message != null, "the answer");
		Assert.Contains("taken", Game.Message);
		Assert.Equal(name, Game.UI.registerPanel.inptUsername.text);
	}

	/// <summary>
	/// Each row breaks one field. "98765" is a mobile number of the wrong length, "a@.com" and
	/// "ann@mail" are malformed emails, and "12345" is a password that is too short.
	/// </summary>
	[Theory]
	[InlineData("", "a@b.com", "secret1", Constants.Message.UsernameLengthCanNotBeNull)]
	[InlineData("ann", "", "secret1", Constants.Message.EmailMobileLengthCanNotBeNull)]
	[InlineData("ann", "98765", "secret1", Constants.Message.MobileInvalidLength)]
	[InlineData("ann", "a@.com", "secret1", Constants.Message.EmailInvalid)]
	[InlineData("ann", "ann@mail", "secret1", Constants.Message.EmailInvalid)]
	[InlineData("ann", "ann@mail.com", "12345", Constants.Message.PasswordInvalidLength)]
	public void RegisterValidationNamesTheFirstFault(string name, string emailOrMobile, string password, string message)
	{
		Game.Start();
		Game.UI.loginPanel.OnRegisterButtonTap();
		Game.UI.registerPanel.inptUsername.text = name;
		Game.UI.registerPanel.inptEmailOrMobile.text = emailOrMobile;
		Game.UI.registerPanel.inptPassword.text = password;
		Game.UI.registerPanel.OnRegisterButtonTap();
		// No frame runs before the assert, so each message must appear within the tap itself.
		Assert.Equal(message, Game.Message);
	}

	[Fact]
	public void ManualAndGuestValidation()
	{
		Game.Start();
		Game.UI.loginPanel.OnLoginButtonTap();
		Game.UI.manualLoginPanel.OnLoginButtonTap();
		Assert.Equal(Constants.Message.UsernameLengthCanNotBeNull, Game.Message);
		Game.UI.manualLoginPanel.inptUsername.text = "ann";
		Game.UI.manualLoginPanel.inptPassword.text = "12345";
		Game.UI.manualLoginPanel.OnLoginButtonTap();
		Assert.Equal(Constants.Message.PasswordInvalidLength, Game.Message);
		Game.TapOk();

		Game.UI.guestRegisterPanel.Open();
		Game.UI.guestRegisterPanel.OnLoginButtonTap();
		Assert.Equal("Invalid name", Game.Message);
		Assert.False(Game.LoaderOpen);
	}

	[Fact]
	public void ManualLoginIsRememberedForTheNextStart()
	{
		string device = Game.NewDevice();
		Game.Start(device);
		string name = Game.LogIn();
		Assert.Equal(name, Game.UI.lobbyPanel.txtPlayerName.text);

		// Start again with the same device path. Engine.Reset drops the scene, but the PlayerPrefs
		// file in that folder keeps the login, so the lobby must open without a tap.
		Game.Start(device);
		Game.Run(() => Game.UI.lobbyPanel.isOpen(), "the lobby after the automatic login");
		Assert.Equal(name, Game.UI.lobbyPanel.txtPlayerName.text);
	}

	[Fact]
	public void AFailedRememberedLoginClearsItsFlagAndSaysWhy()
	{
		Game.Start();
		PlayerPrefs.SetInt(Constants.PlayerPrefs.IsManualLoggedIn, 1);
		PlayerPrefs.SetString(Constants.PlayerPrefs.Username, Game.NewName());
		PlayerPrefs.SetString(Constants.PlayerPrefs.Password, "wrong-password");
		// The test relies on closing and reopening the login panel to make it try the remembered
		// login again, now with a name nobody registered.
		Game.UI.loginPanel.Close();
		Game.UI.loginPanel.Open();
		Game.Run(() => Game.Message != null, "the answer");
		Assert.Contains("Invalid", Game.Message);
		Assert.Equal(0, PlayerPrefs.GetInt(Constants.PlayerPrefs.IsManualLoggedIn));
		Assert.False(Game.UI.lobbyPanel.isOpen());
	}

	[Fact]
	public void GuestSignsUpWithAvatarAndNameThenGoesStraightIn()
	{
		string device = Game.NewDevice();
		Game.Start(device);
		Game.UI.loginPanel.OnPlayAsGuestButtonTap();
		Game.Run(() => Game.UI.guestRegisterPanel.isOpen(), "the guest sign-up");
		Game.UI.guestRegisterPanel.OnAvatarSelectionButtonTap(4);
		Assert.Equal("Avatar4", Game.Sprite(Game.UI.guestRegisterPanel.imgSelectedAvatar));
		string name = Game.NewName("guest");
		Game.UI.guestRegisterPanel.inptName.text = name;
		Game.UI.guestRegisterPanel.OnLoginButtonTap();
		Game.Run(() => Game.UI.lobbyPanel.isOpen(), "the lobby");
		Assert.Equal(name, Game.UI.lobbyPanel.txtPlayerName.text);
		Assert.Equal("Avatar4", Game.Sprite(Game.UI.lobbyPanel.imgLobbyProfilePicture));

		Game.Start(device);
		Game.Run(() => Game.UI.lobbyPanel.isOpen(), "the lobby after the automatic guest login");
		// After logout, Play as Guest on this device folder must return the same guest name
		// without the sign-up panel.
		Game.UI.settingPanel.OnLogoutButtonTap();
		Game.Run(() => Game.UI.loginPanel.isOpen(), "the login panel");
		Game.UI.loginPanel.OnPlayAsGuestButtonTap();
		Game.Run(() => Game.UI.lobbyPanel.isOpen(), "the lobby for the device's guest");
		Assert.Equal(name, Game.UI.lobbyPanel.txtPlayerName.text);
	}

	[Fact]
	public void FacebookLoginShowsTheNameAndIsRemembered()
	{
		string device = Game.NewDevice();
		Game.Start(device);
		Environment.SetEnvironmentVariable("FB_USER_ID", null);
		Game.UI.loginPanel.OnLoginWithFacebookButtonTap();
		Assert.Equal("Login cancelled", Game.Message);
		Assert.False(Game.LoaderOpen);
		Game.TapOk();

		string id = Game.NewName("fb");
		Environment.SetEnvironmentVariable("FB_USER_ID", id);
		Environment.SetEnvironmentVariable("FB_USER_NAME", "Fiona Book");
		try
		{
			Game.UI.loginPanel.OnLoginWithFacebookButtonTap();
			Game.Run(() => Game.UI.lobbyPanel.isOpen(), "the lobby");
			Assert.Equal("Fiona Book", Game.UI.lobbyPanel.txtPlayerName.text);
			Assert.True(UserManager.Instance.IsFacebookLogin);

			Facebook.Unity.FB.LogOut();
			Game.Start(device);
			Game.Run(() => Game.UI.lobbyPanel.isOpen(), "the lobby after the automatic Facebook login");
			Assert.Equal("Fiona Book", Game.UI.lobbyPanel.txtPlayerName.text);
		}
		finally
		{
			// FB_USER_ID is cleared whatever happens, so a later test again gets the cancelled
			// answer.
			Environment.SetEnvironmentVariable("FB_USER_ID", null);
		}
	}

	[Fact]
	public void TheSameAccountOnAnotherDeviceEndsThisSession()
	{
		Game.Start();
		string name = Game.LogIn();
		// The bot's constructor does not check its register answer, so the taken name does no
		// harm. It then logs in as this same account; disposing it at once only closes its
		// sockets.
		using (Bot other = new Bot(name)) { }
		Game.Run(() => Game.Message != null, "the message");
		Assert.Equal("Same user logged in from another device.", Game.Message);
		Assert.False(Game.UI.lobbyPanel.isOpen());
		Game.TapOk();
		// TapOk only requests the quit, and Step sets HasQuit at the end of a frame.
		// Wait(Game.Frame) runs exactly one frame: it steps at t = 0, then t = 0.05 is not below
		// 0.05.
		Game.Wait(Game.Frame);
		Assert.True(Engine.HasQuit);
	}
}
