/*
 * Runs one AI behaviour as a stepwise iterator built from FuncNode at Startup. Each UpdateNode
 * calls Update and then advances the iterator one step. IsEnd turns true when the iterator
 * finishes or EndNode is called, and CharaAI then drops the node.
 */
using System.Collections;

namespace LeagueGame2 {
	/// <summary>
	/// 選手のAIの行動（動いている間はAIの基本位置を決める）
	/// </summary>
	public class CharaAINode {
		protected CharaAI _chara_ai;
		protected Chara _chara;
		protected LeagueGame2 _league;
		private IEnumerator _func;
		private bool _is_end;

		public void Startup(LeagueGame2 a_league, CharaAI a_chara_ai, Chara a_chara) {
			_league = a_league;
			_chara_ai = a_chara_ai;
			_chara = a_chara;
			_func = FuncNode();
		}

		public virtual void Update() {
		}

		protected virtual IEnumerator FuncNode() {
			yield break;
		}

		/// <summary>
		/// 1フレーム進める（Update のあと FuncNode を1つ進める）
		/// </summary>
		public void UpdateNode() {
			Update();
			// After the node has ended, Update still runs but the iterator is no longer advanced.
			if (_is_end == false && _func.MoveNext() == false) {
				EndNode();
			}
		}

		protected void EndNode() {
			_is_end = true;
		}

		public bool IsEnd() {
			return _is_end;
		}
	}
}
