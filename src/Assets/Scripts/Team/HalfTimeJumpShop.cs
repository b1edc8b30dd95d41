/*
 * Sends the player from half time to the "shop" scene: Awake binds ActionScene and the click
 * sound. A click is ignored while a fade is running. Otherwise it sets the jump-shop flag on the
 * active HarfTimeEditManager, starts a 0.5-second fade load and sets the button to its decision
 * state.
 */
using UnityEngine;
using GameLib;


namespace Team
{
	/// <summary>
	/// ハーフタイム時、ショップへ移動するボタンアクション処理。
	/// </summary>
	public class HalfTimeJumpShop : ButtonAction
	{
		private string _scene = "shop";
		private float _fade_time = 0.5f;

		/// <summary>
		/// 初期化。
		/// </summary>
		public new void Awake ()
		{
			base.Awake ();
			SetActionFunction(ActionScene);
			SetPlaySe("se_0001");
		}
		
		/// <summary>
		/// 処理開始時に実行される通常処理。
		/// </summary>
		public new void Start ()
		{
			base.Start ();
		}
		
		/// <summary>
		/// 更新処理。
		/// </summary>
		public new void Update ()
		{
			base.Update ();
		}

		/// <summary>
		/// ショップシーンへ移動する
		/// </summary>
		public void ActionScene()
		{
			// フェード中かどうかチェック
			if(FadeManager.isFade() == false)
			{
				((HarfTimeEditManager)CommonManager.Instance).SetJumpShopFlg(true);
				// シーン移行
				SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel(_scene, _fade_time, -0.2f);
				SetState(ButtonAction.State.DECISION, false);
			}
		}
	}
}
