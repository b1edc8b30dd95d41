/*
 * Turns a deck into an ordered node list: starters in member-list order, then bench players, then
 * at most one rental player at the end. CreateList_fromDeckDataDictionary builds one per deck in
 * ascending deck id order using the game manager's character lookup. The captain is found through
 * a flag on each player's data, which CreateRandomCaptain rewrites for every node.
 * CreateDictionary turns the nodes back into id dictionaries to send, with starters and bench
 * keyed "0", "1" and onward in list order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameLib;

namespace League2Select
{
	/// <summary>
	/// リーグに出すデッキの選手1人（スタメンはポジション順、GKは10番目、その後にベンチ）
	/// </summary>
	public class League2DeckNode
	{
		/// <summary>
		/// For a rental this is the owner passed to SetRentalChara; otherwise the deck owner.
		/// </summary>
		private int						_owner_user_id;
		/// <summary>
		/// List position at creation: starters from 0, bench after them, the rental last.
		/// </summary>
		private int						_deck_index;
		private bool					_is_bench;
		private bool					_is_rental;
		private StdChara.CharaDataEx	_chara_data;

		public League2DeckNode(int a_owner_user_id, int a_deck_index, bool a_is_bench, bool a_is_rental, StdChara.CharaDataEx a_chara_data)
		{
			_owner_user_id	= a_owner_user_id;
			_deck_index		= a_deck_index;
			_is_bench		= a_is_bench;
			_is_rental		= a_is_rental;
			_chara_data		= a_chara_data;
		}

		public int						GetOwnerUserId()	{ return _owner_user_id; }
		public StdChara.CharaDataEx		GetCharaDataEx()	{ return _chara_data; }
		/// <summary>
		/// Returns -1 when the slot has no character data, and CreateDictionary sends that -1 as
		/// the id.
		/// </summary>
		public int						GetCharaId()		{ return _chara_data != null ? _chara_data._chara_id : -1; }
		public int						GetCharaManId()		{ return _chara_data != null ? _chara_data._man_id : -1; }
		public int						GetDeckIndex()		{ return _deck_index; }
		public bool						IsBench()			{ return _is_bench; }
		public bool						IsRental()			{ return _is_rental; }
		/// <summary>
		/// Rental players never count as captain, even if their data carries the flag.
		/// </summary>
		public bool						IsCaptain()			{ return _chara_data != null && ! _is_rental && _chara_data._captain > 0; }
	}

	/// <summary>
	/// リーグに出すデッキ（フォーメーションと選手）
	/// </summary>
	public class League2DeckData
	{
		private int						_owner_user_id;
		private Deck2.DeckData			_deck_data;
		private List<League2DeckNode>	_node_list		= new List<League2DeckNode>();

		/// <summary>
		/// デッキから作る（a_get_chara：管理IDから選手を探す）
		/// </summary>
		public League2DeckData(int a_owner_user_id, Deck2.DeckData a_deck_data, Func<int, StdChara.CharaDataEx> a_get_chara)
		{
			_owner_user_id	= a_owner_user_id;
			_deck_data		= a_deck_data;
			for(int i = 0; i < a_deck_data._member_list.Count; i++) {
				// If a_get_chara returns null, the node is still added so indexes match deck
				// positions.
				_node_list.Add(new League2DeckNode(a_owner_user_id, i, false, false, a_get_chara(a_deck_data._member_list[i])));
			}
			for(int i = 0; i < a_deck_data._bench_list.Count; i++) {
				// Bench indexes continue after the starters, e.g. with 11 starters the first bench
				// node gets 11.
				_node_list.Add(new League2DeckNode(a_owner_user_id, a_deck_data._member_list.Count + i, true, false, a_get_chara(a_deck_data._bench_list[i])));
			}
		}

		/// <summary>
		/// サーバーから受信したデッキ一覧から、デッキID順のリストを作る
		/// </summary>
		public static List<League2DeckData> CreateList_fromDeckDataDictionary(int a_user_id, Dictionary<int, Deck2.DeckData> a_deck_data_ary)
		{
			List<int> deck_id_list = new List<int>(a_deck_data_ary.Keys);
			// Sorting the keys gives ascending deck id order regardless of dictionary order.
			deck_id_list.Sort();
			List<League2DeckData> list = new List<League2DeckData>();
			GameMgr game_mgr = GameMgr.GetInstance();
			foreach(int deck_id in deck_id_list) {
				list.Add(new League2DeckData(a_user_id, a_deck_data_ary[deck_id], game_mgr.GetCharaData));
			}
			return list;
		}

		public int						GetDeckId()			{ return _deck_data._deck_id; }
		public List<League2DeckNode>	GetNodeList()		{ return _node_list; }
		public FormationMasterData.NODE	GetFormationData()	{ return GameMgr.GetInstance().GetFormationMasterData().GetFormationDataNode(_deck_data._formation_id); }

		/// <summary>
		/// 借りた選手をベンチの最後に入れる（同じ持ち主の前の借り選手は外す）
		/// </summary>
		public void SetRentalChara(int a_owner_user_id, StdChara.CharaDataEx a_chara_data)
		{
			// Removes every rental node whatever its owner; passing null only clears the rental.
			_node_list.RemoveAll(node => node.IsRental());
			if(a_chara_data != null) {
				// The index equals the count after removal, placing the rental last, e.g. 11
				// starters and 5 bench give 16.
				_node_list.Add(new League2DeckNode(a_owner_user_id, _node_list.Count, true, true, a_chara_data));
			}
		}

		/// <summary>
		/// 隊長（ベンチにいることもある、いなければnull）
		/// </summary>
		public League2DeckNode GetCaptainNode()
		{
			// First flagged node in list order, so a starter is returned ahead of a bench player
			// if several carry the flag.
			return _node_list.Find(node => node.IsCaptain());
		}

		/// <summary>
		/// スタメンから隊長を無作為に決める（他の選手は隊長でなくなる）
		/// </summary>
		public League2DeckNode CreateRandomCaptain()
		{
			// Candidates are non-rental starters with data; with no candidates, indexing the empty
			// list throws ArgumentOutOfRangeException.
			List<League2DeckNode> list = _node_list.FindAll(node => ! node.IsBench() && ! node.IsRental() && node.GetCharaDataEx() != null);
			League2DeckNode captain = list[UnityEngine.Random.Range(0, list.Count)];
			foreach(League2DeckNode node in _node_list) {
				if(node.GetCharaDataEx() != null) {
					// Every other node's flag is cleared, bench and rental included, so
					// GetCaptainNode afterwards returns this captain.
					node.GetCharaDataEx()._captain = node == captain ? 1 : 0;
				}
			}
			return captain;
		}

		/// <summary>
		/// 送信用のデッキ（デッキ・フォーメーション・隊長・スタメンとベンチの管理ID・借りた選手）
		/// </summary>
		public IDictionary CreateDictionary()
		{
			Dictionary<string, object> member = new Dictionary<string, object>();
			Dictionary<string, object> bench = new Dictionary<string, object>();
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic["deck_id"]			= _deck_data._deck_id;
			dic["formation_id"]		= _deck_data._formation_id;
			// -1 is sent when no node is captain.
			dic["captain_man_id"]	= GetCaptainNode() != null ? GetCaptainNode().GetCharaManId() : -1;
			dic["member_list"]		= member;
			dic["bench_list"]		= bench;
			// Node order decides the keys: starters and bench players are each numbered from "0"
			// in list order, and an empty slot sends -1.
			foreach(League2DeckNode node in _node_list) {
				if(node.IsRental()) {
					// The rental keys appear only when a rental node exists.
					dic["rental_user_id"]	= node.GetOwnerUserId();
					dic["rental_man_id"]	= node.GetCharaManId();
				} else if(node.IsBench()) {
					bench[bench.Count.ToString()] = node.GetCharaManId();
				} else {
					member[member.Count.ToString()] = node.GetCharaManId();
				}
			}
			return dic;
		}
	}
}
