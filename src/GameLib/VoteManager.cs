/*
 * Runs the popularity vote screen. InitScene loads the background assets and fetches the vote
 * data. The first response starts loading an icon for every chara, so IsStartSceneOK can wait for
 * the request, the data and the assets. Preparation wires up the buttons and dialogs, then
 * UpdateView refreshes ticket counts, fan points and the chara rows from _vote_data. Voting and
 * buying tickets send a new request through the same Request method, and each later response
 * replaces _vote_data and redraws the screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using RankingVote;

namespace GameLib {
	/// <summary>
	/// 人氣投票（キャラを選んで投票券で投票、球迷數を投票券と交換、レア度で絞込み）
	/// </summary>
	public class VoteManager : CommonManager {
		private const string ASSET_KEY = "VoteManager";

		[SerializeField] private Footer _footer_bar;
		[SerializeField] private ScrollControlList _scroll_list;		// キャラのリスト
		[SerializeField] private GameObject _parent;					// 行の親
		[SerializeField] private TextUnit _ticket_num_text;				// 投票券の枚数
		[SerializeField] private TextUnit _fan_point_text;				// 球迷數
		[SerializeField] private ButtonAction _button_narrow;			// 絞込み
		[SerializeField] private ButtonAction _button_change;			// 投票券と交換
		[SerializeField] private DialogVote _dialog_vote;
		[SerializeField] private DialogChangeVote _dialog_change_vote;
		[SerializeField] private DialogNarrow _dialog_narrow;
		[SerializeField] private ConfirmVoteError _confirm_error;		// 投票期間外

		/// <summary>
		/// 投票券のマスター
		/// </summary>
		public class TicketData {
			public int use_fan;			// 1枚の交換に使う球迷數
			public int date_vote_max;	// 1日に投票できる数
		}

		/// <summary>
		/// 投票のマスター
		/// </summary>
		public class MasterData {
			/// <summary>
			/// UpdateView fills the TICKET.NORMAL entry on every redraw. GetTicketData throws for
			/// an id that has not been filled.
			/// </summary>
			public Dictionary<int, TicketData> _ticket_data = new Dictionary<int, TicketData>();

			public TicketData GetTicketData(int a_ticket_id) {
				return _ticket_data[a_ticket_id];
			}
		}

		/// <summary>
		/// Replaced with a new loader on each Request, so IsStartSceneOK looks at the latest
		/// request only.
		/// </summary>
		private HttpLoader _http_loader = new HttpLoader();
		private MasterData _master_data = new MasterData();
		private MultiVoteCharaData _vote_chara_data = new MultiVoteCharaData();
		private Dictionary<string, object> _vote_data;
		private List<GameObject> _rows = new List<GameObject>();
		/// <summary>
		/// Set through SetRarityNarrow and applied on the next NarrowCharaDataList.
		/// </summary>
		private int _rarity_narrow = 0;		// 0:絞込み無し
		private int _change_ticket_id;
		private int _change_num;

		public override void InitScene() {
			LoadBGAsset(ASSET_KEY);
			Request("web/ranking_vote/get_vote_data.php", new Dictionary<string, object>());
		}

		public override bool IsStartSceneOK() {
			return _http_loader.IsCmpAll() && _vote_data != null && GameAssetMgr.GetInstance().IsEndLoadAsset(ASSET_KEY);
		}

		public override void StartScene() {
			SetupBG();
		}

		public override void Preparation() {
			_footer_bar.SetReturnScene("ownerroom");
			_dialog_vote.Init();
			_dialog_change_vote.Init();
			_dialog_narrow.Init();
			_confirm_error.gameObject.SetActive(false);
			_button_narrow.SetDecisionState(ButtonAction.State.NONE);
			_button_narrow.SetActionFunction(() => { _dialog_narrow.Open(); });
			_button_change.SetDecisionState(ButtonAction.State.NONE);
			_button_change.SetActionFunction(() => {
				// Passes the fan points and the current normal ticket count, read at click time,
				// so the dialog sees values from the latest response.
				_dialog_change_vote.Open(int.Parse(_vote_data["fan_point"].ToString()), TicketInfo()["ticket_num"]);
			});
			UpdateView();
			// UpdateView has already built the rows, so hiding their parent hides the list rather
			// than skipping its creation.
			if (int.Parse(_vote_data["is_vote"].ToString()) == 0) {
				// 期間外は投票するキャラも、絞込みも、投票券との交換も無し
				_parent.SetActive(false);
				_button_narrow.gameObject.SetActive(false);
				_button_change.gameObject.SetActive(false);
				_confirm_error.SetText("人氣投票", "現在不是投票期間。");
				_confirm_error.On();
			}
		}

		public MasterData GetMasterData() {
			return _master_data;
		}

		public void SetRarityNarrow(int a_rarity) {
			_rarity_narrow = a_rarity;
		}

		/// <summary>
		/// 絞込みの条件でキャラのリストを作り直す
		/// </summary>
		public void NarrowCharaDataList() {
			foreach (GameObject row in _rows) {
				Destroy(row);
			}
			_rows.Clear();
			// Rows are destroyed and the scroll list emptied first, so each call rebuilds the
			// whole list instead of adding to it.
			_scroll_list.ClearObjectList();
			_scroll_list.SetNum(0);
			Dictionary<string, object> my_votes = (Dictionary<string, object>)_vote_data["chara_vote_data"];
			// Charas are listed in ascending chara id. With _rarity_narrow set to 3, only rarity 3
			// charas get a row.
			foreach (CharaMasterData chara in GameMgr.GetInstance().GetCharaMasterDataArray().Values.OrderBy(c => c._chara_id)) {
				if (_rarity_narrow != 0 && chara._rarity != _rarity_narrow) {
					continue;
				}
				GameObject row = Instantiate(Resources.Load("Prefabs/vote/VoteCharaRow")) as GameObject;
				// GetNum is read before AddNum, so the new row's index equals the number of rows
				// already added.
				_scroll_list.SetObjectParam(ref row, _scroll_list.GetNum());
				_scroll_list.AddNum(row);
				row.transform.parent = _parent.transform;
				Common.GetFindGameObj(row, "Icon").GetComponent<ObjectIcon>().SetIcon(ObjectIcon.TYPE.CHARA_ICON, ObjectIcon.SIZE.SIZE_96, chara._chara_id, 0, 0, ObjectIcon.FRAME.NOT_TOUCH);
				Common.SetFindTextVal(row, "_dytext_chara_name", chara._name);
				object votes;
				// Vote counts are keyed by the chara id as a string, and a chara with no entry
				// shows 0.
				Common.SetFindTextVal(row, "_dytext_vote_num", my_votes.TryGetValue(chara._chara_id.ToString(), out votes) ? votes.ToString() : "0");
				ButtonAction button = Common.GetFindGameObj(row, "btn_vote").GetComponent<ButtonAction>();
				// The lambda captures this local, so each row's button opens the vote dialog for
				// its own chara.
				int chara_id = chara._chara_id;
				button.SetDecisionState(ButtonAction.State.NONE);
				button.SetActionFunction(() => { _dialog_vote.Open(chara_id); });
				_rows.Add(row);
			}
		}

		public void SetVoteCharaData(int a_chara_id, int a_ticket_id, int a_num) {
			_vote_chara_data.Set(a_chara_id, a_ticket_id, a_num);
		}

		/// <summary>
		/// 投票する
		/// </summary>
		public void PushVoteBtn() {
			Dictionary<string, object> post = new Dictionary<string, object>();
			post.Add("vote_chara_data", _vote_chara_data.GetWebData());
			// The selection is written into the post before Reset clears it for the next vote.
			_vote_chara_data.Reset();
			_dialog_vote.Off();
			Request("web/ranking_vote/exe_vote.php", post);
		}

		public void SetChangeVoteData(int a_ticket_id, int a_num) {
			_change_ticket_id = a_ticket_id;
			_change_num = a_num;
		}

		/// <summary>
		/// 球迷數を投票券と交換する
		/// </summary>
		public void PushBuyTicketBtn() {
			Dictionary<string, object> post = new Dictionary<string, object>();
			post.Add("ticket_id", _change_ticket_id);
			post.Add("num", _change_num);
			_dialog_change_vote.Off();
			Request("web/ranking_vote/exe_buy_ticket.php", post);
		}

		private void Request(string a_url, Dictionary<string, object> a_post) {
			_http_loader = new HttpLoader();
			_http_loader.Startup();
			_http_loader.AddRequest("vote", Common.GetWebServerURL(a_url), a_post, HttpRequest2.SIMPLE_MODE.NONE, true);
			_http_loader.SetCmpCallback((HttpLoader a_loader) => {
				// Only the first response loads icons, since IsStartSceneOK waits for them. Later
				// responses redraw the screen with the new data.
				bool first = _vote_data == null;
				_vote_data = a_loader.GetResponceData("vote");
				if (first) {
					foreach (CharaMasterData chara in GameMgr.GetInstance().GetCharaMasterDataArray().Values) {
						GameAssetMgr.GetInstance().StartLoadAsset_CharaIcon(this, chara._chara_id, 0, 0, ASSET_KEY);
					}
				}
				else {
					UpdateView();
				}
			});
			_http_loader.StartRequest();
		}

		/// <summary>
		/// 投票券・球迷數・キャラのリストを表示し直す
		/// </summary>
		private void UpdateView() {
			Dictionary<string, int> ticket = TicketInfo();
			_master_data._ticket_data[(int)TICKET.NORMAL] = new TicketData { use_fan = ticket["use_fan"], date_vote_max = ticket["date_vote_max"] };
			_dialog_vote.SetTicketData((int)TICKET.NORMAL, ticket["ticket_num"], ticket["ticket_num"], ticket["today_vote_num"], ticket["date_vote_max"]);
			_ticket_num_text.SetText(Common.GetValueCommaStr(ticket["ticket_num"]));
			// Fan points are parsed as long, unlike the ticket values, which TicketInfo parses as
			// int.
			_fan_point_text.SetText(Common.GetValueCommaStr(long.Parse(_vote_data["fan_point"].ToString())));
			_footer_bar.SetMessageText("第" + _vote_data["ranking_id"].ToString() + "次人氣投票");
			NarrowCharaDataList();
		}

		/// <summary>
		/// 普通の投票券の枚数・今日の投票数・マスター
		/// </summary>
		private Dictionary<string, int> TicketInfo() {
			// Reads the entry keyed by the normal ticket id, as text, inside ticket_data. Every
			// value is converted with int.Parse, so each must be an integer.
			Dictionary<string, object> ticket_data = (Dictionary<string, object>)((Dictionary<string, object>)_vote_data["ticket_data"])[((int)TICKET.NORMAL).ToString()];
			return ticket_data.ToDictionary(a_pair => a_pair.Key, a_pair => int.Parse(a_pair.Value.ToString()));
		}
	}
}
