/*
 * Shows one ball symbol by activating the image at the ball type's index and hiding the others;
 * init hides them all and resets the type to 0. A type outside the array is still stored but shows
 * no image.
 */
using UnityEngine;

namespace Downloading {
	/// <summary>
	/// ミニゲームの次に出るボールの表示（1つ分）
	/// </summary>
	public class DownLoadingNextBallSymbol : MonoBehaviour {
		[SerializeField] private GameObject[] _ball_obj;	// ボールの種類ごとの画像

		private int _ball_type = 0;

		/// <summary>
		/// 表示を消す
		/// </summary>
		public void init()
		{
			_ball_type = 0;
			for (int i = 0; i < _ball_obj.Length; i++)
			{
				_ball_obj[i].SetActive(false);
			}
		}

		/// <summary>
		/// ボールの種類を設定して表示
		/// </summary>
		public void setBallsymbol(int a_type)
		{
			_ball_type = a_type;
			for (int i = 0; i < _ball_obj.Length; i++)
			{
				_ball_obj[i].SetActive(i == a_type);
			}
		}

		public int getBallType()
		{
			return _ball_type;
		}
	}
}
