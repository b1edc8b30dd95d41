/*
 * Sets up and resolves a throw-in. The thrower is placed on the touchline at the ball's x and
 * offered up to three nearby teammates as pass targets through the pass command panel. The chosen
 * pass is then queued as events. StartupUserInput runs before OnExeEvent, which reads the result
 * node the panel produced, and OnPlayResultDemo builds the throw-in demo shown for it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LeagueGame2 {
	/// <summary>
	///  EventNode:スローイン（ボールが出た所からタッチラインの外へ出たキャラのチームが味方へ投げる）
	/// </summary>
	public class EventNode_ThrowIn : EventNode {
		/// <summary>
		/// Chooses the touchline: true puts the thrower at y 680 and selects the bottom input demo
		/// and result demo, while false puts it at y 0 and selects the top ones.
		/// </summary>
		private bool _is_bottom;			// 下のタッチライン
		private Chara _throw_chara;			// 投げるキャラ
		/// <summary>
		/// Set only in OnExeEvent, either from the panel's choice or from the nearest character
		/// found.
		/// </summary>
		private Chara _pass_chara;			// 受けるキャラ

		/// <summary>
		/// 投げる相手の候補の人数
		/// </summary>
		private const int PASS_CHARA_NUM = 3;

		public EventNode_ThrowIn(bool a_is_bottom, Chara a_throw_chara) {
			_is_bottom = a_is_bottom;
			_throw_chara = a_throw_chara;
		}

		/// <summary>
		/// イベント開始時処理
		/// </summary>
		public override void onStartupEvent() {
			this.AddEventChara(_throw_chara);
		}

		/// <summary>
		/// ユーザ選択開始
		/// </summary>
		public override void StartupUserInput() {
			// ボールの出た所のタッチラインに立つ
			_league.ResetStopCntCharaAll();
			// Only y is forced onto the line; x keeps the ball's current x, and the ball is then
			// given to the thrower.
			_throw_chara.SetPos(new Vector2(_league.GetBallPos().x, _is_bottom ? 680.0f : 0.0f));
			_league.SetBallChara(_throw_chara);

			// 近い味方から選ぶ
			List<Chara> chara_list = new List<Chara>();
			for (int i = 0; i < PASS_CHARA_NUM; i++) {
				// Each pass excludes the characters already chosen plus the thrower, so the list
				// holds distinct characters in order of nearness. It stops early with fewer than
				// three when no one more is found.
				List<Chara> exclusion_list = new List<Chara>(chara_list);
				exclusion_list.Add(_throw_chara);
				Chara near_chara = _league.GetFind_NearChara_Pos(_throw_chara._pos, _throw_chara.IsEnemy(), exclusion_list.ToArray());
				if (near_chara == null) {
					break;
				}
				chara_list.Add(near_chara);
			}

			CmdUIMgr cmd_ui_mgr = _league.GetCmdUIMgr();
			CmdUIPanel_Pass panel = cmd_ui_mgr.GetFindPanel_AndPreStart<CmdUIPanel_Pass>();
			CmdUIPanel_Pass.AddSelectNodePassChara(cmd_ui_mgr, _throw_chara, chara_list, false);
			panel.SetStartParam_PassCharaList(chara_list);
			panel.SetStartParam_SetBackBtn(false);
			panel.Start(_throw_chara);

			// Either the command is picked automatically, or the input demo for this side of the
			// line plays while the player chooses.
			if (_league.IsInputAutoSelect(_throw_chara)) {
				cmd_ui_mgr.ExeAutoSelect(_throw_chara, true);
			} else {
				_league.PlayInputDemo(_is_bottom ? "input_throwin_btm" : "input_throwin_top", _league.IsDemoRev(_throw_chara), new Chara[] { _throw_chara }, null);
			}
		}

		/// <summary>
		/// 処理実行
		/// </summary>
		public override void OnExeEvent() {
			CmdNode result_node = _league.GetCmdUIMgr().GetResultNode();
			_pass_chara = result_node.GetTargetPassChara();
			// When the result has no pass target, falls back to the nearest character found for
			// the thrower's side flag.
			if (_pass_chara == null) {
				_pass_chara = _league.GetFind_NearChara(_throw_chara, _throw_chara.IsEnemy());
			}

			// 投げるのはスタミナを使わない
			_throw_chara.SetCmdNode_UseStamina(new CmdNode_Pass("dummy", "スローイン", -1, _pass_chara, false, false));

			// Every character returned as able to intercept gets its own PassCut event, and all of
			// them are pushed before the PassEnd event for the receiver.
			Chara[] cut_chara_ary = _league.GetCreatePassCutCharaAry(_throw_chara, _pass_chara, false, this.GetEventParamCharaList().ToArray());
			for (int i = 0; i < cut_chara_ary.Length; i++) {
				_league.PushEvent(new EventNode_PassCut(false, false, _pass_chara), 0, cut_chara_ary[i], _throw_chara);
			}
			_league.PushEvent(new EventNode_PassEnd(0), 0, _pass_chara, _throw_chara);
		}

		/// <summary>
		/// 演出結果時処理
		/// </summary>
		public override void OnPlayResultDemo() {
			this._title = string.Format("{0}のスローイン", _throw_chara.GetName());
			LeagueDemoPlayer demo_player = this.CreateAddDemo(_is_bottom ? "throw_in_bottom" : "throw_in_top", _league.IsDemoRev(_throw_chara));
			demo_player.SetDemoTitle(this._title);
			demo_player.SetDemo_1P(_throw_chara);
		}
	}
}
