/*
 * Issues and renews a takeover ID and password from the other menu, and takes over the first user
 * at the title of a wiped phone. It also reopens the declined terms. NewPhone deletes only the
 * player's persistent folder and prefs file, so the server still holds every user it made. Each
 * "screen" dump is found by splitting on "scene: ", and the server's request log shows how often
 * each takeover endpoint was called.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
	/// <summary>The takeover ID and password (other menu), the takeover at the title on another phone, and the terms.</summary>
	public class TakeoverTests
	{
		static readonly string[] BOOT = { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _button_tutorial_skip" };
		/// <summary>
		/// The send button of the title's takeover input form.
		/// </summary>
		const string INPUT = "tap _loginManager/_takeover_input/_takeover_send";

		/// <summary>The phone's own files go (a new phone); the server keeps its users.</summary>
		static void NewPhone(PlayerRun a_run)
		{
			Directory.Delete(Path.Combine(a_run.Data, "persistent"), true);
			File.Delete(Path.Combine(a_run.Data, "PlayerPrefs.json"));
		}

		[Fact]
		public void ATakeoverIdAndPasswordAreIssuedInTheOtherMenuRefusedInFullWidthOrUnconfirmedAndRenewed()
		{
			using (var run = new PlayerRun())
			{
				// Full-width input is refused, then a mismatched confirmation is refused, then a
				// matching pair is saved. After reopening the screen, the password is set again.
				string output = run.PlayCleanly(BOOT.Concat(new[] { "tap MenuList/menu", "tap btn_takeover", "wait 90", "type TakeOverManager#0 ａｂｃ１２３",
					"type TakeOverManager#1 ａｂｃ１２３", "tap _send_button", "screen", "tap _confirm_error_close", "type TakeOverManager#0 abc123",
					"type TakeOverManager#1 abc124", "tap _send_button", "screen", "tap _confirm_error_close", "type TakeOverManager#0 abc123",
					"type TakeOverManager#1 abc123", "tap _send_button", "wait 90", "screen", "tap _close", "tap btn_takeover", "wait 90", "tap _re_pass_set", "wait 10",
					"type TakeOverManager#0 xyz789", "type TakeOverManager#1 xyz789", "tap _send_button", "wait 90" }).ToArray());

				string[] screens = output.Split("scene: ");
				// The same error text appears for full-width input and for the mismatch.
				Assert.Contains("_confirm_error_text: 內容輸入錯誤｡\\n請輸入6～12字元以內的半形英文或數字｡", screens[1]);
				Assert.Contains("_confirm_error_text: 內容輸入錯誤｡\\n請輸入6～12字元以內的半形英文或數字｡", screens[2]);
				Assert.Contains("_re_pass1: 已設定密碼", screens[3]);
				var takeover = run.Server.ReadUser()["takeover"];
				Assert.Contains("_takeover_id_text: " + (string)takeover["id"], screens[3]);
				Assert.Equal("xyz789", (string)takeover["pass"]);
				// The limit is six months from now, compared by its date part only.
				Assert.Equal(DateTime.Now.AddMonths(6).ToString("yyyy-MM-dd"), ((string)takeover["limit"]).Substring(0, 10));
				// Each endpoint is called once, so the two refused inputs never reached the
				// server.
				Assert.Equal(1, run.Server.Requests.Count(a_path => a_path == "web/takeover/exe_takeover.php"));
				Assert.Equal(1, run.Server.Requests.Count(a_path => a_path == "web/takeover/exe_takeover_re.php"));
			}
		}

		[Fact]
		public void OnANewPhoneTheTakeoverBringsBackTheFirstUserAfterAWrongPasswordAndTheSocialLoginsFail()
		{
			using (var run = new PlayerRun())
			{
				run.PlayCleanly(BOOT);
				run.Server.EditUser(a_user =>
				{
					// The first user gets a name, gold and a takeover ID and password valid far
					// into the future.
					a_user["owner_name"] = "最初的老闆";
					a_user["gp"] = 12345;
					a_user["takeover"] = new JsonObject { ["id"] = "abcd1234", ["pass"] = "secret1", ["limit"] = "2099-01-01 00:00:00" };
				});
				// Booting again after the first wipe makes a second user. The second wipe brings
				// the title back to the takeover button.
				NewPhone(run);
				run.PlayCleanly(BOOT);
				NewPhone(run);
				// The OS login fails and a wrong password is refused; the correct one then links
				// the phone to the first user.
				string output = run.PlayCleanly("tap btn_hikitugi", "tap _osLoginBtn", "wait 90", "screen", "tap _errorCloseBtn", "tap btn_hikitugi", "tap _instanceLoginBtn",
					"type _loginManager#0 abcd1234", "type _loginManager#1 wrong99", INPUT, "wait 90", "screen", "tap _takeover_input_error_close",
					"type _loginManager#0 abcd1234", "type _loginManager#1 secret1", INPUT, "wait 90", "screen", "tap _takeover_game_start", "tap _end_btn",
					"tap _btnGotoNext", "tap _onwerInfoBtn", "screen");

				string[] screens = output.Split("scene: ");
				Assert.Contains("_errorWindow_text: Google Play登入失敗", screens[1]);
				Assert.Contains("_takeover_error_serihu: 帳號或密碼錯誤", screens[2]);
				Assert.Contains("_takeover_input_success_serihu: 已完成帳號連接", screens[3]);
				Assert.Contains("_ownerNameText: 最初的老闆", screens[4]);
				Assert.Contains("_gold_text: 12345", screens[4]);
				// The stored user read back is the first one, with id 1.
				Assert.Equal(1, (int)run.Server.ReadUser()["user_id"]);
			}
		}

		[Fact]
		public void TheTermsDeclinedCanBeOpenedAgain()
		{
			using (var run = new PlayerRun())
			{
				// Declining the terms and tapping the title again brings the terms back, and
				// accepting them moves on to downloading.
				string terms = run.PlayCleanly("tap Touch to Start", "tap _ng_btn", "tap Touch to Start", "screen", "tap _ok_btn", "screen");

				string[] screens = terms.Split("scene: ");
				Assert.Contains("_windowConstitution/_ok_btn [tap]", screens[1]);
				Assert.StartsWith("downloading", screens[2]);
			}
		}
	}
}
