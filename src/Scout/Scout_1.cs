/*
 * Scout scene "scout_1", which can be shown without restarting its animation and skipped by a
 * touch.
 */
using UnityEngine;

namespace Scout
{
	/// <summary>
	/// スカウト演出：出たー（タッチで飛ばせる）
	/// </summary>
	public class Scout_1 : ScoutPart
	{
		public void Init(int a_layer, Library_SpriteStudio.FunctionCallBackPlayEnd a_end_func)
		{
			Init(a_layer, a_end_func, "scout_1");
		}

		/// <summary>
		/// 表示・非表示（a_play:表示するとき最初から再生する）
		/// </summary>
		public void SetActive(bool a_active, bool a_play)
		{
			if (a_play)
			{
				SetActive(a_active);
			}
			else
			{
				_ssp._obj.SetActive(a_active);
			}
		}

		/// <summary>
		/// タッチ：最後まで飛ばす
		/// </summary>
		public void CallTouch()
		{
			_ssp.AnimationStop();
			// Stops the animation and calls the registered end callback directly, as if it had
			// played to the end.
			_ssp._ssspr.FunctionPlayEnd(_ssp._obj_ssp);
		}
	}
}
