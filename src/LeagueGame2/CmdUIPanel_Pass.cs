/*
 * Shows one button per pass receiver, labelled with the receiver's name and stamina cost, and
 * hands the picked pass command to the command manager. The static helpers register one
 * CmdNode_Pass per receiver under ids from GetPassNodeId. onStart then looks up those same ids
 * through the overridable GetNodeId, so a receiver with no registered node gets no button.
 * Subclasses change only the panel object name and the id scheme. The setters must be called after
 * the panel's pre-start, because onPreStart turns the back button back on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LeagueGame2 {
	/// <summary>
	///  CmdUIPanel:パスのコマンド（パスを出す相手を選ぶ）
	/// </summary>
	public class CmdUIPanel_Pass : CmdUIPanel {
		protected List<Chara> _pass_chara_list;	//パスを出せる相手
		private bool _is_back_btn;					//戻るボタンを出すか

		public override void Startup(LeagueGame2 a_league, CmdUIMgr a_cmd_mgr) {
			base.Startup(a_league, a_cmd_mgr);
			_main_obj = CmdUIPanel_Offence.GetFindPanelObj(_league, GetPanelName());
		}

		/// <summary>
		/// パネルのオブジェクト名
		/// </summary>
		protected virtual string GetPanelName() {
			return "Pass";
		}

		/// <summary>
		/// 相手の選択肢のID
		/// </summary>
		protected virtual string GetNodeId(Chara a_pass_chara) {
			return GetPassNodeId(a_pass_chara, false);
		}

		/// <summary>
		/// パスの選択肢のID（"pass_"+相手のリーグマンID、パスアンドゴーは"pass_and_go_"+）
		/// </summary>
		public static string GetPassNodeId(Chara a_pass_chara, bool a_is_pass_and_go) {
			// Example: a receiver whose league-man id is 12 gives "pass_12", or "pass_and_go_12"
			// for pass and go. onStart must build the same string to find the node.
			return (a_is_pass_and_go ? "pass_and_go_" : "pass_") + a_pass_chara.GetCharaData().GetLeagueManId();
		}

		/// <summary>
		/// パスの消費スタミナ
		/// </summary>
		public static int GetUseStamina(Chara a_chara, bool a_is_pass_and_go) {
			// The base cost is 40 for pass and go and 20 for a plain pass; GetCalcUseStamina turns
			// it into this passer's actual cost.
			return a_chara.GetCalcUseStamina(a_is_pass_and_go ? 40 : 20);
		}

		/// <summary>
		/// 相手ごとにパスの選択肢を登録する
		/// </summary>
		public static void AddSelectNodePassChara(CmdUIMgr a_cmd_mgr, Chara a_chara, List<Chara> a_pass_chara_list, bool a_is_pass_and_go) {
			// The cost depends only on the passer, so it is computed once and shared by every
			// receiver's node.
			int use_stamina = GetUseStamina(a_chara, a_is_pass_and_go);
			foreach (Chara pass_chara in a_pass_chara_list) {
				a_cmd_mgr.AddSelectNode(new CmdNode_Pass(GetPassNodeId(pass_chara, a_is_pass_and_go), pass_chara.GetName(), use_stamina, pass_chara, false, a_is_pass_and_go));
			}
		}

		public void SetStartParam_PassCharaList(List<Chara> a_pass_chara_list) {
			_pass_chara_list = a_pass_chara_list;
		}

		public void SetStartParam_SetBackBtn(bool a_is_back_btn) {
			_is_back_btn = a_is_back_btn;
		}

		protected override void onPreStart() {
			// Resets to shown on each opening; a caller that wants it hidden calls
			// SetStartParam_SetBackBtn after this.
			_is_back_btn = true;
		}

		protected override void onStart() {
			_main_obj.SetActive(true);
			Common.SetActive_OneChild(_main_obj, false);

			//相手ごとのボタン（名前と消費スタミナ）
			int idx = 1;
			// idx counts only the buttons actually filled, so PassButton1, PassButton2 and so on
			// are used in order with no gaps even when receivers are skipped.
			foreach (Chara pass_chara in _pass_chara_list) {
				CmdNode node = _cmd_mgr.GetSelectNode(GetNodeId(pass_chara));
				// A receiver without a registered node gets no button and uses up no button slot.
				if (node == null) {
					continue;
				}
				GameObject btn_obj = Common.GetFindGameObj_formPath(_main_obj, "PassButton" + idx);
				Common.SetFindTextVal(btn_obj, "text_name", pass_chara.GetName());
				CmdUIUtil.SetBtnStamina(btn_obj, node.GetUseVal());
				LeagueUtil.CreateButtonAction(btn_obj, "se_0001").SetActionFunction(delegate() {
					// The node is recorded as the result before the panel disables itself.
					_cmd_mgr.SetResultNode(node);
					SetEnable(false);
				});
				btn_obj.SetActive(true);
				idx++;
			}

			GameObject back_obj = Common.GetFindGameObj_formPath(_main_obj, "BackButton");
			LeagueUtil.CreateButtonAction(back_obj, "se_0001").SetActionFunction(MovePrevPanel);
			back_obj.SetActive(_is_back_btn);
		}
	}
}
