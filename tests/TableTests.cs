/*
 * Plays rounds through the server against Bot clients. Game.SitWith seats the own player together
 * with the bots. bot.Ask sends a request as that bot; bot.Events, Saw, MyTurn and LastTurn expose
 * what the bot received. Who deals and who acts first is not fixed, so the tests wait on
 * conditions and branch on whoever moves first. The bots are disposed at the end of each using
 * block.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[Collection("Scene")]
public class TableTests
{
	static GamePanel Table { get { return Game.Table; } }

	[Fact]
	public void ARoundIsDealtBetShownWonResetAndAbandoned()
	{
		Game.Start();
		using (Bot bot = new Bot())
		{
			Game.SitWith(bot);
			TeenPattiPlayer me = Game.Seat(0), other = Table.GetTeenPattiPlayerObject(bot.Id);
			Assert.Equal(UserManager.Instance.PlayerId, me.PlayerId);
			Assert.Equal(bot.Name, other.txtName.text);
			Game.Run(() => Table.txtNotificationMessage.text.StartsWith("Game will start in"), "the countdown");
			// Each of the two players pays a boot of 100, so the pot is 200 and the own chips drop
			// from 10000 to 9900.
			Game.Run(() => Table.txtPotAmount.text == "200", "the boot collection");
			Assert.Equal("9900", me.txtPlayerChips.text);
			Game.Run(() => me.playerCards.All(c => c.isActiveAndEnabled) && other.playerCards.All(c => c.isActiveAndEnabled), "the dealing");
			Assert.Equal("CardBack", Game.Sprite(me.playerCards[2]));
			Assert.True(Table.btnSeeCards.isOpen());
			// Exactly one of the two seats shows the dealer icon.
			Assert.True(me.iconDealer.isOpen() != other.iconDealer.isOpen());
			Assert.Equal("Blind", other.txtPlayerLastAction.text);

			Game.Run(() => bot.MyTurn || Table.betPanel.isActiveAndEnabled, "the first turn");
			// Which player acts first varies, so the pot total expected further down depends on
			// this.
			bool botFirst = bot.MyTurn;
			if (botFirst)
			{
				Assert.True(other.imgPlayerTurnTimer.isActiveAndEnabled);
				// If the bot acts first, it plays chaal 100, which brings the pot from 200 to 300.
				bot.Ask("PlayerAction", new { action = "chaal", chaalAmount = 100 });
				Game.Run(() => Table.betPanel.isActiveAndEnabled, "my turn");
			}
			Assert.True(me.imgPlayerTurnTimer.isActiveAndEnabled);
			List<string> notices = Engine.TakeNotices();
			Assert.Contains("sound TurnNotification", notices);
			Assert.Contains("vibration", notices);
			BetPanel bet = Table.betPanel;
			Assert.True(bet.btnBlind.isOpen() && !bet.btnChaal.isOpen() && bet.btnShow.isOpen() && !bet.btnSideShow.isOpen());
			// The bet starts at the minimum of 100, and plus doubles it to 200.
			Assert.Equal("100", bet.txtChaalValue.text);
			bet.btnPlusChaal.onClick.Invoke();
			Assert.Equal("200", bet.txtChaalValue.text);
			bet.btnBlind.onClick.Invoke();
			// The own blind pays the shown 200: the pot is 300+200=500 if the bot went first,
			// otherwise 200+200=400, and the chips fall from 9900 to 9700.
			Game.Run(() => Table.PotAmount == (botFirst ? 500 : 400), "my blind in the pot");
			Assert.False(bet.isActiveAndEnabled);
			Assert.Equal("9700", me.txtPlayerChips.text);

			Table.btnSeeCards.onClick.Invoke();
			// A two-character sprite name is a card code, which shows the real card face has
			// replaced the card back.
			Game.Run(() => me.playerOpenCards.All(c => Game.Sprite(c).Length == 2), "my cards");
			Assert.Equal("Seen", me.txtPlayerLastAction.text);
			Assert.False(Table.btnSeeCards.isOpen());
			bot.Ask("SeeCard");
			Game.Run(() => other.txtPlayerLastAction.text == "Seen", "the other's seen label");

			Game.Run(() => bot.MyTurn, "the other's turn");
			// The bot shows, paying the minimum from its last turn payload.
			bot.Ask("PlayerAction", new { action = "show", showAmount = (long)bot.LastTurn["minChaal"] });
			Game.Run(() => Table.txtNotificationMessage.text.Contains(" won by show"), "the winner");
			Game.Run(() => other.playerOpenCards.All(c => Game.Sprite(c).Length == 2), "the other's cards");
			Assert.True(me.animationWinner.isOpen() || other.animationWinner.isOpen());
			Assert.Contains("sound Winner", Engine.TakeNotices());
			Assert.False(Table.txtPotAmount.transform.parent.gameObject.activeSelf);
			// After the win, the card container hides and the last-action label is cleared.
			Game.Run(() => !me.transformCardContainer.parent.gameObject.activeSelf && me.txtPlayerLastAction.text == "", "the reset");

			Game.Run(() => Table.txtPotAmount.text == "200", "the next boot collection");
			// The chips are read after the next boot is collected, so the check below measures
			// only what leaving gives back.
			long chips = long.Parse(me.txtPlayerChips.text);
			bot.Ask("LeaveTable");
			Game.Run(() => !other.isActiveAndEnabled, "the other leaving");
			Assert.True(Table.GetTeenPattiPlayerObject(bot.Id) == null);
			// When the only other player leaves, the own chips rise by the whole pot of 200 and
			// the pot box hides.
			Game.Run(() => me.txtPlayerChips.text == (chips + 200).ToString(), "the pot reverted");
			Assert.False(Table.txtPotAmount.transform.parent.gameObject.activeSelf);
		}
	}

	[Fact]
	public void ASideShowIsAskedAcceptedAndDecided()
	{
		Game.Start();
		using (Bot left = new Bot())
		using (Bot right = new Bot())
		{
			Game.SitWith(left, right);
			Bot[] bots = { left, right };
			// Counts the OnTurnPlayer events each bot has answered, so a bot acts once per turn
			// event rather than again while MyTurn stays true from the same event.
			Dictionary<Bot, int> turnsPlayed = new Dictionary<Bot, int> { { left, 0 }, { right, 0 } };
			Game.Run(() => Table.btnSeeCards.isOpen(), "the dealing");
			Game.Wait(1.5f);
			// All three players see their cards before the loop waits for the own side-show
			// button.
			foreach (Bot bot in bots) bot.Ask("SeeCard");
			Table.btnSeeCards.onClick.Invoke();
			Game.Run(() =>
			{
				foreach (Bot bot in bots)
				{
					int turns = bot.Events.Count(e => e.Key == "OnTurnPlayer");
					if (bot.MyTurn && turnsPlayed[bot] < turns)
					{
						turnsPlayed[bot] = turns;
						bot.Ask("PlayerAction", new { action = "chaal", chaalAmount = (long)bot.LastTurn["minChaal"] });
					}
				}
				return Table.betPanel.isActiveAndEnabled && Table.betPanel.btnSideShow.isActiveAndEnabled;
			}, "my side show button");
			Table.betPanel.btnSideShow.onClick.Invoke();
			Game.Run(() => bots.Any(b => b.Saw("OnSideShowRequest")), "the request");
			JObject request = left.Events.First(e => e.Key == "OnSideShowRequest").Value;
			// The bot that was asked is found through toPlayerId in the broadcast request.
			Bot asked = bots.First(b => b.Id == (string)request["toPlayerId"]);
			Game.Run(() => Table.txtNotificationMessage.text == "You have send sideshow request to " + asked.Name, "the request notice");
			// The request name and the field spellings are sent as written; responce true accepts.
			asked.Ask("SideShowResponce", new { toPlayerId = UserManager.Instance.PlayerId, formPlayerId = asked.Id, responce = true });
			Game.Run(() => Table.txtNotificationMessage.text.Contains(" won side show request against "), "the result");
			TeenPattiPlayer me = Game.Seat(0), other = Table.GetTeenPattiPlayerObject(asked.Id);
			Game.Run(() => other.playerOpenCards.All(c => Game.Sprite(c).Length == 2), "the other's cards");
			// The loser of the side show is marked as packed, whether that is the own player or
			// the other player.
			Assert.Contains("Packed", new[] { me.txtPlayerLastAction.text, other.txtPlayerLastAction.text });
		}
	}

	[Fact]
	public void TipChangeTheDealerAndSendAGift()
	{
		Game.Start();
		using (Bot bot = new Bot())
		{
			Game.SitWith(bot);
			Table.btnTip.onClick.Invoke();
			Game.Run(() => Table.txtDealerMessage.transform.parent.gameObject.activeSelf, "the dealer's thanks");
			Assert.Equal(UserManager.Instance.GetUserName() + ", thanks for the tip!", Table.txtDealerMessage.text);
			// A tip sends 100 to the dealer, and the bot sees the broadcast.
			Game.Run(() => bot.Saw("OnTipToDealer", e => (long)e["tipAmount"] == 100), "the tip broadcast");

			Table.OnDealerButtonTap();
			Transform rows = Table.dealerSelectionPanel.transformDealerContainer;
			// There are three dealer rows: the first is free, and the third costs 200 and uses the
			// Dealer2 sprite.
			Assert.Equal(3, rows.childCount);
			Assert.Equal("FREE", rows.GetChild(0).GetComponent<DealerRowObject>().txtPrice.text);
			DealerRowObject row = rows.GetChild(2).GetComponent<DealerRowObject>();
			Assert.Equal("200", row.txtPrice.text);
			Assert.Equal("Dealer2", Game.Sprite(row.imgDealer));
			row.SetAsCurrentDealer();
			Assert.False(Table.dealerSelectionPanel.isOpen());
			Game.Run(() => Table.txtNotificationMessage.text == UserManager.Instance.GetUserName() + " has just changed the dealer.", "the dealer change");
			Assert.Equal("Dealer2", Game.Sprite(Table.imgDealer));

			TeenPattiPlayer other = Table.GetTeenPattiPlayerObject(bot.Id);
			other.OpenGiftPanel();
			Assert.True(Game.UI.giftStorePanel.isOpen());
			Game.Wait(Game.Frame);
			// Row 1 is the Cake gift; the bot's event checks giftId 1, so the row index and the
			// gift id match here.
			GiftRowObject gift = Game.UI.giftStorePanel.transGiftContainer.GetChild(1).GetComponent<GiftRowObject>();
			Assert.Equal("Cake", gift.txtGiftName.text);
			Assert.Equal("20", gift.txtPrice.text);
			gift.SendGift();
			Assert.False(Game.UI.giftStorePanel.isOpen());
			Game.Run(() => Game.Sprite(other.imgGift) == "Cake", "the gift");
			Assert.True(bot.Saw("OnGiftSend", e => (int)e["giftId"] == 1 && (string)e["toPlayerId"] == bot.Id));
		}
	}

	[Fact]
	public void TableInfoBackMenuAndLeaving()
	{
		Game.Start();
		using (Bot bot = new Bot())
		{
			Game.SitWith(bot);
			Table.OnInfoButtonTap();
			// With a boot of 100, the table info shows a pot limit of 3200 and a maximum of 4
			// blinds.
			Assert.Equal("3200", Table.tableInfoPanel.txtPotLimit.text);
			Assert.Equal("4", Table.tableInfoPanel.txtMaxBlind.text);
			Table.tableInfoPanel.OnCloseButtonTap();
			Table.OnBackButtonTap();
			Assert.True(Table.panelBackMenu.isOpen());
			Table.OnCloseButtonTap();
			Assert.False(Table.panelBackMenu.isOpen());
			Table.OnStandUpButtonTap();
			Assert.Equal(Constants.Message.FeatureNotAvailable, Game.Message);
			Game.TapOk();

			Table.OnExitGameButtonTap();
			Game.Run(() => Game.UI.lobbyPanel.isOpen(), "the lobby");
			Assert.False(Table.isOpen());
			// Leaving the table sends OnPlayerLeft to the remaining players, carrying the own
			// player id.
			Game.Run(() => bot.Saw("OnPlayerLeft", e => (string)e["playerId"] == UserManager.Instance.PlayerId), "the leaving broadcast");
		}
	}
}
