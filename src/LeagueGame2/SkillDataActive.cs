/*
 * Holds one active skill read from a string-keyed dictionary: its id, name, type, power, stamina
 * cost and demo names, plus a use count kept during the match.
 */
using System.Collections.Generic;

namespace LeagueGame2 {
	/// <summary>
	/// アクティブスキルデータ(試合で使うスキル)
	/// </summary>
	public class SkillDataActive {
		/// <summary>
		/// スキル種別
		/// </summary>
		public enum SKILL_TYPE {
			PASS = 0,			// パス
			PASS_CUT,			// パスカット
			DIRECT_SHOOT,		// ダイレクトシュート
			BIG_CHANCE,			// ビックチャンス
			SLIDING,			// 守備成功
			SHOOT,				// シュート
			DRIBBLE,			// 上下移動
			KEEPER_CATCH,		// キーパーのキャッチ
			KEEPER_PUNCHING,	// キーパーのパンチング
			KEEPER_RESTART,		// キーパーでリスタート
		};

		public int _skill_id = -1;
		public string _skill_name = string.Empty;
		/// <summary>
		/// Holds a SKILL_TYPE value as an int.
		/// </summary>
		public int _skill_type;					// SKILL_TYPE
		public int _val;						// 威力
		protected int _cost;					// 消費スタミナ
		protected string[] _demo_name = new string[0];	// 演出名
		protected int _use_count;				// 試合中の使用回数

		public SkillDataActive() {
		}

		public SkillDataActive(Dictionary<string, object> a_src) {
			// skill_id is required; every other key is optional and leaves its default when
			// absent.
			_skill_id = int.Parse(a_src["skill_id"].ToString());
			if(a_src.ContainsKey("skill_name")) _skill_name = a_src["skill_name"].ToString();
			if(a_src.ContainsKey("skill_type")) _skill_type = int.Parse(a_src["skill_type"].ToString());
			if(a_src.ContainsKey("val")) _val = int.Parse(a_src["val"].ToString());
			if(a_src.ContainsKey("cost")) _cost = int.Parse(a_src["cost"].ToString());
			// Demo names are stored '|'-separated and split into an array; GetDemoName returns
			// empty for an index past the end.
			if(a_src.ContainsKey("demo_name")) _demo_name = a_src["demo_name"].ToString().Split('|');
		}

		public int GetSkillType() {
			return _skill_type;
		}

		public int GetSkillStaminaCost() {
			return _cost;
		}

		/// <summary>
		/// 消費スタミナ表示
		/// </summary>
		public string GetCostStr() {
			return _cost.ToString();
		}

		/// <summary>
		/// 演出名(なければ空)
		/// </summary>
		public string GetDemoName(int a_index) {
			return a_index < _demo_name.Length ? _demo_name[a_index] : string.Empty;
		}

		public void AddUseCount(int a_num) {
			_use_count += a_num;
		}

		public int GetUseCount() {
			return _use_count;
		}
	}
}
