/*
 * Acts as either the this-month or the previous-month tab, chosen by _prev_month_flg, and is
 * paired with the other tab in _other_btn. A tab is pushable only while the other month is on
 * display. Pressing it disables itself, enables its partner, updates the month shown at the top,
 * sets RankingSaveData._this_month_flg and has RankingMonth rebuild the list. Awake sets a
 * provisional month from TimeManager's current time, and Init replaces it with the server's month
 * and installs the press action.
 */
using UnityEngine;
using System;

namespace Ranking
{
	public class RankingMonthButton : MonoBehaviour
	{
		//--------------------------------------------------------------
		//	Fields.
		//--------------------------------------------------------------
		//	Const.
		//--------------------------------------------------------------
		//	Member.
		//--------------------------------------------------------------
		[SerializeField] private bool _prev_month_flg;		// 先月ボタンの判定.

		/// <summary>
		/// EnablePush shows _show and hides _hide when the tab is pushable, and does the reverse
		/// otherwise.
		/// </summary>
		[SerializeField] private GameObject _hide;			// 非表示のスプライト.
		[SerializeField] private GameObject _show;			// 表示のスプライト.
		[SerializeField] private GameObject _month_image;	// 月スプライト.
		[SerializeField] private GameObject _other_btn;		// もう一つのボタン.

		[SerializeField] private GameObject _top_month;		// トップの月変更.

		[SerializeField] private ButtonAction _button;		// ボタンアクション.

		/// <summary>
		/// Month number from 1 to 12; the sprite displays receive _month - 1.
		/// </summary>
		private int _month;									// 何月か.
		private bool _able_push_flg	= true;					// 押下許可フラグ.

		//--------------------------------------------------------------
		//	Accessor.
		//--------------------------------------------------------------
		//	Const.
		//--------------------------------------------------------------
		//	Member.
		//--------------------------------------------------------------
		//--------------------------------------------------------------
		//	Methods.
		//--------------------------------------------------------------
		//	Unity.
		//--------------------------------------------------------------
		public void Awake (){
			DateTime now_date = TimeManager.GetNowDateTime( false );

			// 先月のボタンなら一月前にする.
			if( _prev_month_flg )
			{
				// The previous-month tab is pushable only while this month is showing, and the
				// this-month tab only while the past month is.
				EnablePush( SingletonMonoBehaviour< RankingSaveData >.Instance._this_month_flg );

				// AddMonths crosses the year boundary, so January gives December.
				now_date = now_date.AddMonths( -1 );
			}
			else
			{
				EnablePush( !SingletonMonoBehaviour< RankingSaveData >.Instance._this_month_flg );
			}

			_month = now_date.Month;

			_month_image.GetComponent< RankingPrefabChange >().SetAlpha( 1 );
		}

		// Update is called once per frame
		void Update (){
		}

		//--------------------------------------------------------------
		//	Member.
		//--------------------------------------------------------------
		/// <summary>
		/// 初期設定.
		/// </summary>
		public void Init( int month )
		{
			_month = month;

			// 先月のボタンなら一月前にする.
			if( _prev_month_flg )
			{
				EnablePush( SingletonMonoBehaviour< RankingSaveData >.Instance._this_month_flg );

				// Manual wrap of the server month: 1 becomes 12 and 5 becomes 4.
				_month --;
				if( _month < 1 )
				{
					_month = 12;
				}
			}
			else
			{
				EnablePush( !SingletonMonoBehaviour< RankingSaveData >.Instance._this_month_flg );
			}

			// 月表示.
			_month_image.GetComponent< RankingPrefabChange >().Change( _month - 1 );

			// ボタンアクション設定.
			_button.SetActionFunction(()=>
			{
				// Presses on the tab whose month is already showing are ignored.
				if( !_able_push_flg )
				{
					return;
				}

				PushButton();
			});
			
			_month_image.GetComponent< RankingPrefabChange >().SetAlpha( 1 );
		}

		/// <summary>
		/// ボタンの押下
		/// </summary>
		private void PushButton()
		{
			// 押下を許可しない.
			EnablePush( false );

			// もう一つのボタンを押下許可.
			_other_btn.GetComponent< RankingMonthButton >().EnablePush( true );

			// 先月ボタンの場合.
			if( _prev_month_flg )
			{
				_top_month.GetComponent< RankingPrefabChange >().Change( _month -1 );
			}
			else
			{
				_top_month.GetComponent< RankingPrefabChange >().Change( _month -1 );
			}

			// The previous-month tab sets the flag to false and the this-month tab sets it to
			// true, before ChangeRanking reads it.
			SingletonMonoBehaviour< RankingSaveData >.Instance._this_month_flg = !_prev_month_flg;

			// ランキングの表示を変更.
			RankingMonth.Instance.ChangeRanking();
		}

		/// <summary>
		/// 押下許可設定.
		/// </summary>
		public void EnablePush( bool enable_flg = true )
		{
			if( enable_flg )
			{
				_hide.SetActive( false );
				_show.SetActive( true );

				_able_push_flg = true;
			}
			else
			{
				_hide.SetActive( true );
				_show.SetActive( false );

				_able_push_flg = false;
			}
		}
	}
}
