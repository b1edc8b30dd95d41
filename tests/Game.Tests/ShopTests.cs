/*
 * Buys goods in the shop with hearts and with gold, checks the paid-heart list order and the
 * hiding of a sold-out good, and watches for the VIP level-up request. The first two tests drive a
 * player process and read the stored user afterwards. The VIP test runs Player.Player in this
 * process, because only then does the static PurchasePlugin.AnswerPurchase hook reach it.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	/// <summary>The shop from the owner room, as a user goes.</summary>
	public class ShopTests
	{
		static readonly string[] BOOT = { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _button_tutorial_skip", "tap _onwerRoomBh/_btnShop" };
		const string PAID = "_storeItemList/_list/ShopSaleUnit(Clone)@";

		static string Play(PlayerRun a_run, params string[] a_commands)
		{
			return a_run.PlayCleanly(BOOT.Concat(a_commands).ToArray());
		}

		[Fact]
		public void GoodsAreBoughtForHeartsAndGoldAndPaidHeartsStayUnpaid()
		{
			using (var run = new PlayerRun())
			{
				// The second heart good can't be afforded, so its confirm is dumped and closed.
				// The paid good is then tried, and the purchase ends in the error dialog.
				string output = Play(run, "tap _tabObj/Tab2", "tap _storeVHeartItemList/_list/ExchangeUnit(Clone)@0/_button_buy", "tap _gold_plus_minus/_button_plus",
					"tap _confirm_gold_dialog/Set/OkBtn", "tap _result_gold_dialog/ButtonClose", "tap _tabObj/Tab3", "tap _storeGoldItemList/_list/ExchangeUnit(Clone)/_button_buy",
					"tap _confirm_gold_dialog/Set/OkBtn", "tap _result_gold_dialog/ButtonClose", "tap _tabObj/Tab2", "tap _storeVHeartItemList/_list/ExchangeUnit(Clone)@1/_button_buy",
					"screen", "tap _confirm_gold_dialog/ButtonClose", "tap _tabObj/Tab1", "tap " + PAID + "1/_button_buy", "tap _button_buy_ok", "screen");

				var user = run.Server.ReadUser();
				// Expected afterwards: 40 hearts, 9000 gold, 7 of item 2 and 4 of item 5.
				Assert.Equal(new[] { 40, 9000, 7, 4 }, new[] { (int)user["heart"], (int)user["gp"], (int)user["items"]["2"], (int)user["items"]["5"] });
				Assert.Contains("_confirm_gold_dialog/_dytext_amount: 戀愛之心不足，無法購買。", output);
				Assert.DoesNotContain("_confirm_gold_dialog/Set/OkBtn [tap]", output.Split("scene: ")[1]);
				Assert.Contains("_purchaseErrorDialog/_text_message: 取消購買", output);
				// The refused paid purchase leaves the shown hearts at 40.
				Assert.Contains("_numberDispHeart: 40", output.Split("scene: ").Last());
			}
		}

		[Fact]
		public void PaidHeartsGoBySortNumberAndASoldOutBannerGoodIsHidden()
		{
			using (var run = new PlayerRun())
			{
				string output = Play(run, "screen");
				// Counting one purchase of good 3 makes it sold out, so the next run should no
				// longer list the 100 row.
				run.Server.EditUser(a_user => a_user["shop_count"] = new System.Text.Json.Nodes.JsonObject { ["3"] = 1 });
				// Play is used instead of PlayCleanly, so this run is not checked for errors.
				string sold_out = run.Play("tap Touch to Start", "tap _onwerRoomBh/_btnShop", "screen");

				// Rows follow their sort numbers rather than their amounts: 100, 300, 60. Once the
				// 100 row is hidden, the other two move up.
				Assert.Contains(PAID + "0/_text_num: 100", output);
				Assert.Contains(PAID + "1/_text_num: 300", output);
				Assert.Contains(PAID + "2/_text_num: 60", output);
				Assert.Contains(PAID + "0/_text_num: 300", sold_out);
				Assert.Contains(PAID + "1/_text_num: 60", sold_out);
				Assert.DoesNotContain(PAID + "2/", sold_out);
			}
		}

		[Fact]
		public void AChargeReachingTheNextVipLevelAsksForTheLevelUp()
		{
			// Every product purchase is answered with this same pair until the hook is cleared in
			// finally.
			PurchasePlugin.AnswerPurchase = a_product => (true, PurchasePlugin.PurchaseErrorCode.USER_CANCELED);
			try
			{
				using (var player = new Player.Player(Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N")), true))
				{
					foreach (string command in BOOT) player.Run(command);
					player.Run("tap " + PAID + "2/_button_buy");
					player.Run("tap _button_buy_ok");
					// The 60 row's purchase stays below the next VIP level, so no level-up request
					// is sent; the 300 row reaches it.
					Assert.DoesNotContain("web/shop/exe_vip_lvup.php", player.Server.Requests);

					player.Run("tap " + PAID + "1/_button_buy");
					player.Run("tap _button_buy_ok");
					Assert.Contains("web/shop/exe_vip_lvup.php", player.Server.Requests);
				}
			}
			finally
			{
				PurchasePlugin.AnswerPurchase = null;
			}
		}
	}
}
