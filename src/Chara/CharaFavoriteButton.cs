/*
 * A button that flips a favorite flag held as 0 or 1 and mirrors it on an icon; GetFavorite reads
 * the current value back.
 */
using UnityEngine;

namespace Chara
{
	/// <summary>
	/// お気に入りボタン（押すたびにオン・オフ、サーバーへはシーン終了時に送る）
	/// </summary>
	public class CharaFavoriteButton : ButtonAction
	{
		[SerializeField] private OnOffBehaviour _icon;	// お気に入りの表示

		private int _favorite = 0;

		/// <summary>
		/// 初期化（a_favorite:1でお気に入り）
		/// </summary>
		public void Init(int a_favorite)
		{
			// Any non-zero value counts as favorite here, but the first press normalizes it:
			// Init(2) shows the icon on, and one press stores 0.
			_favorite = a_favorite;
			_icon.setOn(_favorite != 0);
			SetDecisionState(State.NONE);
			SetActionFunction(() => {
				_favorite = (_favorite != 0) ? 0 : 1;
				_icon.setOn(_favorite != 0);
			});
		}

		/// <summary>
		/// 今のお気に入り（1でお気に入り）
		/// </summary>
		public int GetFavorite()
		{
			return _favorite;
		}
	}
}
