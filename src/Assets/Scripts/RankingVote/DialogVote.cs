/*
 * Runs the dialog for casting normal vote tickets on one character. SetTicketData stores the
 * counts per ticket id, and Open shows the character and caps the plus/minus control by both
 * tickets held and votes left today. OnChgValue copies the control's value into use_ticket_num and
 * refreshes the text and button. PushVoteBtn passes the character and count to VoteManager, which
 * does the vote.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLib ;

namespace RankingVote
{
	/// <summary>
	/// 投票ダイアログ
	/// </summary>
	public class DialogVote : ConfirmBase, PlusMinusBehaviour2.IEventCallback
	{
		[SerializeField]
		private TextUnit _use_ticket_num_text = null;
		[SerializeField]
		private TextUnit _vote_num_text = null;
		[SerializeField]
		private TextUnit _today_vote_num_text = null;
		[SerializeField]
		private TextUnit _after_vote_num_text = null;
		[SerializeField]
		private TextUnit _chara_name_text = null;
		[SerializeField]
		private TextUnit _chara_name_furigana_text = null;
		[SerializeField]
		private ButtonAction _btn_vote = null;
		[SerializeField]
		private NaviChara _chara_obj = null;
		[SerializeField]
		private PlusMinusBehaviour2 _plus_minus = null;

		private int _chara_id;

		/// <summary>
		/// Per-ticket-id state keyed by ticket id. Only the TICKET.NORMAL entry is read here, so it
		/// must be set through SetTicketData before Open, or the dictionary lookup throws.
		/// </summary>
		private Dictionary<int,DialogTicketData> _ticket_data = new Dictionary<int,DialogTicketData>();
		public class DialogTicketData
		{
			public int vote_num;
			public int ticket_num;
			public int today_vote_num;
			/// <summary>
			/// Daily vote cap; today_vote_num is how many votes have already been cast today.
			/// </summary>
			public int date_vote_max;
			/// <summary>
			/// Tickets chosen to spend in this dialog; it is reset to 0 on every SetTicketData
			/// call.
			/// </summary>
			public int use_ticket_num;
		}

		public void Init()
		{
			this.Off();

			this._btn_vote.SetActionFunction( delegate(){
					this.PushVoteBtn();
			} );
			
			this._plus_minus.AddCallbackInterface(this);
		}

		/// <summary>
		/// Adds the entry on first use and overwrites all fields on later calls for the same id.
		/// </summary>
		public void SetTicketData( int in_ticket_id,int in_vote_num,int in_ticket_num, int in_today_vote_num, int in_date_vote_max )
		{
			if( ! this._ticket_data.ContainsKey( in_ticket_id ) ) {
				this._ticket_data.Add(in_ticket_id,new DialogTicketData() );
			}
			this._ticket_data[in_ticket_id].vote_num = in_vote_num ;
			this._ticket_data[in_ticket_id].ticket_num = in_ticket_num ;
			this._ticket_data[in_ticket_id].today_vote_num = in_today_vote_num ;
			this._ticket_data[in_ticket_id].date_vote_max = in_date_vote_max ;
			this._ticket_data[in_ticket_id].use_ticket_num = 0 ;
		}

		public void Open( int chara_id )
		{
			CharaMasterData chara_data = GameMgr.GetInstance().GetCharaMasterData( chara_id );
			this._chara_obj.SetChara( chara_id, 0, 0, StdChara.FACE.BASIC, false, false );
			this._chara_id = chara_id ;
			this._chara_name_text.SetText( chara_data._name ,0,false);
			this._chara_name_furigana_text.SetText( chara_data._furigana ,0,false);

			this.UpdateDrawObj();
			this.UpdateBtnState();

			// 以下の数量以上には投票できない
			// ・投票券枚数
			// ・本日獲得できる残り投票数
			int max = this._ticket_data[(int)TICKET.NORMAL].ticket_num ;
			// The cap is the smaller of tickets held and votes left today, e.g. 10 tickets with a
			// cap of 5 and 3 used gives max = 2. It can go below 0 if today_vote_num is above
			// date_vote_max.
			if( max > (this._ticket_data[(int)TICKET.NORMAL].date_vote_max - this._ticket_data[(int)TICKET.NORMAL].today_vote_num) ) {
				max = this._ticket_data[(int)TICKET.NORMAL].date_vote_max - this._ticket_data[(int)TICKET.NORMAL].today_vote_num ;
			}
			this._plus_minus.MaxVal = max;
			this._plus_minus.SetVal(0);

			this.On();
		}
		
		private void UpdateDrawObj()
		{
			// Tickets left after voting, e.g. 10 held − 2 chosen = 8.
			int after_num = this._ticket_data[(int)TICKET.NORMAL].ticket_num - this._ticket_data[(int)TICKET.NORMAL].use_ticket_num ;

			this._vote_num_text.SetText( Common.GetValueCommaStr(this._ticket_data[(int)TICKET.NORMAL].ticket_num), 0, false );
			this._use_ticket_num_text.SetText( Common.GetValueCommaStr(this._ticket_data[(int)TICKET.NORMAL].use_ticket_num), 0, false );
			// The "today" text shows the votes still left after this choice, e.g. max 5, used 3,
			// choosing 1 shows 1.
			int sum_vote = this._ticket_data[(int)TICKET.NORMAL].use_ticket_num + this._ticket_data[(int)TICKET.NORMAL].today_vote_num;
			this._today_vote_num_text.SetText( Common.GetValueCommaStr(this._ticket_data[(int)TICKET.NORMAL].date_vote_max - sum_vote), 0, false );
			this._after_vote_num_text.SetText( Common.GetValueCommaStr(after_num), 0, false );
		}

		private void PushVoteBtn()
		{
			// 投票処理はデータだけ投げる
			((VoteManager)CommonManager.Instance).SetVoteCharaData( this._chara_id, (int)TICKET.NORMAL, this._ticket_data[(int)TICKET.NORMAL].use_ticket_num  );
			((VoteManager)CommonManager.Instance).PushVoteBtn();
		}

		private void UpdateBtnState()
		{
			// The vote button stays disabled while no tickets are chosen.
			bool sw_flg = this._ticket_data[(int)TICKET.NORMAL].use_ticket_num > 0;
			this._btn_vote._invalid_flg = !sw_flg;
		}
		
		public void OnSetValue(int after,int before)
		{
		}
		public void OnChgValue(int after,int before,bool isEnd)
		{
			// While the value is still changing, the stored count keeps the previous value, and
			// only the final value (isEnd) is committed.
			this._ticket_data[(int)TICKET.NORMAL].use_ticket_num = before ;
			if( isEnd ) {
				this._ticket_data[(int)TICKET.NORMAL].use_ticket_num = after ;
			}
			this.UpdateBtnState();
			this.UpdateDrawObj();
		}
	}
}
