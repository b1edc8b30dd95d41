/*
 * Base of a match event: it keeps the league, the owner character, and the value and characters
 * given by whoever queued it, and it gathers the characters involved, the skills used and the
 * demos waiting to play. Startup stores these values and only then calls the onStartup hook, so
 * subclasses can read them there. The virtual hooks are empty here so subclasses can override
 * them. The next-turn flag and the character whose commands should be cleared are left for the
 * caller to read.
 */
using System.Collections.Generic;

namespace LeagueGame2 {
	/// <summary>
	/// 試合のイベント（LeagueGame2.PushEventで積まれ、順番に実行される）
	/// </summary>
	public class EventNode {
		protected LeagueGame2 _league;
		protected Chara _owner_chara;						// イベントの主
		protected string _title = string.Empty;				// イベントのタイトル
		private int _val;									// 積んだ側が渡す値
		private List<Chara> _param_chara_list;				// 積んだ側が渡すキャラ
		private List<Chara> _event_chara_list = new List<Chara>();			// イベントに参加するキャラ
		private List<SkillDataActive> _event_skill_list = new List<SkillDataActive>();	// イベントで使われたスキル
		private List<LeagueDemoPlayer> _demo_list = new List<LeagueDemoPlayer>();		// 再生待ちの演出
		private Chara _req_cmd_node_clear_chara;				// 結果演出の後にコマンドを消すキャラ
		private bool _is_next_tern;							// 次のターンへ進む

		/// <summary>
		/// 開始（PushEventから呼ばれる）
		/// </summary>
		public void Startup(LeagueGame2 a_league, int a_val, Chara a_owner, Chara[] a_param_chara) {
			_league = a_league;
			_val = a_val;
			_owner_chara = a_owner;
			// The array is copied into a new list, so later changes to the list do not touch the
			// caller's array; a null array throws here.
			_param_chara_list = new List<Chara>(a_param_chara);
			onStartup();
		}

		public virtual void OnPlayEncountDemo() {
		}

		public virtual void StartupUserInput() {
		}

		public virtual void OnExeEvent() {
		}

		public virtual void OnPlayResultDemo() {
		}

		public virtual void onStartup() {
		}

		public virtual void onStartupEvent() {
		}

		public virtual void OnPlayEnd() {
		}

		public virtual void onStartupResultDemo() {
		}

		public virtual bool IsReqNextTurn() {
			return _is_next_tern;
		}

		public Chara GetEventOwnerChara() {
			return _owner_chara;
		}

		public List<Chara> GetEventParamCharaList() {
			return _param_chara_list;
		}

		public int GetValParam() {
			return _val;
		}

		/// <summary>
		/// イベントに参加するキャラを登録
		/// </summary>
		public void AddEventChara(Chara a_chara) {
			// A character is kept only once however often it is added, while skills are kept each
			// time they are added.
			if (!_event_chara_list.Contains(a_chara)) {
				_event_chara_list.Add(a_chara);
			}
		}

		/// <summary>
		/// イベントで使われたスキルを登録
		/// </summary>
		public void AddEventSkill(SkillDataActive a_skill_data) {
			_event_skill_list.Add(a_skill_data);
		}

		/// <summary>
		/// イベント後に次のターンへ進むか
		/// </summary>
		public void SetNextTern(bool a_is_next) {
			_is_next_tern = a_is_next;
		}

		/// <summary>
		/// 結果演出の後にキャラのコマンドを消す
		/// </summary>
		public void SetReqCmdNodeClear(Chara a_chara) {
			_req_cmd_node_clear_chara = a_chara;
		}

		public Chara GetReqCmdNodeClear() {
			return _req_cmd_node_clear_chara;
		}

		/// <summary>
		/// 演出を作って再生待ちに加える
		/// </summary>
		public LeagueDemoPlayer CreateAddDemo(string a_demo_name, bool a_is_rev) {
			// The demo is made and queued in one step, so every demo returned here is also in
			// GetDemoList.
			LeagueDemoPlayer demo_player = _league.GetDemoDataMgr().CreateDemoPlayer(a_demo_name, a_is_rev);
			_demo_list.Add(demo_player);
			return demo_player;
		}

		/// <summary>
		/// スキルの演出を作って再生待ちに加える（タイトルはスキル名、使ったキャラが1P側）
		/// </summary>
		protected LeagueDemoPlayer CreateAddSkillDemo(Chara a_chara, SkillDataActive a_skill_data) {
			// Uses the skill's first demo name, flips it by the league's rule for this character,
			// and passes the SP of the character's side.
			LeagueDemoPlayer demo_player = CreateAddDemo(a_skill_data.GetDemoName(0), _league.IsDemoRev(a_chara));
			demo_player.SetSkill(a_chara, a_skill_data, _league.GetSPPoint(a_chara.IsEnemy()));
			demo_player.SetDemoTitle(a_skill_data._skill_name);
			demo_player.SetDemo_1P(a_chara);
			return demo_player;
		}

		/// <summary>
		/// 再生待ちの演出（再生した分はループが消す）
		/// </summary>
		public List<LeagueDemoPlayer> GetDemoList() {
			return _demo_list;
		}
	}
}
