/*
 * Plays one scenario scene. InitScene starts the background load, asks for the scenario info and
 * downloads the encrypted script, and IsStartSceneOK holds the scene until all three are ready.
 * Preparation connects the tap button to Next, which reads lines from the shared _line cursor.
 * Next shows dialogue and runs commands until a line needs the player. When the script runs out,
 * End reports the read once, may ask for a team name, shows any reward and then calls Finish.
 * Picking a choice goes through LoadLevel instead, which reports the pick and reloads a scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameLib;

namespace Adv
{
	/// <summary>
	/// シナリオ（adv_scenario）：StdAdv._adv_id のスクリプトを1行ずつ進め、終わったら既読にして StdAdv._next_scene へ戻る
	/// スクリプト（アセットサーバの adv/（ID）.txt、暗号化）は1行に1つ：
	///   #コマンド,引数,…（StdAdv.SCRIPT_COMMAND_STRING のもの）
	///     SET_LEFT/SET_CENTER/SET_RIGHT,キャラID,表情　MOVE_○_△,キャラID,表情（△へ）　CHARA_DELETE,位置(0左1中2右)
	///     NAME_CHANGE,名前　SELECT_ITEM,分岐先のID,選択肢　SELECT（選択肢を出す）　PLAY_BGM,名前　STOP_BGM　PLAY_SE,名前
	///     PLAY_VOICE,キャラID,ボイス番号　SCENARIO（終わり）　SCENE・SHAKE・FADE_○ などの演出は止まらずに次へ
	///   それ以外はせりふ：話す人|せりふ
	/// チームのシナリオ（StdAdv.TYPE.TEAM）は終わりにチーム名を入力させる
	/// </summary>
	public class AdvManager : CommonManager
	{
		/// <summary>
		/// Used for both the background load and the IsEndLoadAsset check, so the two must use the
		/// same string.
		/// </summary>
		private const string ASSET_KEY = "AdvManager";
		/// <summary>スクリプトの暗号のキー（adv_info_data と同じ）</summary>
		private const string SCRIPT_KEY = "YOUR_ADV_DATA_PASSWORD";

		[SerializeField] private TextUnit _text_name;					// 話している人
		[SerializeField] private TextUnit _text_message;				// せりふ
		[SerializeField] private ButtonAction _button_next;			// タップで次へ
		[SerializeField] private AdvChara[] _chara;					// 左・中・右の立ち絵
		[SerializeField] private ConfirmAdvSelect _confirm_select;		// 選択肢
		[SerializeField] private ConfirmAdvInputName _confirm_input_name;	// チーム名の入力
		[SerializeField] private ConfirmAdvReward _confirm_reward;		// 報酬

		/// <summary>
		/// Holds the ID read at InitScene, so when LoadLevel changes StdAdv._adv_id it only affects
		/// the scene it reloads.
		/// </summary>
		private string _adv_id;
		/// <summary>
		/// Stays null until the download is decrypted and split; IsStartSceneOK treats null as not
		/// loaded yet.
		/// </summary>
		private List<string> _script = null;
		/// <summary>
		/// Index of the next unread line. Next increments it before handling a line, so a dialogue
		/// line or SELECT that stops the loop is not read again on the next tap.
		/// </summary>
		private int _line = 0;
		/// <summary>
		/// While non-null, overrides the speaker of every dialogue line, including lines with no
		/// speaker part; NAME_CHANGE without an argument sets it back to null.
		/// </summary>
		private string _name_change = null;
		/// <summary>
		/// SELECT_ITEM entries (keys adv_id and text) gather here in script order until a SELECT
		/// hands them to the choice dialog.
		/// </summary>
		private List<Dictionary<string, object>> _select_item = new List<Dictionary<string, object>>();
		/// <summary>
		/// Makes End run once, even if Next is called again after the script has finished.
		/// </summary>
		private bool _end_flg = false;

		public override void InitScene()
		{
			// Read first because the asset key aside, both requests below use this ID.
			_adv_id = StdAdv._adv_id;
			LoadBGAsset(ASSET_KEY);
			GameMgr.GetInstance().ReadScenarioInfoRequest(_adv_id);
			StartCoroutine(LoadScriptCoroutine());
		}

		public override bool IsStartSceneOK()
		{
			// All three must hold: the script is decoded, the scenario info request has returned,
			// and the background asset has loaded.
			return _script != null && !GameMgr.GetInstance().IsReadingScenarioInfo() && GameAssetMgr.GetInstance().IsEndLoadAsset(ASSET_KEY);
		}

		public override void StartScene()
		{
			SetupBG();
		}

		public override void Preparation()
		{
			// The dialogs are closed before the first Next, because Next returns at once while any
			// of them is active.
			_confirm_select.Off();
			_confirm_input_name.Init();
			_confirm_reward.Off();
			_button_next.SetDecisionState(ButtonAction.State.NONE);
			_button_next.SetActionFunction(Next);
			// Shows the first dialogue line without waiting for a tap.
			Next();
		}

		/// <summary>
		/// 選択肢を選んだ（a_select_index）：既読にして、分岐先（a_adv_id、空ならやり直し）のシナリオで a_scene を読み込み直す
		/// </summary>
		public void LoadLevel(string a_scene, int a_select_index, string a_adv_id)
		{
			// A no-op handler, so taps during the read request and the fade cannot move the script
			// forward.
			_button_next.SetActionFunction(() => { });
			SendRead(a_select_index, (Dictionary<string, object> a_res) => {
				// An empty a_adv_id keeps the current ID, so reloading a_scene replays the same
				// scenario.
				if (!string.IsNullOrEmpty(a_adv_id)) {
					StdAdv._adv_id = a_adv_id;
				}
				SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel(a_scene, 0.2f, -0.2f);
			});
		}

		/// <summary>
		/// スクリプトを読み込む
		/// </summary>
		private IEnumerator LoadScriptCoroutine()
		{
			// Polled once per frame until done; a download error skips parsing and leaves the
			// scene.
			WWW www = new WWW(Common.GetDataServerURL("adv/" + _adv_id + ".txt"));
			while (!www.isDone) {
				yield return 0;
			}
			if (!string.IsNullOrEmpty(www.error)) {
				Finish();
				yield break;
			}
			int error;
			string text = string.IsNullOrEmpty(www.error) ? TextUtil.DecryptText(www.text, SCRIPT_KEY, out error) : string.Empty;
			// Carriage returns are removed before splitting on LF, so CRLF and LF files give the
			// same lines: "a\r\nb" becomes ["a", "b"].
			_script = new List<string>(text.Replace("\r", string.Empty).Split('\n'));
		}

		/// <summary>
		/// 次のせりふまで（選択肢・終わりならそこまで）進める
		/// </summary>
		private void Next()
		{
			// 選択肢・入力・報酬を出している間は進めない
			if (_confirm_select.IsActive() || _confirm_input_name.IsActive() || _confirm_reward.IsActive()) {
				return;
			}
			// The loop ends when a dialogue line is shown, when a command returns false, or when
			// the lines run out, which leads to End.
			while (!_end_flg && _line < _script.Count) {
				string line = _script[_line++].Trim();
				if (line.Length == 0) {
					continue;
				}
				if (!line.StartsWith("#")) {
					// Split into at most two parts, so a '|' in the message stays: "Ann|Hi|there"
					// gives speaker "Ann" and text "Hi|there". A line with no '|' gets an empty
					// speaker and the whole line as text.
					string[] words = line.Split(new char[] { '|' }, 2);
					_text_name.SetText(_name_change ?? (words.Length > 1 ? words[0] : string.Empty));
					_text_message.SetText(words[words.Length - 1]);
					return;
				}
				// The '#' is dropped and the rest split on commas. A false result stops reading so
				// the player can answer the choice.
				if (!ExeCommand(Common.SplitText(line.Substring(1), ","))) {
					return;
				}
			}
			End();
		}

		/// <summary>
		/// コマンドを実行する。続けて次の行へ進むなら true
		/// </summary>
		private bool ExeCommand(List<string> a_words)
		{
			StdAdv.SCRIPT_COMMAND command = StdAdv.GetCommand_fromString(a_words[0]);
			int value = (int)command;
			// This range test relies on the enum order: every command from SET_LEFT through
			// MOVE_RIGHT_OUT_LEFT_OUT places or moves a character.
			if (value >= (int)StdAdv.SCRIPT_COMMAND.SET_LEFT && value <= (int)StdAdv.SCRIPT_COMMAND.MOVE_RIGHT_OUT_LEFT_OUT) {
				// 立ち絵：コマンド名の最後の位置に出す
				StdAdv.POS pos = a_words[0].EndsWith("CENTER") ? StdAdv.POS.CENTER : a_words[0].EndsWith("RIGHT") ? StdAdv.POS.RIGHT : StdAdv.POS.LEFT;
				// The position value indexes _chara directly, so the array order must match
				// StdAdv.POS. For example, "MOVE_LEFT_RIGHT" ends in RIGHT and uses the right
				// slot.
				AdvChara chara = _chara[(int)pos];
				// With no third argument, the expression falls back to StdChara.FACE.BASIC.
				chara.Init(AdvChara.TYPE.CHARA, int.Parse(a_words[1]), a_words.Count > 2 ? int.Parse(a_words[2]) : (int)StdChara.FACE.BASIC);
				chara.SetPos(pos);
				return true;
			}
			switch (command) {
			case StdAdv.SCRIPT_COMMAND.CHARA_DELETE:
				// The argument is a raw index into _chara.
				_chara[int.Parse(a_words[1])].Delete();
				return true;
			case StdAdv.SCRIPT_COMMAND.NAME_CHANGE:
				_name_change = a_words.Count > 1 ? a_words[1] : null;
				return true;
			case StdAdv.SCRIPT_COMMAND.SELECT_ITEM:
				_select_item.Add(new Dictionary<string, object> { { "adv_id", a_words[1] }, { "text", a_words[2] } });
				return true;
			case StdAdv.SCRIPT_COMMAND.SELECT:
				StdAdv.ScenarioUserInfo user_info = GameMgr.GetInstance().GetScenarioUserInfoData(_adv_id);
				// Passes the stored choice state, or 0 when the user has no record for this
				// scenario.
				_confirm_select.Init(_select_item, user_info != null ? user_info._select_state : 0);
				_confirm_select.On();
				return false;
			case StdAdv.SCRIPT_COMMAND.PLAY_BGM:
				AudioManager.PlayBgm(a_words[1]);
				return true;
			case StdAdv.SCRIPT_COMMAND.STOP_BGM:
				AudioManager.StopBgm();
				return true;
			case StdAdv.SCRIPT_COMMAND.PLAY_SE:
				AudioManager.PlaySe(a_words[1]);
				return true;
			case StdAdv.SCRIPT_COMMAND.PLAY_VOICE:
				AudioManager.PlayVoice(int.Parse(a_words[1]), int.Parse(a_words[2]));
				return true;
			case StdAdv.SCRIPT_COMMAND.SCENARIO:
				// Moves the cursor past the last line; returning true lets the loop end and call
				// End.
				_line = _script.Count;
				return true;
			// Effect commands and unrecognised commands do nothing here and reading carries on.
			default:
				return true;
			}
		}

		/// <summary>
		/// 終わり：既読にして、チームのシナリオならチーム名を入力させ、報酬があれば見せてから戻る
		/// </summary>
		private void End()
		{
			if (_end_flg) {
				return;
			}
			_end_flg = true;
			// -1 means no choice was made. Everything after this runs when the server response
			// arrives.
			SendRead(-1, (Dictionary<string, object> a_res) => {
				StdAdv.ScenarioInfo info = GameMgr.GetInstance().GetScenarioInfo(_adv_id);
				// Wrapped as an action so the team-name dialog can call it after the name is
				// entered.
				System.Action show_reward = () => { ShowReward(a_res["reward"].ToString()); };
				if (info != null && info._type == StdAdv.TYPE.TEAM) {
					_confirm_input_name.Open(show_reward);
				}
				else {
					show_reward();
				}
			});
		}

		/// <summary>
		/// 初めて読んだ報酬を見せて（無ければすぐ）前のシーンへ
		/// </summary>
		private void ShowReward(string a_reward)
		{
			List<ObjectData> list = new List<ObjectData>();
			// Each decoded entry becomes full object data; an empty result skips the dialog and
			// leaves at once.
			foreach (ObjectManager.ObjectData data in ObjectManager.DecodeObject(a_reward)) {
				list.Add(GameMgr.GetInstance().GetObjectData2(data._type, data._id, data._num));
			}
			if (list.Count == 0) {
				Finish();
				return;
			}
			_confirm_reward.Init(list, "劇情獎勵", null);
			// Closing the reward dialog is what calls Finish.
			_confirm_reward.SetFunctionDisable(Finish);
			_confirm_reward.Open();
		}

		private void Finish()
		{
			// Falls back to "ownerroom" when no next scene has been set.
			SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel(StdAdv._next_scene ?? "ownerroom", 0.2f, -0.2f);
		}

		/// <summary>
		/// 既読にする（a_select_index：選んだ選択肢、-1 は無し）
		/// </summary>
		private void SendRead(int a_select_index, System.Action<Dictionary<string, object>> a_callback)
		{
			HttpLoader loader = new HttpLoader();
			Dictionary<string, object> post = new Dictionary<string, object>();
			post.Add("adv_id", _adv_id);
			post.Add("select_index", a_select_index);
			loader.Startup();
			loader.AddRequest("exe_adv_read", Common.GetWebServerURL("web/adv/exe_adv_read.php"), post, HttpRequest2.SIMPLE_MODE.NONE, true);
			loader.SetCmpCallback((HttpLoader a_loader) => {
				Dictionary<string, object> res = a_loader.GetResponceData("exe_adv_read");
				// Stored before the callback, so code in the callback that reads scenario user
				// data sees the updated state.
				GameMgr.GetInstance().SetScenarioUserInfoData(res["scenario_user"]);
				a_callback(res);
			});
			loader.StartRequest();
		}
	}
}
