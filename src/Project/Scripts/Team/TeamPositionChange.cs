/*
 * Shows the character picked for a position swap next to the character it would trade places with;
 * each panel switches between a "_case_not_empty" child and a "_case_empty" child. Selection state
 * lives in the TeamSelectManager reached through CommonManager.Instance: this component reads the
 * selected member number and bench flag from it and asks it to swap. Start wires the change and
 * cancel buttons. SetDetailPositionChange must run before SetDetailChara or SetDetailChangeChara,
 * because it looks up the child objects they toggle. The cancel path, SetEmptyCharaDetail, clears
 * both the local character data and the manager's selection.
 */
using UnityEngine;

namespace Team
{
	public class TeamPositionChange : MonoBehaviour 
	{
		[SerializeField][Header("■選択キャラ詳細")] GameObject _selectedPlayer = null;

		// キャラ選択時：空の場合
		GameObject _charaDetailObj = null;
		GameObject _charaEmptyObj = null;

		[SerializeField][Header("■ポジションを入れ替えるキャラ詳細")] GameObject _positionChangedPlayer = null;

		[SerializeField][Header("■選びなおすボタン")] ButtonAction _btnCancel = null;

		// ポジションチェンジ時のみ
		[SerializeField][Header("■ポジション交代ボタン")] ButtonAction _btnChange = null;
		GameObject _btnChangeObj = null;
		GameObject _changeCharaDetailObj = null;
		GameObject _changeCharaEmptyObj = null;

		// 状態
		StdChara.CharaDataEx _charaData = null;
		/// <summary>
		/// Together with _charaData, this is non-null only after the detail setters run;
		/// SetEmptyCharaDetail sets both back to null.
		/// </summary>
		StdChara.CharaDataEx _changeCharaData = null;

		private void Init()
		{
			// Looked up in this object's own hierarchy. Init ends by hiding it, and Update keeps
			// it hidden while either character is missing.
			_btnChangeObj = Common.GetFindGameObj_formPath( this.gameObject, "_case_changeable" );

			if (_btnChange)
			{
				_btnChange.SetActionFunction( delegate
					{
						// The swap uses the manager's current selection, not the character data
						// stored in this component.
						int num = ((TeamSelectManager)CommonManager.Instance).GetSelectMemberNum();
						bool is_bench = ((TeamSelectManager)CommonManager.Instance).GetSelectIsBench();
						((TeamSelectManager)CommonManager.Instance).SwapDeckChara( num, is_bench, true );
					} );
			}

			if (_btnCancel)
			{
				_btnCancel.SetActionFunction( delegate
					{
						SetEmptyCharaDetail();
					} );
			}

			_btnChangeObj.SetActive( false );
			
		}
		public void SetDetailPositionChange( StdChara.CharaDataEx chara_data = null, StdChara.CharaDataEx change_chara_data = null )
		{
			// Looked up again on every call, so these references are valid only after the first
			// call.
			_charaDetailObj = Common.GetFindGameObj_formPath( _selectedPlayer, "_case_not_empty" );
			_charaEmptyObj = Common.GetFindGameObj_formPath( _selectedPlayer, "_case_empty" );
			_changeCharaDetailObj = Common.GetFindGameObj_formPath( _positionChangedPlayer, "_case_not_empty" );
			_changeCharaEmptyObj = Common.GetFindGameObj_formPath( _positionChangedPlayer, "_case_empty" );

			if ( chara_data == null )
			{
				// 空の状態にする
				_charaDetailObj.SetActive( false );
				_charaEmptyObj.SetActive( true );
			}
			else
			{
				_charaDetailObj.SetActive( true );
				_charaEmptyObj.SetActive( false );

				SetDetailChara( chara_data );
			}

			if ( change_chara_data == null )
			{
				// 空の状態にする
				_changeCharaDetailObj.SetActive( false );
				_changeCharaEmptyObj.SetActive( true );
			}
			else
			{
				_changeCharaDetailObj.SetActive( true );
				_changeCharaEmptyObj.SetActive( false );

				SetDetailChangeChara( change_chara_data );
			}
		}

		/// <summary>
		/// Clears the manager's selection before redrawing: member and change numbers go to -1, the
		/// bench flag to false, and the cursor is cleared, which the cursor code reads as nothing
		/// selected.
		/// </summary>
		public void SetEmptyCharaDetail()
		{
			_charaData = null;
			_changeCharaData = null;
			
			((TeamSelectManager)CommonManager.Instance).SetSelectMemberNum( -1 ) ;
            ((TeamSelectManager)CommonManager.Instance).SetChangeCharaDeckNum( -1 ) ;
            ((TeamSelectManager)CommonManager.Instance).SetChangeCharaIsBench( false ) ;
            ((TeamSelectManager)CommonManager.Instance).SetSelectDeckCursor( -1,false,-1,false );
			
			// Shows both empty placeholders. The fields were nulled above because
			// SetDetailPositionChange does not touch them itself.
			SetDetailPositionChange( null, null );
		}

		public void SetDetailChara( StdChara.CharaDataEx chara_data )
		{
			_charaData = chara_data;
			
			_charaDetailObj.SetActive( true );
			_charaEmptyObj.SetActive( false );
			
			TeamCharaDetail team_chara_detail = _selectedPlayer.GetComponent<TeamCharaDetail>();
			// The position comes from the manager, looked up by the character's _man_id, not from
			// the data passed in.
			int position = ((TeamSelectManager)CommonManager.Instance).GetAffiliationPosition( chara_data._man_id );
			
			team_chara_detail.SetCharaDetail( chara_data, position, false );
		}

		public void SetDetailChangeChara( StdChara.CharaDataEx change_chara_data )
		{
			_changeCharaData = change_chara_data;

			_changeCharaDetailObj.SetActive( true );
			_changeCharaEmptyObj.SetActive( false );

			TeamCharaDetail change_team_chara_detail = _positionChangedPlayer.GetComponent<TeamCharaDetail>();
			int position = ((TeamSelectManager)CommonManager.Instance).GetAffiliationPosition( change_chara_data._man_id );

			change_team_chara_detail.SetCharaDetail( change_chara_data, position, false );
		}

		// Use this for initialization
		void Start()
		{
			Init();
		}

		// Update is called once per frame
		void Update() 
		{
			// While both characters are set, Update sends the swap request to the manager on every
			// frame, using the manager's current selection.
			if( _charaData != null && _changeCharaData != null )
			{
				int num = ((TeamSelectManager)CommonManager.Instance).GetSelectMemberNum();
				bool is_bench = ((TeamSelectManager)CommonManager.Instance).GetSelectIsBench();
				((TeamSelectManager)CommonManager.Instance).SwapDeckChara( num, is_bench, true );
			}
			else
			{
				_btnChangeObj.SetActive( false );
			}
		}
	}
}
