/*
 * Half-time substitution screen. The match calls SetMatchMember before the scene loads, filling
 * static lists that outlive a trip to the shop. InitScene then either keeps the edited lineup
 * (when the shop flag is set) or resets to the start-of-half-time lineup. ChangeDeck and the reset
 * button push commands onto an UndoRedoStack, while ExeSwapDeckChara and ExeUndoResetDeck are the
 * public steps that change the lists and redraw. PopChangeQuery later turns the field players who
 * came from the starting bench into the request payload and clears _deck_data.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLib;
using Deck2;

namespace Team
{
	/// <summary>
	/// ハーフタイム編成のマネージャ
	/// 前半の終わりの試合のメンバー（試合が渡す）のフィールドの選手をまだ出ていないベンチと交代する（前半の交代と合わせて3回まで）。リセット・元に戻す/やり直すができる
	/// ショップへ行って戻っても交代はそのまま。交代は後半の開始で送り、後半のキックオフで行う（試合のメンバー交代の回数に入る）
	/// </summary>
	public class HarfTimeEditManager : CommonManager
	{
		/// <summary>
		/// Compared with _change_cnt, which starts at the first-half substitution count; one
		/// first-half sub leaves 2.
		/// </summary>
		public const int CHANGE_MAX = 3;	// 交代できる回数

		[SerializeField] private TeamStartingMember _starting_member = null;
		[SerializeField] private HarfTimeBenchDetail _bench_detail = null;		// 右側のベンチ（交代ボタン）
		[SerializeField] private GameObject _formation_pos_root = null;
		[SerializeField] private CharaDetailWindow _chara_detail_window = null;
		[SerializeField] private TextUnit _text_change_cnt = null;				// 残りの交代回数
		[SerializeField] private ButtonAction _btn_reset = null;
		[SerializeField] private ButtonAction _btn_undo = null;
		[SerializeField] private ButtonAction _btn_redo = null;

		// ショップから戻っても残る
		private static bool _jump_shop_flg = false;
		/// <summary>
		/// Indices 0–10 are the starters. A member's index minus 11 is its bench number, which is
		/// used both to spot first-half subs (index 11 or more) and in PopChangeQuery.
		/// </summary>
		private static List<StdChara.CharaDataEx> _member_data;		// 試合の味方（デッキの並び：スタメン11人、ベンチ）
		private static List<StdChara.CharaDataEx> _start_deck_data;
		private static List<StdChara.CharaDataEx> _start_bench_data;
		private static List<StdChara.CharaDataEx> _deck_data;
		private static List<StdChara.CharaDataEx> _bench_data;
		/// <summary>
		/// One flag per field slot, true when that slot's player was swapped in during this half
		/// time; it drives the circle markers.
		/// </summary>
		private static List<bool> _change_flg_list;
		private static int _change_cnt;
		private static int _formation_id;

		/// <summary>
		/// -1 means no starter is selected.
		/// </summary>
		private int _swap_deck_num = -1;		// 交代するスタメン
		private bool _swap_bench_flg = false;
		private Dictionary<string, int> _affiliation_position_index = new Dictionary<string, int>();
		private UndoRedoStack _undo_redo;

		public override void InitScene()
		{
			_undo_redo = new UndoRedoStack(_btn_undo, _btn_redo);
			// The flag is read and cleared first, so only the first load after returning from the
			// shop keeps the edited lineup.
			bool is_back = _jump_shop_flg;
			_jump_shop_flg = false;
			_starting_member.SetStartingMemberHarfTime(this, _deck_data);
			_bench_detail.SetBenchMember(_bench_data);
			if (is_back)
			{
				UpdateMember();
			}
			else
			{
				ExeResetDeckData();
			}
			HideRightDetail();

			// Reset is undoable; the lambda hands the command the lineup, count and flags as they
			// are at tap time.
			_btn_reset.SetActionFunction(() => _undo_redo.Exe(new UndoRedoCommand.HarfTimeResetDeck(this, _deck_data, _bench_data, _change_cnt, _change_flg_list)));
		}

		/// <summary>
		/// 前半の終わりに試合が渡すメンバー（ハーフタイムを読み込む前）：試合の味方（デッキの並び）、フィールドにいる選手（デッキの並び、前半の交代を反映）、フォーメーション
		/// ベンチはまだ出ていない選手（4人まで）
		/// </summary>
		public static void SetMatchMember(List<StdChara.CharaDataEx> a_member_data, List<StdChara.CharaDataEx> a_deck_data, int a_formation_id)
		{
			_member_data = a_member_data;
			_formation_id = a_formation_id;
			// The start and working lists are the same object here; the reset in InitScene copies
			// them into new lists, so later swaps leave the start lists untouched.
			_start_deck_data = _deck_data = a_deck_data;
			// With 15 members this takes at most 4 entries from index 11; anyone among them
			// already in a_deck_data (subbed in during the first half) is dropped.
			_start_bench_data = _bench_data = a_member_data.GetRange(11, Mathf.Min(a_member_data.Count - 11, HarfTimeBenchDetail.BENCH_MAX)).FindAll(data => !a_deck_data.Contains(data));
		}

		/// <summary>
		/// 後半の開始（exe_start_league_continue.php）で送る交代：フィールドの番号（試合ではデッキの並びの逆）ごとに、ベンチの何番目と代わるかの予約。送ったら消す
		/// </summary>
		public static Dictionary<string, object> PopChangeQuery()
		{
			// Returns an empty query when no lineup is pending, for example on a second call,
			// because this method clears _deck_data.
			Dictionary<string, object> query = new Dictionary<string, object>();
			if (_deck_data == null)
			{
				return query;
			}
			Dictionary<string, object> change = new Dictionary<string, object>();
			for (int i = 0; i < _deck_data.Count; ++i)
			{
				// _index is the bench number (member index minus 11) and _field_index counts slots
				// from the other end; with 11 slots, slot 0 becomes 10.
				LeagueGame2.MemberChange.ChangeData data = new LeagueGame2.MemberChange.ChangeData { _state = LeagueGame2.MemberChange.STATE.RESERVE, _index = _member_data.IndexOf(_deck_data[i]) - 11, _field_index = _deck_data.Count - 1 - i };
				// Only players from the start-of-half-time bench are sent; unmoved starters and
				// first-half subs are skipped.
				if (_start_bench_data.Contains(_deck_data[i]))
				{
					change[data._field_index.ToString()] = data.CreateMetaObj();
				}
			}
			// The change map is written as a JSON string under "member_change", even when it is
			// empty.
			query.Add("member_change", Common.ConvertObjectToJsonStr(change));
			_deck_data = null;
			return query;
		}

		#region 取得
		public int GetFormationId() { return _formation_id; }
		public Dictionary<int, FormationMasterData.NODE> GetFormationDataAll() { return GameMgr.GetInstance().GetFormationDataAry(); }
		public GameObject GetFormationPosRootData() { return _formation_pos_root; }
		public void SetAffiliationPositionIndex(string a_global_man_id, int a_index) { _affiliation_position_index[a_global_man_id] = a_index; }

		public int GetAffiliationPositionIndex(string a_global_man_id)
		{
			int index;
			// -1 when the id was never registered.
			return _affiliation_position_index.TryGetValue(a_global_man_id, out index) ? index : -1;
		}

		/// <summary>
		/// スタミナの最大値（a_include_bench:ベンチからも探す）
		/// </summary>
		public int GetMaxStamina(string a_global_man_id, bool a_include_bench)
		{
			// Field players are searched first, then the bench if asked; returns 0 when the id
			// isn't found.
			List<StdChara.CharaDataEx> list = new List<StdChara.CharaDataEx>(_deck_data);
			if (a_include_bench)
			{
				list.AddRange(_bench_data);
			}
			StdChara.CharaDataEx chara_data = list.Find(data => data.GetGlobalManId() == a_global_man_id);
			return chara_data != null ? chara_data.GetParamMax((int)StdChara.PARAM_TYPE.PARAM_STAMINA) : 0;
		}
		#endregion

		#region 選択
		public void SetSwapDeckNum(int a_num) { _swap_deck_num = a_num; }
		public void SetSwapBenchFlg(bool a_is_bench) { _swap_bench_flg = a_is_bench; }
		public void SetChangeCnt(int a_cnt) { _change_cnt = a_cnt; }
		public void SetJumpShopFlg(bool a_flg) { _jump_shop_flg = a_flg; }

		/// <summary>
		/// 交代するスタメンを選び、右にベンチを出す
		/// </summary>
		public void SelectMember(int a_deck_num)
		{
			SetSwapDeckNum(a_deck_num);
			SetSwapBenchFlg(false);
			_starting_member.SetSelectCursorHarfTime(a_deck_num, false);
			_bench_detail.gameObject.SetActive(true);
			SetSelectDetail();
		}

		/// <summary>
		/// ベンチに選択中のスタメンのポジションの適性を出す
		/// </summary>
		public void SetSelectDetail()
		{
			// Passes null when no starter is selected or the selection is a bench slot.
			_bench_detail.SetPositionMaching(_swap_deck_num != -1 && !_swap_bench_flg ? _deck_data[_swap_deck_num] : null);
		}

		public void HideRightDetail()
		{
			SetSwapDeckNum(-1);
			_starting_member.SetSelectCursorHarfTime(-1, false);
			_bench_detail.gameObject.SetActive(false);
		}

		public void ShowCharaDetailWindow(StdChara.CharaDataEx a_chara_data)
		{
			_chara_detail_window.OpenDetailWindow(this, a_chara_data, CharaDetailWindow.DETAIL_TYPE.STATUS, -1, null, true);
		}
		#endregion

		#region 交代
		/// <summary>
		/// ベンチのa_deck_num番目を選択中のスタメンと交代する（残り回数が無ければ、前半に交代で入った選手の位置ならできない）
		/// </summary>
		public void ChangeDeck(StdChara.CharaDataEx a_chara_data, int a_deck_num)
		{
			// Rejected with an error sound when no starter is selected, a bench slot is selected,
			// the limit is reached, or the slot's player at the start of half time came in during
			// the first half.
			if (_swap_deck_num == -1 || _swap_bench_flg || _change_cnt >= CHANGE_MAX || _member_data.IndexOf(_start_deck_data[_swap_deck_num]) >= 11)
			{
				AudioManager.PlaySe("se_0008");
				return;
			}
			int before_cnt = _change_cnt;
			// The count is raised before the command runs; the command gets both the old and the
			// new count.
			SetChangeCnt(before_cnt + 1);
			_undo_redo.Exe(new UndoRedoCommand.SetDeckHarfTimeUndoRedo(this, a_deck_num, true, _swap_deck_num, false, before_cnt, before_cnt + 1));
		}

		/// <summary>
		/// a_num番目と選択中の位置を入れ替える（a_is_undo:交代を取り消す）
		/// </summary>
		public void ExeSwapDeckChara(int a_num, bool a_is_bench, bool a_is_undo)
		{
			// a_num indexes list and _swap_deck_num indexes swap_list; the two entries trade
			// places.
			List<StdChara.CharaDataEx> list = a_is_bench ? _bench_data : _deck_data;
			List<StdChara.CharaDataEx> swap_list = _swap_bench_flg ? _bench_data : _deck_data;
			StdChara.CharaDataEx chara_data = list[a_num];
			list[a_num] = swap_list[_swap_deck_num];
			swap_list[_swap_deck_num] = chara_data;
			// The field slot is _swap_deck_num when a_num is a bench index, otherwise a_num. Undo
			// writes false, so undoing a swap into slot 3 clears the circle at 3.
			_change_flg_list[a_is_bench ? _swap_deck_num : a_num] = !a_is_undo;
			UpdateMember();
		}

		/// <summary>
		/// ハーフタイム開始時のメンバーに戻す（前半の交代の回数は残る）
		/// </summary>
		public void ExeResetDeckData()
		{
			// The count restarts at the number of start-of-half-time field players with member
			// index 11 or more, so two first-half subs leave 1 change; all flags start false.
			ExeUndoResetDeck(_start_deck_data, _start_bench_data, _start_deck_data.FindAll(data => _member_data.IndexOf(data) >= 11).Count, _start_deck_data.ConvertAll(data => false));
		}

		public void ExeUndoResetDeck(List<StdChara.CharaDataEx> a_deck_data, List<StdChara.CharaDataEx> a_bench_data, int a_change_cnt, List<bool> a_change_flg_list)
		{
			// Copies, so later swaps never change the caller's lists, including the start lists.
			_deck_data = new List<StdChara.CharaDataEx>(a_deck_data);
			_bench_data = new List<StdChara.CharaDataEx>(a_bench_data);
			_change_cnt = a_change_cnt;
			_change_flg_list = new List<bool>(a_change_flg_list);
			UpdateMember();
		}

		/// <summary>
		/// アイコン・ベンチ・残り回数を今のメンバーにする
		/// </summary>
		private void UpdateMember()
		{
			for (int i = 0; i < _deck_data.Count; ++i)
			{
				_starting_member.SetMemberDetailHarfTime(_deck_data[i], i);
				_starting_member.SetSelectCircleHarfTime(i, _change_flg_list[i]);
				int index = GetAffiliationPositionIndex(_deck_data[i].GetGlobalManId());
				// The position index maps to a group: 9 gives group 3, otherwise index/3, so 4
				// gives 1 and 7 gives 2; an unregistered player (-1) gives group 0.
				_starting_member.SetAffiliationPosition(i, index == 9 ? 3 : index / 3, index);
			}
			for (int i = 0; i < _bench_data.Count; ++i)
			{
				_bench_detail.SetBenchMemberOne(_bench_data[i], i);
			}
			// Shows the remaining changes; a count of 1 shows 2.
			_text_change_cnt.SetText((CHANGE_MAX - _change_cnt).ToString());
			SetSelectDetail();
		}
		#endregion
	}
}
