/*
 * Team edit screen over the decks held by GameMgr. InitScene builds the character and formation
 * lists once and wires the mode buttons, each of which sets _edit_mode and shows one right-hand
 * panel. Each edit (drag or tap swap, inserting from the list, auto edit) is pushed as an
 * UndoRedoStack command built with this manager, while the Exe methods change the current deck's
 * lists in place and redraw the icons. The icons set the selection, swap target and drag-hover
 * slot through the setters; ResetDeckStat drops the history when the deck changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLib;
using Deck2;

namespace Team
{
	/// <summary>
	/// チーム編成のマネージャ
	/// 6つのデッキのメンバー入れ替え・一覧からの加入・フォーメーション変更・自動編成と、その元に戻す/やり直す
	/// デッキはゲームマネージャのもの（保存の通信は無く、試合の参加時に送る）
	/// </summary>
	public class TeamSelectManager : CommonManager
	{
		#region 定義
		public enum Mode
		{
			NONE,			// 通常（右に選択キャラの詳細）
			TEAMEDIT,		// 一覧・フォーメーション・自動編成（戻るボタンで通常へ）
			SETPOSITION,	// ポジション入れ替え
		}

		public enum SELECT_DECK_TYPE
		{
			DECK,
			STAMEN,		// スタメン
			BENCH,		// ベンチ
		}

		private const int MEMBER_NUM = 11;

		// 自動編成の種類（重視するパラメータ）
		private static readonly List<IDictionary> AUTO_EDIT_DATA = new List<IDictionary>()
		{
			new Hashtable() { { "edit_id", 1 }, { "name", "綜合能力" }, { "text_info", "以綜合能力高的選手編成隊伍" } },
			new Hashtable() { { "edit_id", 2 }, { "name", "射門" }, { "text_info", "以射門高的選手編成隊伍" } },
			new Hashtable() { { "edit_id", 3 }, { "name", "盤球" }, { "text_info", "以盤球高的選手編成隊伍" } },
			new Hashtable() { { "edit_id", 4 }, { "name", "傳球" }, { "text_info", "以傳球高的選手編成隊伍" } },
			new Hashtable() { { "edit_id", 5 }, { "name", "技術" }, { "text_info", "以技術高的選手編成隊伍" } },
		};
		#endregion

		#region メンバ変数
		[SerializeField] private TeamEditChange _team_edit_change = null;
		[SerializeField] private TeamRightDetail _right_detail = null;				// 通常時の右側
		[SerializeField] private TeamPositionChange _position_change = null;		// ポジション入れ替え時の右側
		[SerializeField] private GameObject _chara_list = null;						// キャラ一覧（TeamCharaListDetailの親）
		[SerializeField] private GameObject _formation_list = null;					// フォーメーション一覧（FormationListDetailの親）
		[SerializeField] private AutoEditList _auto_edit_list = null;				// 自動編成ボタン
		[SerializeField] private CharaDetailWindow _chara_detail_window = null;
		[SerializeField] private ButtonAction _btn_team_edit = null;				// メンバー変更
		[SerializeField] private ButtonAction _btn_position_change = null;			// ポジション入れ替え
		[SerializeField] private ButtonAction _btn_formation = null;				// フォーメーション
		[SerializeField] private ButtonAction _btn_auto_edit = null;				// 自動編成
		[SerializeField] private ButtonAction _btn_undo = null;
		[SerializeField] private ButtonAction _btn_redo = null;

		private Mode _edit_mode = Mode.NONE;
		private SELECT_DECK_TYPE _select_deck_type = SELECT_DECK_TYPE.STAMEN;
		/// <summary>
		/// -1 means nothing is selected; otherwise it indexes the starter or bench list according
		/// to _select_deck_type.
		/// </summary>
		private int _select_member_num = -1;			// 選択中の位置
		/// <summary>
		/// Read by ExeSwapDeckChara as the other side of a swap, together with
		/// _change_chara_is_bench.
		/// </summary>
		private int _change_chara_deck_num = -1;		// 入れ替え相手の位置
		private bool _change_chara_is_bench = false;
		/// <summary>
		/// Set by the icons while dragging; UpdateAfter turns it into the swap target and resets it
		/// to -1.
		/// </summary>
		private int _swap_deck_num = -1;				// ドラッグ中に上にある位置
		private bool _swap_bench_flg = false;

		private UndoRedoStack _undo_redo;

		// デッキID → キャラ管理ID → 所属ポジション / ポジション番号
		private Dictionary<int, Dictionary<int, int>> _affiliation_position = new Dictionary<int, Dictionary<int, int>>();
		/// <summary>
		/// Keyed by deck id and then character id; GetDeckValue returns -1 for any missing key.
		/// </summary>
		private Dictionary<int, Dictionary<int, int>> _affiliation_position_index = new Dictionary<int, Dictionary<int, int>>();

		private List<TeamCharaListDetail> _chara_list_detail = new List<TeamCharaListDetail>();
		private List<FormationListDetail> _formation_list_detail = new List<FormationListDetail>();
		#endregion

		#region シーン
		public override void InitScene()
		{
			_undo_redo = new UndoRedoStack(_btn_undo, _btn_redo);
			_right_detail.Init();
			_team_edit_change.InitDeckData(GameMgr.GetInstance().GetDeckDataAry());

			// キャラ一覧
			int[] man_id_list = StdChara.SortCharaData(StdChara.SORT.RARITY_DESC, StdChara._list_filter, null);
			// Entries are created in rarity-descending order after the list filter, and each gets
			// its position i.
			for (int i = 0; i < man_id_list.Length; ++i)
			{
				TeamCharaListDetail detail = CreateListUnit<TeamCharaListDetail>("Prefabs/Team/TeamCharaListDetail", _chara_list);
				detail.SetCharaDetail(man_id_list[i], i);
				_chara_list_detail.Add(detail);
			}
			// フォーメーション一覧
			foreach (FormationMasterData.NODE formation in GetFormationDataAll().Values)
			{
				FormationListDetail detail = CreateListUnit<FormationListDetail>("Prefabs/Team/FormationListDetail", _formation_list);
				detail.SetFormationDetail(formation);
				_formation_list_detail.Add(detail);
			}
			_auto_edit_list.SetBtnAutoEdit(AUTO_EDIT_DATA);

			// Member change also refreshes the right side for the current selection, which in
			// TEAMEDIT updates every list entry's aptitude for the selected slot.
			_btn_team_edit.SetActionFunction(() => { SetEditMode(Mode.TEAMEDIT); ShowPanel(_chara_list); SetSelectDetail(); });
			_btn_formation.SetActionFunction(() => { SetEditMode(Mode.TEAMEDIT); ShowPanel(_formation_list); });
			_btn_auto_edit.SetActionFunction(() => { SetEditMode(Mode.TEAMEDIT); ShowPanel(_auto_edit_list.gameObject); });
			_btn_position_change.SetActionFunction(() => {
				// Position swap opens with an empty comparison panel.
				SetEditMode(Mode.SETPOSITION);
				ShowPanel(_position_change.gameObject);
				_position_change.SetEmptyCharaDetail();
			});
			// The screen starts with only the normal detail panel showing.
			ShowPanel(_right_detail.gameObject);
		}

		public override void UpdateAfter()
		{
			// 選択中のキャラを押したまま別のキャラの上で離したら入れ替える
			if (Input.GetMouseButtonUp(0) && _swap_deck_num != -1 && _select_member_num != -1 && (_swap_deck_num != _select_member_num || _swap_bench_flg != GetSelectIsBench()))
			{
				// Runs on release over a slot that differs by index or by list, so releasing over
				// bench 0 while starter 0 is selected still swaps. The hover slot becomes the swap
				// target, then is cleared so one release swaps once.
				SetChangeCharaDeckNum(_swap_deck_num);
				SetChangeCharaIsBench(_swap_bench_flg);
				SwapDeckChara(_select_member_num, GetSelectIsBench(), false);
				_swap_deck_num = -1;
			}
		}

		private T CreateListUnit<T>(string a_prefab, GameObject a_parent) where T : Component
		{
			GameObject obj = Instantiate(Resources.Load(a_prefab)) as GameObject;
			// worldPositionStays false keeps the prefab's local layout under the list parent.
			obj.transform.SetParent(a_parent.transform, false);
			return obj.GetComponent<T>();
		}

		/// <summary>
		/// 右側に出すものを切り替える
		/// </summary>
		private void ShowPanel(GameObject a_panel)
		{
			// Exactly the given panel is active; null hides all five.
			foreach (GameObject panel in new GameObject[] { _right_detail.gameObject, _position_change.gameObject, _chara_list, _formation_list, _auto_edit_list.gameObject })
			{
				panel.SetActive(panel == a_panel);
			}
		}
		#endregion

		#region 状態
		public Mode GetEditMode() { return _edit_mode; }
		public void SetEditMode(Mode a_mode) { _edit_mode = a_mode; }

		public SELECT_DECK_TYPE GetSelectDeckType() { return _select_deck_type; }
		public void SetSelectDeckType(SELECT_DECK_TYPE a_type) { _select_deck_type = a_type; }
		/// <summary>
		/// Only BENCH counts as bench; DECK and STAMEN both mean the starters.
		/// </summary>
		public bool GetSelectIsBench() { return _select_deck_type == SELECT_DECK_TYPE.BENCH; }

		public int GetSelectMemberNum() { return _select_member_num; }

		/// <summary>
		/// 選択中の位置（a_is_touch:タップで選んだ。アイコン側では鳴らさない音をここで鳴らす）
		/// </summary>
		public void SetSelectMemberNum(int a_num = -1, bool a_is_touch = false)
		{
			_select_member_num = a_num;
			if (a_is_touch)
			{
				AudioManager.PlaySe("se_0001");
			}
		}

		public void SetSelectDeckCursor(int a_num = -1, bool a_is_bench = false, int a_select_num = -1, bool a_select_is_bench = false)
		{
			_team_edit_change.SetSelectCursor(a_num, a_is_bench, a_select_num, a_select_is_bench);
		}

		public void SetChangeCharaDeckNum(int a_num) { _change_chara_deck_num = a_num; }
		public void SetChangeCharaIsBench(bool a_is_bench) { _change_chara_is_bench = a_is_bench; }
		public void SetSwapDeckNum(int a_num) { _swap_deck_num = a_num; }
		public void SetSwapBenchFlg(bool a_is_bench) { _swap_bench_flg = a_is_bench; }

		/// <summary>
		/// ドラッグ中か（選択中のキャラを押している）
		/// </summary>
		public bool GetDragStatus()
		{
			// A drag is a selection plus the left button held down.
			return _select_member_num != -1 && Input.GetMouseButton(0);
		}

		public int GetNowDeckNum() { return _team_edit_change.GetSelectDeckId(); }

		private DeckData GetNowDeck() { return GameMgr.GetInstance().GetDeckData(GetNowDeckNum()); }

		private List<int> GetDeckList(DeckData a_deck, bool a_is_bench) { return a_is_bench ? a_deck._bench_list : a_deck._member_list; }

		/// <summary>
		/// 選択中の種類（スタメン/ベンチ）のa_deck_num番目のキャラ
		/// </summary>
		public StdChara.CharaDataEx GetDeckCharaDataFromDeckNum(int a_deck_num)
		{
			List<int> list = GetDeckList(GetNowDeck(), GetSelectIsBench());
			// Out-of-range slots, including -1 for no selection, give null, and callers skip the
			// display for them.
			if (a_deck_num < 0 || a_deck_num >= list.Count)
			{
				return null;
			}
			return GameMgr.GetInstance().GetCharaData(list[a_deck_num]);
		}

		/// <summary>
		/// デッキを切り替えた：選択と元に戻す履歴を捨てて先頭のキャラを選ぶ
		/// </summary>
		public void ResetDeckStat()
		{
			// History is cleared before the top starter is selected for the new deck.
			_undo_redo.Clear();
			SetDeckTopChara();
		}
		#endregion

		#region ポジション
		public void SetAffiliationPosition(int a_deck_id, int a_man_id, int a_position) { SetDeckValue(_affiliation_position, a_deck_id, a_man_id, a_position); }
		public void SetAffiliationPositionIndex(int a_deck_id, int a_man_id, int a_index) { SetDeckValue(_affiliation_position_index, a_deck_id, a_man_id, a_index); }
		public int GetAffiliationPosition(int a_man_id) { return GetDeckValue(_affiliation_position, GetNowDeckNum(), a_man_id); }

		private static void SetDeckValue(Dictionary<int, Dictionary<int, int>> a_dic, int a_deck_id, int a_man_id, int a_value)
		{
			// Creates a deck's inner map on its first write.
			if (!a_dic.ContainsKey(a_deck_id))
			{
				a_dic[a_deck_id] = new Dictionary<int, int>();
			}
			a_dic[a_deck_id][a_man_id] = a_value;
		}

		private static int GetDeckValue(Dictionary<int, Dictionary<int, int>> a_dic, int a_deck_id, int a_man_id)
		{
			int value;
			return a_dic.ContainsKey(a_deck_id) && a_dic[a_deck_id].TryGetValue(a_man_id, out value) ? value : -1;
		}

		/// <summary>
		/// 選択中の位置のポジション番号（0～、ベンチは-1）
		/// </summary>
		private int GetSelectPositionIndex()
		{
			// Bench selections and no selection give -1.
			if (GetSelectIsBench() || _select_member_num < 0)
			{
				return -1;
			}
			// Drops the first eight characters of the slot's position id and parses the rest as a
			// 1-based number, so a trailing "3" gives index 2.
			return int.Parse(GetFormationDataFromUserDeckDataList(GetNowDeckNum())._postion_id_ary[_select_member_num].Substring(8)) - 1;
		}
		#endregion

		#region 右側の表示
		public void ShowRightCharaDetail(StdChara.CharaDataEx a_chara_data, int a_position)
		{
			if (a_chara_data == null)
			{
				return;
			}
			// SETPOSITION shows the character alone in the comparison panel. TEAMEDIT updates
			// every list entry against the selected slot's position. NONE shows the normal detail.
			switch (_edit_mode)
			{
			case Mode.SETPOSITION:
				_position_change.SetDetailPositionChange(a_chara_data, null);
				break;
			case Mode.TEAMEDIT:
				foreach (TeamCharaListDetail detail in _chara_list_detail)
				{
					detail.SetPositionMaching(GetSelectPositionIndex());
				}
				break;
			default:
				_right_detail.ShowRightUnderCharaDetail(a_chara_data);
				break;
			}
		}

		/// <summary>
		/// 選択中の位置のキャラで右側を更新
		/// </summary>
		public void SetSelectDetail()
		{
			StdChara.CharaDataEx chara_data = GetDeckCharaDataFromDeckNum(_select_member_num);
			// Nothing happens when the selected slot is empty or out of range.
			if (chara_data != null)
			{
				ShowRightCharaDetail(chara_data, GetAffiliationPosition(chara_data._man_id));
			}
		}

		public void SetRightCharaDetailView(bool a_view)
		{
			// Only acts in normal mode, so the list panels are never covered.
			if (_edit_mode == Mode.NONE)
			{
				_right_detail.gameObject.SetActive(a_view);
			}
		}

		public void SetChangeCharaDetail(StdChara.CharaDataEx a_chara_data)
		{
			// The selected slot's character is the first side and a_chara_data the one it is
			// compared with.
			_position_change.SetDetailPositionChange(GetDeckCharaDataFromDeckNum(_select_member_num), a_chara_data);
		}

		/// <summary>
		/// 右側の一覧類を閉じる（a_reset_select:選択も解除）
		/// </summary>
		public void HideRightDetail(bool a_reset_select)
		{
			ShowPanel(null);
			if (a_reset_select)
			{
				SetSelectMemberNum();
				SetSelectDeckCursor();
			}
		}

		public void ShowRight() { _right_detail.gameObject.SetActive(true); }
		public void ShowRightUnderNavi() { _right_detail.ShowRightUnderNavi(); }

		public void ShowCharaDetailWindow(StdChara.CharaDataEx a_chara_data)
		{
			if (a_chara_data == null)
			{
				return;
			}
			// -1 when no position index is recorded for this deck and character.
			int index = GetDeckValue(_affiliation_position_index, GetNowDeckNum(), a_chara_data._man_id);
			_chara_detail_window.OpenDetailWindow(this, a_chara_data, CharaDetailWindow.DETAIL_TYPE.STATUS, index);
		}

		/// <summary>
		/// チーム対抗戦のボーナス表示（チーム編成では対抗戦のチームが決まっていないので出さない）
		/// </summary>
		public static void SetIcon_TeamBtlBonus(ref ObjectIcon a_icon, CommonManager a_mgr, StdChara.CharaDataEx a_chara_data)
		{
			// Hides the child at that path if the icon has one; nothing else is changed.
			GameObject bonus = Common.GetFindGameObj_formPath(a_icon.gameObject, "bouns_pointUp");
			if (bonus != null)
			{
				bonus.SetActive(false);
			}
		}
		#endregion

		#region 入れ替え
		/// <summary>
		/// a_num番目と入れ替え相手を入れ替える（元に戻せる）
		/// </summary>
		public void SwapDeckChara(int a_num, bool a_is_bench, bool a_is_position_change)
		{
			// The current swap target is passed by value, so later selection changes don't affect
			// this command.
			_undo_redo.Exe(new UndoRedoCommand.SetDeckUndoRedo(this, a_num, a_is_bench, _change_chara_deck_num, _change_chara_is_bench, a_is_position_change));
		}

		public void ExeSwapDeckChara(int a_num, bool a_is_bench, bool a_is_position_change)
		{
			DeckData deck = GetNowDeck();
			List<int> list = GetDeckList(deck, a_is_bench);
			// Both sides may be the same list, for example two starters trading places.
			List<int> change_list = GetDeckList(deck, _change_chara_is_bench);
			int change_num = _change_chara_deck_num;
			// If either side is out of range nothing is swapped, but the comparison panel is still
			// cleared; a swap target of -1 swaps nothing.
			if (a_num >= 0 && a_num < list.Count && change_num >= 0 && change_num < change_list.Count)
			{
				int man_id = list[a_num];
				list[a_num] = change_list[change_num];
				change_list[change_num] = man_id;
				UpdateDeckIcon(a_num, a_is_bench);
				UpdateDeckIcon(change_num, _change_chara_is_bench);
			}
			// 選択を解除
			_position_change.SetEmptyCharaDetail();
		}

		/// <summary>
		/// 一覧のキャラを選択中の位置に入れる（元に戻せる）
		/// </summary>
		public void ChangeDeckChara(StdChara.CharaDataEx a_chara_data, int a_index)
		{
			if (_select_member_num == -1)
			{
				AudioManager.PlaySe("se_0008");
				return;
			}
			_undo_redo.Exe(new UndoRedoCommand.ListInDeckUndoRedo(this, a_chara_data, _select_member_num, a_index, _select_deck_type));
		}

		/// <summary>
		/// a_chara_dataをa_deck_num番目に入れる（デッキにいるキャラなら元の位置と入れ替え）
		/// </summary>
		public void ExeChangeDeckChara(StdChara.CharaDataEx a_chara_data, int a_index, int a_deck_num, SELECT_DECK_TYPE a_type)
		{
			DeckData deck = GetNowDeck();
			bool is_bench = a_type == SELECT_DECK_TYPE.BENCH;
			List<int> list = GetDeckList(deck, is_bench);
			// A null character stores -1 in the slot.
			int man_id = (a_chara_data != null) ? a_chara_data._man_id : -1;
			// If the character already sits in either list, its old slot takes the target slot's
			// current player, so the insert becomes a swap; moving starter 5 into bench 2 puts
			// bench 2's player at starter 5. This must read the target before the assignment that
			// follows.
			foreach (bool bench in new bool[] { false, true })
			{
				int now = GetDeckList(deck, bench).IndexOf(man_id);
				if (man_id != -1 && now != -1)
				{
					GetDeckList(deck, bench)[now] = list[a_deck_num];
					UpdateDeckIcon(now, bench);
				}
			}
			list[a_deck_num] = man_id;
			UpdateDeckIcon(a_deck_num, is_bench);
		}

		private void UpdateDeckIcon(int a_num, bool a_is_bench)
		{
			// Redraws the slot from its stored id after any change.
			StdChara.CharaDataEx chara_data = GameMgr.GetInstance().GetCharaData(GetDeckList(GetNowDeck(), a_is_bench)[a_num]);
			if (a_is_bench)
			{
				_team_edit_change.SetBenchDetail(chara_data, a_num, null, -1);
			}
			else
			{
				_team_edit_change.SetMemberDetail(chara_data, a_num, null, -1);
			}
		}
		#endregion

		#region 自動編成
		public void AutoDeck(int a_edit_id)
		{
			// The command is handed the current deck object along with the edit id.
			_undo_redo.Exe(new UndoRedoCommand.AutoEdit(this, a_edit_id, GetNowDeck()));
		}

		/// <summary>
		/// 選べるキャラ（ベンチを除く）を重視するパラメータ順に11人選び、各位置に適性の高い順に置く
		/// </summary>
		public void ExeAutoDeck(int a_edit_id)
		{
			DeckData deck = GetNowDeck();
			List<StdChara.CharaDataEx> chara_list = new List<StdChara.CharaDataEx>();
			// Candidates are selectable characters not on the bench; current starters stay
			// eligible.
			foreach (StdChara.CharaDataEx chara_data in GameMgr.GetInstance().GetCharaDataArray().Values)
			{
				if (IsSelectable(chara_data) && !deck._bench_list.Contains(chara_data._man_id))
				{
					chara_list.Add(chara_data);
				}
			}
			// Sorted by the chosen parameter, high to low, with ties ordered by ascending man id,
			// so the same data always gives the same order.
			chara_list.Sort((a, b) => GetAutoEditParam(b, a_edit_id) != GetAutoEditParam(a, a_edit_id) ? GetAutoEditParam(b, a_edit_id) - GetAutoEditParam(a, a_edit_id) : a._man_id - b._man_id);
			// With fewer than 11 candidates the deck is left unchanged.
			if (chara_list.Count < MEMBER_NUM)
			{
				return;
			}
			chara_list = chara_list.GetRange(0, MEMBER_NUM);

			FormationMasterData.NODE formation = GetFormationDataFromUserDeckDataList(deck._deck_id);
			// Greedy, slot by slot in formation order: the remaining candidate with the highest
			// aptitude for that position wins. Only a strictly greater value replaces the current
			// best, so with aptitudes 3, 5, 5 the first 5 (the higher-ranked one) is chosen.
			for (int i = 0; i < MEMBER_NUM; ++i)
			{
				string position = formation._postion_id_ary[i];
				StdChara.CharaDataEx best = chara_list[0];
				foreach (StdChara.CharaDataEx chara_data in chara_list)
				{
					if (GetProper(chara_data, position) > GetProper(best, position))
					{
						best = chara_data;
					}
				}
				// Only the starters are rewritten; the bench is untouched.
				deck._member_list[i] = best._man_id;
				chara_list.Remove(best);
			}
			SetSelectDeckData();
			SetDeckTopChara();
		}

		public void ExeUndoAutoDeck(List<int> a_member_list)
		{
			// Stores a copy, so the caller's snapshot list isn't changed by later edits.
			GetNowDeck()._member_list = new List<int>(a_member_list);
			SetSelectDeckData();
			SetDeckTopChara();
		}

		/// <summary>
		/// デッキに入れられるか（スタッフ・派遣中は不可）
		/// </summary>
		private static bool IsSelectable(StdChara.CharaDataEx a_chara_data)
		{
			// Excluded when _affiliation is 1, 2 or 3, or when _expedition_join is 1.
			return (a_chara_data._affiliation < 1 || a_chara_data._affiliation > 3) && a_chara_data._expedition_join != 1;
		}

		private static int GetAutoEditParam(StdChara.CharaDataEx a_chara_data, int a_edit_id)
		{
			Dictionary<int, int> param = a_chara_data._param;
			// Edit ids 2–5 pick one parameter; 1 and any other id use the sum of the four, e.g.
			// 10+20+30+40 = 100.
			switch (a_edit_id)
			{
			case 2: return param[(int)StdChara.PARAM_TYPE.PARAM_SHOOT];
			case 3: return param[(int)StdChara.PARAM_TYPE.PARAM_DRIBBLE];
			case 4: return param[(int)StdChara.PARAM_TYPE.PARAM_PASS];
			case 5: return param[(int)StdChara.PARAM_TYPE.PARAM_TECHNIC];
			default:
				return param[(int)StdChara.PARAM_TYPE.PARAM_SHOOT] + param[(int)StdChara.PARAM_TYPE.PARAM_DRIBBLE]
					+ param[(int)StdChara.PARAM_TYPE.PARAM_PASS] + param[(int)StdChara.PARAM_TYPE.PARAM_TECHNIC];
			}
		}

		private static int GetProper(StdChara.CharaDataEx a_chara_data, string a_position)
		{
			int proper;
			// A position with no aptitude entry counts as 0.
			return a_chara_data._proper.TryGetValue(a_position, out proper) ? proper : 0;
		}
		#endregion

		#region フォーメーション
		public Dictionary<int, FormationMasterData.NODE> GetFormationDataAll() { return GameMgr.GetInstance().GetFormationDataAry(); }
		public int GetFormationId() { return GetNowDeck()._formation_id; }
		public void SetFormationID(int a_formation_id) { GetNowDeck()._formation_id = a_formation_id; }
		public FormationReleaseData GetFormationReleaseData(int a_formation_id) { return GameMgr.GetInstance().GetFormationReleaseData(a_formation_id); }

		public FormationMasterData.NODE GetFormationDataFromUserDeckDataList(int a_deck_id)
		{
			// Uses the formation id stored on GameMgr's deck with that id.
			return GameMgr.GetInstance().GetFormationMasterData().GetFormationDataNode(GameMgr.GetInstance().GetDeckData(a_deck_id)._formation_id);
		}

		/// <summary>
		/// 選択中のデッキをフォーメーションに合わせて並べ直す
		/// </summary>
		public void SetSelectDeckData()
		{
			_team_edit_change.ChangeFormation(GetNowDeck());
		}

		/// <summary>
		/// 先頭のキャラを選ぶ
		/// </summary>
		public void SetDeckTopChara()
		{
			SetSelectDeckType(SELECT_DECK_TYPE.STAMEN);
			SetSelectMemberNum(0);
			SetSelectDeckCursor(0, false);
			SetSelectDetail();
		}

		/// <summary>
		/// 一覧で選んだフォーメーションにする
		/// </summary>
		public void UpdateFormationList(int a_formation_id)
		{
			// Sets the id, rearranges the deck, selects the top starter, then updates every
			// formation entry's selected state.
			SetFormationID(a_formation_id);
			SetSelectDeckData();
			SetDeckTopChara();
			foreach (FormationListDetail detail in _formation_list_detail)
			{
				detail.SetSelectFormationBtnStat(a_formation_id);
			}
		}
		#endregion
	}
}
