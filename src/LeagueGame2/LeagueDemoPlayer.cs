/*
 * Plays one demo. The setters fill in who appears, the gauges, the success rate and the skill
 * text. PlayDemo creates the LeagueDemo object under the league's UI item and starts the clock,
 * reading those settings once. Update advances the frame count by the speed rate, running each
 * command node whose frame it passes. IsEnd turns true once playback reaches the length, and
 * callers poll it; Clear forces that state and removes the object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LeagueGame2 {
	/// <summary>
	/// デモの再生
	/// 長さ（フレーム）の間コマンドを実行し、デモのオブジェクト（UIアイテムの下）にタイトルと出ているキャラを出す
	/// </summary>
	public class LeagueDemoPlayer {
		private LeagueGame2 _league;
		private string _demo_name;
		private bool _is_rev;								// 反対向き
		private int _length;								// 長さ（フレーム）
		private string _title;
		private List<DemoNodeBase> _node_list;
		/// <summary>
		/// Frame position as a float, since it grows by the speed rate, which need not be whole.
		/// </summary>
		private float _frame;
		private bool _is_play;
		private bool _is_pause;
		private List<Chara> _demo_chara_list_1p = new List<Chara>();
		private List<Chara> _demo_chara_list_2p = new List<Chara>();
		/// <summary>
		/// Index 0 is the 1P gauge and index 1 the 2P gauge; a null entry hides that gauge in
		/// PlayDemo.
		/// </summary>
		private Chara[] _gauge_chara_ary = new Chara[2];
		private STATUS_INDEX[,] _gauge_status_ary = new STATUS_INDEX[2, 2];
		private Chara[] _fate_chara_ary = new Chara[2];		// デモをするキャラと、その相手
		private string _skill_str = string.Empty;
		/// <summary>
		/// -1 means no success rate text is shown.
		/// </summary>
		private int _success_per = -1;
		private GameObject _demo_obj;

		public LeagueDemoPlayer(LeagueGame2 a_league, string a_demo_name, bool a_is_rev, int a_length, string a_title, List<DemoNodeBase> a_node_list) {
			_league = a_league;
			_demo_name = a_demo_name;
			_is_rev = a_is_rev;
			_length = a_length;
			_title = a_title;
			_node_list = a_node_list;
		}

		public LeagueGame2 GetLeague() {
			return _league;
		}

		/// <summary>
		/// 1P側に出るキャラ
		/// </summary>
		public void SetDemo_1P(Chara a_chara) {
			_demo_chara_list_1p.Add(a_chara);
		}

		/// <summary>
		/// 2P側に出るキャラ
		/// </summary>
		public void SetDemo_2P(Chara a_chara) {
			_demo_chara_list_2p.Add(a_chara);
		}

		/// <summary>
		/// 1P側のゲージのキャラ（null ならゲージを出さない）と、目立たせる能力
		/// </summary>
		public void SetGaugeChara_1P(Chara a_chara, STATUS_INDEX a_status_1, STATUS_INDEX a_status_2) {
			tmp_SetGaugeChara(0, a_chara, a_status_1, a_status_2);
		}

		public void SetGaugeChara_2P(Chara a_chara, STATUS_INDEX a_status_1, STATUS_INDEX a_status_2) {
			tmp_SetGaugeChara(1, a_chara, a_status_1, a_status_2);
		}

		private void tmp_SetGaugeChara(int a_no, Chara a_chara, STATUS_INDEX a_status_1, STATUS_INDEX a_status_2) {
			_gauge_chara_ary[a_no] = a_chara;
			_gauge_status_ary[a_no, 0] = a_status_1;
			_gauge_status_ary[a_no, 1] = a_status_2;
		}

		/// <summary>
		/// デモをするキャラと、その相手（2P側のキャラが無いときは相手を2P側に出す）
		/// </summary>
		public void SetFateChara(Chara a_chara, Chara a_target_chara) {
			_fate_chara_ary[0] = a_chara;
			_fate_chara_ary[1] = a_target_chara;
		}

		/// <summary>
		/// 成功率（％）
		/// </summary>
		public void SetSuccessPer(int a_success_per) {
			_success_per = a_success_per;
		}

		/// <summary>
		/// 必殺技（技名と、そのチームのSPポイント）
		/// </summary>
		public void SetSkill(Chara a_chara, SkillDataActive a_skill_data, int a_sp_point) {
			_skill_str = string.Format("{0}「{1}」 SP{2}", a_chara.GetName(), a_skill_data._skill_name, a_sp_point);
		}

		public void SetDemoTitle(string a_title) {
			_title = a_title;
		}

		/// <summary>
		/// 再生開始（デモのオブジェクトとゲージを出す）
		/// </summary>
		public void PlayDemo() {
			_is_play = true;
			_is_pause = false;
			_frame = 0.0f;

			_demo_obj = Object.Instantiate(Resources.Load("League/LeagueDemo")) as GameObject;
			_demo_obj.name = "demo_" + _demo_name;
			_demo_obj.transform.SetParent(_league.GetUIItem().transform);
			// A reversed demo mirrors the motion base on x by scaling it by -1.
			Common.GetFindGameObj_formPath(_demo_obj, "motion_base").transform.localScale = new Vector3(_is_rev ? -1.0f : 1.0f, 1.0f, 1.0f);
			List<Chara> chara_list_2p = _demo_chara_list_2p;
			// Falls back to the fate target only when no 2P character was set, without changing
			// the stored list.
			if (chara_list_2p.Count <= 0 && _fate_chara_ary[1] != null) {
				chara_list_2p = new List<Chara>() { _fate_chara_ary[1] };
			}
			Common.SetFindTextVal(_demo_obj, "text_title", _title);
			Common.SetFindTextVal(_demo_obj, "text_chara_1p", tmp_GetNameStr(_demo_chara_list_1p));
			Common.SetFindTextVal(_demo_obj, "text_chara_2p", tmp_GetNameStr(chara_list_2p));
			Common.SetFindTextVal(_demo_obj, "text_skill", _skill_str);
			Common.SetFindTextVal(_demo_obj, "text_success", (_success_per >= 0) ? string.Format("成功率 {0}%", _success_per) : string.Empty);

			for (int i = 0; i < _gauge_chara_ary.Length; i++) {
				CharaGauge2 gauge = _league.GetCharaGaugeDemo(i);
				gauge.gameObject.SetActive(_gauge_chara_ary[i] != null);
				if (_gauge_chara_ary[i] != null) {
					gauge.SetChara(_gauge_chara_ary[i]);
					gauge.SetParamMarkLv(1, _gauge_status_ary[i, 0]);
					gauge.SetParamMarkLv(2, _gauge_status_ary[i, 1]);
				}
			}
		}

		private string tmp_GetNameStr(List<Chara> a_chara_list) {
			List<string> name_list = new List<string>();
			foreach (Chara chara in a_chara_list) {
				name_list.Add(chara.GetName());
			}
			return string.Join("・", name_list.ToArray());
		}

		/// <summary>
		/// 1フレーム進める（試合の速さの分だけ進み、通り過ぎたフレームのコマンドを実行）
		/// </summary>
		public void Update(float a_speed_rate) {
			if (_is_play == false || _is_pause || IsEnd()) {
				return;
			}
			float next_frame = _frame + a_speed_rate;
			foreach (DemoNodeBase node in _node_list) {
				// Runs the nodes whose frame lies in [_frame, next_frame), so each fires once per
				// playback. For example, with speed 2 at frame 4, nodes at 4 and 5 run and the
				// frame becomes 6.
				if (node.GetFrame() >= _frame && node.GetFrame() < next_frame) {
					node.Exe(this);
				}
			}
			_frame = next_frame;
		}

		public void PauseDemo(bool a_enable) {
			_is_pause = a_enable;
		}

		/// <summary>
		/// 再生して長さの分進んだか
		/// </summary>
		public bool IsEnd() {
			// False before PlayDemo, even at length 0, so waiting on an unplayed demo does not
			// end. A played demo of length 0 counts as ended at once.
			return _is_play && _frame >= _length;
		}

		/// <summary>
		/// 片付け（終わったことにして、デモのオブジェクトを消す）
		/// </summary>
		public void Clear() {
			// Setting the frame to the length makes IsEnd true only if the demo was played.
			_frame = _length;
			if (_demo_obj != null) {
				Object.Destroy(_demo_obj);
				_demo_obj = null;
			}
		}

		public string GetDebugBaseStr() {
			return string.Format("{0} rev={1} frame={2}/{3} title={4}", _demo_name, _is_rev, _frame, _length, _title);
		}
	}
}
