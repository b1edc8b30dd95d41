/*
 * Runs the dialog that trades fan points for normal vote tickets. Init wires the button and the
 * plus/minus control once, and Open then fills the rate text and caps the count. Each change from
 * the control goes through OnChgValue into _change_num, and the button and text refresh from
 * there. Pressing the button passes the chosen count to VoteManager, which does the exchange.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLib ;

namespace RankingVote
{
	/// <summary>
	/// 投票交換ダイアログ
	/// </summary>
	public class DialogChangeVote : ConfirmBase, PlusMinusBehaviour2.IEventCallback
	{
		[SerializeField]
		private TextUnit _fan_text = null;
		[SerializeField]
		private TextUnit _after_fan_text = null;
		[SerializeField]
		private TextUnit _ticket_num_text = null;
		[SerializeField]
		private TextUnit _after_ticket_num_text = null;
		[SerializeField]
		private TextUnit _use_fan_text = null;
		[SerializeField]
		private TextUnit _present_ticket_num_text = null;
		[SerializeField]
		private TextUnit _rate_text = null;
		[SerializeField]
		private ButtonAction _btn_change = null;
		[SerializeField]
		private PlusMinusBehaviour2 _plus_minus = null;

		private int _fan_point ;
		private int _ticket_num;
		
		/// <summary>
		/// Number of tickets chosen on the plus/minus control; Open resets it to 0.
		/// </summary>
		private int _change_num ;	// 交換したい数
		
		public void Init()
		{
			this.Off();

			this._btn_change.SetActionFunction( delegate(){
					this.PushChangeBtn();
			} );
			
			this._plus_minus.AddCallbackInterface(this);
		}

		/// <summary>
		/// Init must run first, because this relies on the control callback and the button action
		/// it registers.
		/// </summary>
		public void Open( int fan_point, int ticket_num )
		{
			this._change_num = 0;
			this._fan_point = fan_point;
			this._ticket_num = ticket_num ;
			
			// 交換レート
			// ファンポイント
			List<string> numAry = new List<string>();
			int use_fan = ((VoteManager)CommonManager.Instance).GetMasterData().GetTicketData( (int)TICKET.NORMAL ).use_fan ;
			numAry.Add( Common.GetValueCommaStr(use_fan) );
			// 投票券枚数
			numAry.Add( "1" );
			
			// The template in _rate_text is rewritten: each {...} becomes the next value in
			// numAry, and the text inside the braces is dropped. For example, "{a} pts = {b}
			// ticket" with use_fan 1000 becomes "1,000 pts = 1 ticket", assuming comma grouping.
			// Only two values exist, so the template can hold at most two brace pairs.
			string rateStr = string.Empty ;
			
			bool sw_flg = true;
			int num = 0 ;
			for(int i = 0; i < this._rate_text._text.Length; i++) {
				if( this._rate_text._text[i] == '{') {
					// {フラグON
					rateStr += numAry[num];
					num++ ;
					sw_flg = false ;
				}
				else if( this._rate_text._text[i] == '}') {
					// }フラグOFF
					sw_flg = true ;
				}
				else if( sw_flg == true ) {
					rateStr += this._rate_text._text[i];
				}
			}
			
			this._rate_text.SetText( rateStr, 0, false );

			// Integer division gives the most whole tickets the points can buy, e.g. 2500 / 1000 =
			// 2.
			int exchange = (int)this._fan_point / use_fan;
			
			this._plus_minus.MaxVal = exchange;
			this._plus_minus.SetVal(0);
			
			this.UpdateDrawObj();
			this.UpdateBtnState();
			
			this.On();
		}
		
		private void UpdateDrawObj()
		{
			int use_fan_point = ((VoteManager)CommonManager.Instance).GetMasterData().GetTicketData( (int)TICKET.NORMAL ).use_fan ;
			// 変動割合
			int fan_change_rate = this._change_num * use_fan_point ;

			int after_fan_point = this._fan_point - fan_change_rate ;

			this._fan_text.SetText( Common.GetValueCommaStr(this._fan_point), 0, false );
			this._after_fan_text.SetText( Common.GetValueCommaStr(after_fan_point), 0, false );
			this._use_fan_text.SetText( Common.GetValueCommaStr(fan_change_rate), 0, false );
			
			this._ticket_num_text.SetText( Common.GetValueCommaStr(this._ticket_num), 0, false );
			this._after_ticket_num_text.SetText( Common.GetValueCommaStr(this._ticket_num + this._change_num), 0, false );
			this._present_ticket_num_text.SetText( "(投票券" + Common.GetValueCommaStr(this._change_num) + "張)", 0, false );
		}

		private void PushChangeBtn()
		{
			// 投票交換処理はデータだけ投げる
			((VoteManager)CommonManager.Instance).SetChangeVoteData( (int)TICKET.NORMAL, this._change_num  );
			((VoteManager)CommonManager.Instance).PushBuyTicketBtn();
		}

		/// <summary>
		/// The exchange button stays disabled while the chosen count is 0.
		/// </summary>
		private void UpdateBtnState()
		{
			bool sw_flg = this._change_num > 0;
			this._btn_change._invalid_flg = !sw_flg;
		}
		
		public void OnSetValue(int after,int before)
		{
		}
		public void OnChgValue(int after,int before,bool isEnd)
		{
			// The value is read from the control itself instead of from the callback's arguments.
			this._change_num = this._plus_minus.Val;
			this.UpdateBtnState();
			this.UpdateDrawObj();
		}
	}
}
