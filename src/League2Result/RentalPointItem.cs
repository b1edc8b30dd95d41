/*
 * RentalPointItem moves a point gauge from a start to an end value over 30 frames, showing
 * "point/max" text and a bar scaled by point/max, then shows the reward marker if a reward was
 * earned and calls the end action. SkipGauge jumps straight to that end state while the animation
 * runs. Item_Mira2EvPt counts a text up from 0 to a point value, and its coroutine finishes when
 * the count-up reports it is done.
 */
using System.Collections;
using UnityEngine;
using GameLib;

namespace League2Result
{
	/// <summary>
	/// 借りた選手の持ち主へのレンタルポイントのゲージ（前の点から後の点まで伸び、報酬に届いたら見せる）
	/// </summary>
	public class RentalPointItem : MonoBehaviour
	{
		private const int		ANIM_FRAME	= 30;

		private int				_start_point;
		private int				_end_point;
		private int				_max_point;
		private bool			_reward_get_flg;
		private System.Action	_end_func;
		private Coroutine		_coroutine;

		public void Startup(Main_League2Result root, int start_point, int end_point, bool reward_get_flg, bool multi_get_flg, System.Action end_func)
		{
			_start_point	= start_point;
			_end_point		= end_point;
			// At least 1, so the division in SetPoint never divides by zero.
			_max_point		= Mathf.Max(1, root.GetRentalPointData().GetRentalPointMax());
			_reward_get_flg	= reward_get_flg;
			_end_func		= end_func;
			// The reward marker stays hidden until the gauge ends; only its multi-reward child is
			// set now.
			Common.GetFindGameObj_formPath(gameObject, "_case_reward_get").SetActive(false);
			Common.GetFindGameObj_formPath(gameObject, "_case_reward_get/_case_multi").SetActive(multi_get_flg);
			SetPoint(start_point);
		}

		private void SetPoint(int point)
		{
			Common.SetFindTextVal2(gameObject, "_dytext_point", point + "/" + _max_point);
			Transform	bar	= Common.GetFindGameObj_formPath(gameObject, "gauge/bar").transform;
			// Clamp01 keeps the bar within full width: 150 of max 100 gives scale 1 and negative
			// points give 0, while the text still shows the raw value.
			bar.localScale	= new Vector3(Mathf.Clamp01((float)point / _max_point), 1f, 1f);
		}

		public void StartAnim()
		{
			_coroutine	= StartCoroutine(tmp_anim());
		}

		private IEnumerator tmp_anim()
		{
			for(int i = 1; i <= ANIM_FRAME; i++)
			{
				// Integer math, multiplying before dividing: from 20 to 80, frame 15 gives 20 + 60
				// * 15 / 30 = 50, and frame 30 lands exactly on the end value.
				SetPoint(_start_point + (_end_point - _start_point) * i / ANIM_FRAME);
				yield return null;
			}
			EndGauge();
		}

		/// <summary>
		/// ゲージを最後まで進める
		/// </summary>
		public void SkipGauge()
		{
			// Does nothing before StartAnim or after the gauge has ended, so the end action runs
			// only once.
			if(_coroutine != null)
			{
				StopCoroutine(_coroutine);
				_coroutine	= null;
				EndGauge();
			}
		}

		private void EndGauge()
		{
			// Cleared here too, so a later SkipGauge after a natural finish does nothing.
			_coroutine	= null;
			SetPoint(_end_point);
			Common.GetFindGameObj_formPath(gameObject, "_case_reward_get").SetActive(_reward_get_flg);
			_end_func();
		}
	}

	/// <summary>
	/// イベントポイントの獲得演出（点が数え上がる）
	/// </summary>
	public class Item_Mira2EvPt : MonoBehaviour
	{
		public void Startup(Main_League2Result root)
		{
		}

		public IEnumerator StartAnimCoroutine(int point)
		{
			GameObject		text_obj	= Common.GetFindGameObj_formPath(gameObject, "_dytext_point");
			AddAnimTextObj	anim		= Common.Add_OR_GetComponent<AddAnimTextObj>(text_obj);
			// Counts from 0 to point in 30 steps, with a sound effect.
			anim.Startup(0, point, 30, text_obj, "se_0066");
			anim.StartAnim();
			while(! anim.IsFinish())
			{
				yield return null;
			}
		}
	}
}
