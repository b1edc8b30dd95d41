/*
 * Holds one SSP animation per type under three parent objects and activates only the parent of the
 * current type. Callers place an SSP under GetCharaParent, register it with SetSdChara, then play
 * it. Switching types pauses the previous type if it is still playing, and a list records which
 * types are paused so callers can tell which to resume. Taps go through the ButtonAction base.
 */
using System.Collections.Generic;
using UnityEngine;

namespace League {
	/// <summary>
	/// リーグのSDキャラ（走り・ジャンプのSSPを種類ごとに持ち、表示中の種類だけ出す）
	/// タップで呼ぶ関数はボタンと同じく設定する
	/// </summary>
	public class LeagueCharaSd : ButtonAction {
		/// <summary>
		/// アニメーションの種類（タップでこの順に切り替わる）
		/// </summary>
		public enum ANIMATION_TYPE {
			RUN,		// 走り
			JUMP1,		// ジャンプ1
			JUMP2,		// ジャンプ2
		}

		[SerializeField] private GameObject	_chara_run;		// 走りのSSPの親
		[SerializeField] private GameObject	_chara_jump1;	// ジャンプ1のSSPの親
		[SerializeField] private GameObject	_chara_jump2;	// ジャンプ2のSSPの親

		/// <summary>
		/// Filled only by SetSdChara; playing, pausing or checking a type that was never set throws
		/// KeyNotFoundException.
		/// </summary>
		private Dictionary<ANIMATION_TYPE, SSPUnit>	_ssp_list	= new Dictionary<ANIMATION_TYPE, SSPUnit>();
		private List<ANIMATION_TYPE>				_pause_list	= new List<ANIMATION_TYPE>();	// 一時停止中の種類
		private ANIMATION_TYPE						_animation_type = ANIMATION_TYPE.RUN;		// 表示中の種類

		/// <summary>
		/// 種類のSSPを置く親
		/// </summary>
		public GameObject GetCharaParent(ANIMATION_TYPE a_type) {
			switch (a_type) {
			case ANIMATION_TYPE.JUMP1:	return _chara_jump1;
			case ANIMATION_TYPE.JUMP2:	return _chara_jump2;
			// RUN and any other value fall back to the run parent.
			default:					return _chara_run;
			}
		}

		/// <summary>
		/// 種類のSSPを設定（顔・ユニフォームのテクスチャを差し替え、位置と大きさを合わせる）
		/// </summary>
		public void SetSdChara(SSPUnit a_ssp, Texture2D a_head_tex, Texture2D a_uniform_main_tex, Texture2D a_uniform_sub_tex, Vector3 a_pos, Vector3 a_scale, GameObject a_view, ANIMATION_TYPE a_type) {
			a_ssp.SetTexture("player_00_00", a_head_tex);
			a_ssp.SetTexture("player_uf_00_00", a_uniform_main_tex);
			a_ssp.SetTexture("player_uf_00_01", a_uniform_sub_tex);
			a_ssp._obj.transform.localPosition = a_pos;
			a_ssp._obj.transform.localScale = a_scale;
			a_ssp.SetLayer(a_view);
			_ssp_list[a_type] = a_ssp;
			// A newly set SSP starts unpaused, so pause state left from a replaced SSP is dropped.
			_pause_list.Remove(a_type);
		}

		/// <summary>
		/// 表示する種類を切り替える（それまで再生していた種類は一時停止する）
		/// </summary>
		public void ChangeAnimationType(ANIMATION_TYPE a_type) {
			// Only the old type is paused, and only when it differs from the new one and is still
			// playing; the new type is not resumed here.
			if (a_type != _animation_type && CheckPlaySdChara(_animation_type)) {
				PauseSdChara(true, _animation_type);
			}
			_animation_type = a_type;
			_chara_run.SetActive(a_type == ANIMATION_TYPE.RUN);
			_chara_jump1.SetActive(a_type == ANIMATION_TYPE.JUMP1);
			_chara_jump2.SetActive(a_type == ANIMATION_TYPE.JUMP2);
		}

		public ANIMATION_TYPE GetAnimationType() {
			return _animation_type;
		}

		/// <summary>
		/// 再生（a_play_num:再生回数、0以下でループ）
		/// </summary>
		public void PlaySdChara(ANIMATION_TYPE a_type, int a_no, int a_play_num, int a_start_frame, float a_rate_time) {
			_pause_list.Remove(a_type);
			_ssp_list[a_type].AnimationPlay(a_no, a_play_num, a_start_frame, a_rate_time);
		}

		/// <summary>
		/// 一時停止・再開
		/// </summary>
		public void PauseSdChara(bool a_pause, ANIMATION_TYPE a_type) {
			_ssp_list[a_type].AnimationPause(a_pause);
			// Removing before adding keeps each type in the list at most once, e.g. pausing JUMP1
			// twice leaves one entry.
			_pause_list.Remove(a_type);
			if (a_pause) {
				_pause_list.Add(a_type);
			}
		}

		/// <summary>
		/// 一時停止中か
		/// </summary>
		public bool CheckPauseSdChara(ANIMATION_TYPE a_type) {
			return _pause_list.Contains(a_type);
		}

		/// <summary>
		/// 再生中か（一時停止中も再生中とする）
		/// </summary>
		public bool CheckPlaySdChara(ANIMATION_TYPE a_type) {
			return _ssp_list[a_type].AnimationCheckPlay();
		}
	}
}
