/*
 * SubWnd is the base for result-screen popups. Startup stores the root screen object, and StartWnd
 * is an empty hook that derived windows override to build their display. AddAnimTextObj shows a
 * number on a TextUnit. After StartAnim it steps that number from the start value to the end value
 * one frame at a time, then reports completion through IsFinish.
 */
using UnityEngine;
using System.Collections;

namespace League2Result
{
	/// <summary>
	/// サブ画面のポップアップのベース
	/// </summary>
	public class SubWnd : MonoBehaviour
	{
		protected Main_League2Result _root;

		///	コンストラクタ
		public SubWnd(){
		}

		#region プロセス

		public virtual void Startup( Main_League2Result root ){
			_root = root;
		}

		public virtual void StartWnd(){}
		#endregion

		#region オブジェクト制御
		/// アクティブ
		public void SetActive(bool enable){
			gameObject.SetActive(enable);
		}
		#endregion
	}

	/// <summary>
	/// 数値をカウントアップさせる機能
	/// </summary>
	public class AddAnimTextObj : MonoBehaviour {
		private long			_start_val;
		private long			_end_val;
		private int				_frame;
		private TextUnit        _target_text;
		private Coroutine	 	_coroutine;
		private string			_se_id;
		private bool			_is_finish;

		/// <summary>
		/// 起動
		/// </summary>
		/// <param name="start_val">Start_val.</param>
		/// <param name="end_val">End_val.</param>
		/// <param name="frame">Frame.</param>
		/// <param name="target_obj">Target_obj.</param>
		/// <param name="se_id">Se_id.</param>
		public void Startup(long start_val , long end_val , int frame , GameObject target_obj , string se_id)
		{
			_start_val 		= start_val;
			_end_val		= end_val;
			_target_text 	= target_obj.GetComponent<TextUnit>();
			_frame			= frame;
			_se_id			= se_id;
			// Shows the start value at once and clears the finished flag, so IsFinish stays false
			// until a StartAnim run completes.
			UpdateParam(_start_val);

			_is_finish	= false;
		}

		public void StartAnim()
		{
			if( _coroutine != null ){
				StopCoroutine(_coroutine);
				_coroutine = null;
			}
			_coroutine = StartCoroutine(tmp_func());
		}

		/// <summary>
		/// パラメータの更新
		/// </summary>
		/// <param name="now_val">Now_val.</param>
		private void UpdateParam(long now_val){
			_target_text.SetText(Common.GetValueCommaStr(now_val));
		}

		IEnumerator tmp_func()
		{
			long val = _end_val - _start_val;
			// 変化分の存在チェック
			if(	_frame != 0 ){
				// Integer division drops the remainder, and the final write covers it. For
				// example, 1000 to 1100 over 60 frames adds 1 per frame and reaches 1060, then
				// 1100 is shown.
				long add_val = val/_frame;
				long now_val = _start_val;
				// _frame is reread on every pass, so a Startup call with frame 1 during a run ends
				// the loop at the next check. The sound plays on passes 0, 3, 6 and so on.
				for (int i = 0; i < _frame; i++) {
					if( string.IsNullOrEmpty(_se_id) == false && i%3 == 0 )
						AudioManager.PlaySe(_se_id);
					now_val += add_val;
					UpdateParam(now_val);
					yield return null;
				}
			}
			// 確定値の設置
			UpdateParam(_end_val);
			_is_finish	= true;
			yield return null;
		}

		public bool IsFinish(){
			return _is_finish;
		}
	}
}
