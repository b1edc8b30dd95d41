/*
 * Base for the sub-windows of a league selection screen. Every hook is virtual; the defaults only
 * activate the GameObject on start and deactivate it on end, and report IsOKStartWnd true and
 * IsShowMotivation false.
 */
using UnityEngine;

namespace League2Select
{
	/// <summary>
	/// リーグ選択画面のサブウインドウのベース（Main_League2Selectがウインドウを切り替える）
	/// </summary>
	public class SubWnd : MonoBehaviour
	{
		/// <summary>
		/// Empty, since Unity creates components itself; per-window setup belongs in StartupWnd.
		/// </summary>
		public SubWnd(){
		}

		/// 開始前の準備（ロードなど）
		public virtual void StartupWnd(){}
		/// 開始できるか
		public virtual bool IsOKStartWnd(){ return true; }
		/// フッターメニューの設定
		public virtual void StartupMenu(){}
		/// 開始
		public virtual void StartWnd(){ gameObject.SetActive(true); }
		/// 戻ってきたときの開始（準備なし）
		public virtual void StartWnd_Quick(){ gameObject.SetActive(true); }
		/// 終了
		public virtual void EndWnd(bool is_back){ gameObject.SetActive(false); }
		/// 破棄
		public virtual void DestoryWnd(){}
		/// 次のウインドウへ
		public virtual void MoveNextWnd(int param_val = 0, params object[] param_obj_ary){}
		/// 前のウインドウへ
		public virtual void MovePrevWnd(int param_val = 0, params object[] param_obj_ary){}
		/// やる気を表示するか
		public virtual bool IsShowMotivation(){ return false; }
	}
}
