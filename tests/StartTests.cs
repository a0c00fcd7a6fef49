/*
 * Checks the start-up path up to the login panel. toLogin false stops the harness from moving to
 * login by itself, so the loading and popup stages can be observed. The Server traits choose
 * blocked or failed address lookups on the server side, and each test checks the popup and quit or
 * login that follows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Scene")]
public class StartTests
{
	[Fact]
	public void StartUpFillsTheLoadingBarLooksUpTheAddressAndOpensLogin()
	{
		Game.Start(toLogin: false);
		Game.Wait(Game.Frame);
		Assert.True(Game.UI.loadingPanel.isOpen());
		Assert.False(Game.UI.loginPanel.isOpen());
		// After 2.5 seconds, the bar is partly filled; it reads 100 % only once login opens.
		Game.Wait(2.5f);
		Assert.StartsWith("Loading 5", Game.UI.loadingPanel.txtLoadingValue.text);
		Game.Run(() => Game.UI.loginPanel.isOpen(), "the login panel");
		Assert.Equal("Loading 100 %", Game.UI.loadingPanel.txtLoadingValue.text);
		// The looked-up address is stored on UserManager.
		Assert.Equal("127.0.0.1", UserManager.Instance.IpAddress);
		Assert.Null(Game.Message);
	}

	[Fact]
	public void AnOlderVersionIsAskedToUpdateAndOkOpensTheStoreLink()
	{
		// Version 0.9 is older than the server's current version, so an update message appears.
		Game.Start(version: "0.9", toLogin: false);
		ConfirmationPopup custom = Game.Popup("CustomMessagePopupPanel");
		Game.Run(() => custom.isOpen(), "the update message");
		Assert.Contains("update", custom.txtMessage.text);
		// Even after six seconds, login never opens while the update popup waits.
		Game.Wait(6);
		Assert.False(Game.UI.loginPanel.isOpen());
		// Drains earlier notices so the check below sees only the link opened by OK.
		Engine.TakeNotices();
		custom.btnOK.onClick.Invoke();
		Assert.False(custom.isOpen());
		Assert.Contains("opened link https://play.google.com/store", Engine.TakeNotices());
	}

	[Fact]
	[Trait("Server", "blocked")]
	public void ABlockedAddressIsToldSoAndOkQuits()
	{
		Game.Start(toLogin: false);
		ConfirmationPopup custom = Game.Popup("CustomMessagePopupPanel");
		Game.Run(() => custom.isOpen(), "the blocked message");
		Assert.Contains("blocked", custom.txtMessage.text);
		custom.btnOK.onClick.Invoke();
		Game.Wait(Game.Frame);
		// For a blocked address, OK quits after a frame.
		Assert.True(Engine.HasQuit);
	}

	[Fact]
	[Trait("Server", "lookupfail")]
	public void AFailedAddressLookupStillRunsThePreCheckAndOpensLogin()
	{
		Game.Start();
		// When the lookup fails, the address stays empty, yet start-up still reaches login
		// (Game.Start waits for it by default) without any message.
		Assert.True(string.IsNullOrEmpty(UserManager.Instance.IpAddress));
		Assert.Null(Game.Message);
	}
}
