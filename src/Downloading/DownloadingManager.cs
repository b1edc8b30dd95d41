/*
 * Runs the tap mini-game shown during download. setState(1) resets the score and hearts, keeps the
 * screen awake, randomizes the first ball and hooks HitBall to its button. Each hit scores the
 * current ball and takes the next type from the next-ball marker. Meanwhile Update polls the
 * install and post-install work and shows the next button once both have finished; the instance
 * awakened last is published in Instance.
 */
using UnityEngine;
using GameLib;

namespace Downloading {
	/// <summary>
	/// ダウンロード中のミニゲーム（出てくるボールをタップして得点とハートを集める）
	/// ダウンロードが終わると次へボタンを出す
	/// </summary>
	public class DownloadingManager : MonoBehaviour {
		// ボールの種類
		private const int BALL_NORMAL	= 0;	// 普通のボール
		private const int BALL_GOLD		= 1;	// 金のボール
		private const int BALL_HEART	= 2;	// ハートのボール
		private const int BALL_TYPE_NUM	= 3;

		private const int POINT_NORMAL	= 1;
		private const int POINT_GOLD	= 5;
		// 報酬がもらえる得点
		private const int REWARD_POINT	= 20;

		public static DownloadingManager Instance { get; set; }

		[SerializeField] private DownLoadingHitObject	_ball;				// 出ているボール
		[SerializeField] private DownLoadingNextBallMark	_next_ball_mark;	// 次のボール表示
		[SerializeField] private TextUnit				_point_text;		// 得点
		[SerializeField] private TextUnit				_heart_text;		// ハートの数
		[SerializeField] private DownLoadingBtn			_end_btn;			// 次へボタン（ダウンロード完了後）

		// 0:待機 1:プレイ中
		private int _state = 0;
		private int _point = 0;
		private int _heart_num = 0;

		void Awake()
		{
			Instance = this;
		}

		void Update()
		{
			// Once the next button is shown this returns early, so polling stops.
			if (_state != 1 || _end_btn.gameObject.activeSelf)
			{
				return;
			}
			if (SingletonMonoBehaviour2<InstallMgr>.GetInstance().IsEndInstall() && GameMgr.GetInstance().isEndAfterInstall())
			{
				_end_btn.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// 状態の設定（1でミニゲーム開始）
		/// </summary>
		public void setState(int a_state)
		{
			_state = a_state;
			if (_state != 1)
			{
				return;
			}
			// プレイ中はスリープさせない
			Screen.sleepTimeout = SleepTimeout.NeverSleep;

			_point = 0;
			_heart_num = 0;
			gameObject.SetActive(true);
			_end_btn.gameObject.SetActive(false);

			_ball.setType(getNextBallType());
			_next_ball_mark.initBallSet();

			// Reuses a ButtonAction already on the ball, or adds one.
			ButtonAction button = _ball.GetComponent<ButtonAction>();
			if (button == null)
			{
				button = _ball.gameObject.AddComponent<ButtonAction>();
			}
			button.SetDecisionState(ButtonAction.State.NONE);
			button._scale_flg = false;
			button.SetActionFunction(HitBall);

			UpdateDisp();
		}

		/// <summary>
		/// 次に出すボールの種類を決める
		/// </summary>
		public int getNextBallType()
		{
			// Random.Range with int arguments excludes the maximum, so the result is 0, 1 or 2.
			return Random.Range(0, BALL_TYPE_NUM);
		}

		/// <summary>
		/// 報酬がもらえる得点に届いたか
		/// </summary>
		public bool checkPointReward()
		{
			// For example, four gold balls at 5 each, or twenty normal balls, reach 20.
			return REWARD_POINT <= _point;
		}

		public int getHeartNum()
		{
			return _heart_num;
		}

		public int getPoint()
		{
			return _point;
		}

		/// <summary>
		/// ミニゲームを隠す
		/// </summary>
		public void minigameHide()
		{
			_state = 0;
			gameObject.SetActive(false);
		}

		// ボールをタップした
		private void HitBall()
		{
			if (_state != 1)
			{
				return;
			}
			switch (_ball.getType())
			{
			case BALL_NORMAL:
				_point += POINT_NORMAL;
				break;
			case BALL_GOLD:
				_point += POINT_GOLD;
				break;
			case BALL_HEART:
				// A heart adds to its own count and gives no points.
				_heart_num++;
				break;
			}
			// After the first ball, each type comes from the marker rather than from
			// getNextBallType.
			_ball.setType(_next_ball_mark.getNextBalltype());
			UpdateDisp();
		}

		private void UpdateDisp()
		{
			_point_text.SetText("スコア " + _point);
			_heart_text.SetText("ハート " + _heart_num);
		}
	}
}
