/*
 * Switches between numbered team decks on the team edit screen. InitDeckData receives the deck
 * dictionary, hands deck i+1 to the i-th TeamSelectEdit view, and wires the previous and next
 * buttons to step _nowSelectDeckId with wrap-around. SetDeckOn then shows only the chosen deck's
 * view, its "edit_num" number object and its lit on/off icon, and updates the formation label. The
 * remaining public methods forward cursor, detail and formation changes to the view at index
 * _nowSelectDeckId - 1, so deck ids are 1-based while list indexes are 0-based.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Team
{
	public class TeamEditChange : MonoBehaviour
	{
		/// <summary>
		/// Upper bound for the next button's wrap: stepping past 6 returns to deck 1.
		/// </summary>
		public const int ON_OFF_ICON_NUM = 6;

		[Header("■変更ボタン左右")]
		[SerializeField] ButtonAction _changeBtnPrev = null;
		[SerializeField] ButtonAction _changeBtnNext = null;

		[SerializeField][Header("■チームデータリスト")]
		List<TeamSelectEdit> _teamSelectList = null;

		[Header("■OnOffアイコンリスト")]
		[SerializeField] List<GameObject> _onOffIconlist = null;
		//-----------------------------------
		Dictionary<int, Deck2.DeckData> _deckDataList = null;

		/// <summary>
		/// 1-based deck id; every forwarding method indexes _teamSelectList with this value minus
		/// one.
		/// </summary>
		int _nowSelectDeckId = 1;

		/// <summary>
		/// マネージャから渡されたデッキデータをチーム表示部に渡す
		/// </summary>
		public void InitDeckData( Dictionary<int, Deck2.DeckData> deck_data_list, int start_deck_id = 1 )
		{
			_nowSelectDeckId = start_deck_id;
			_deckDataList = deck_data_list;

			// Deck i+1 is fetched directly, so the dictionary keys must run from 1 to Count
			// without gaps, and _teamSelectList needs at least Count entries.
			for(int i = 0; i < deck_data_list.Count;i ++)
			{
				_teamSelectList[i].InitDeckMember( deck_data_list[i+1] );
			}
			SetDeckOn( _nowSelectDeckId );
			// チーム変更左右用のボタンを設定する。
			if( _changeBtnPrev )
			{
				_changeBtnPrev.SetActionFunction( delegate
					{
						_nowSelectDeckId--;
						// Going back from deck 1 wraps to deck 6.
						if( _nowSelectDeckId < 1 )
						{
							_nowSelectDeckId = 6;
						}
						SetDeckOn( _nowSelectDeckId );
					} );
			}
			if( _changeBtnNext )
			{
				_changeBtnNext.SetActionFunction( delegate
					{
						_nowSelectDeckId++;
						if( _nowSelectDeckId > ON_OFF_ICON_NUM )
						{
							_nowSelectDeckId = 1;
						}
						SetDeckOn( _nowSelectDeckId );
					} );
			}
		}

		/// <summary>
		/// 現在選択してるデッキIDを取得する
		/// </summary>
		public int GetSelectDeckId()
		{
			return _nowSelectDeckId;
		}

		public void SetSelectDeckId( int deck_id )
        {
            // Only stores the id; nothing on screen changes until SetDeckOn is called.
            _nowSelectDeckId = deck_id;
		}

		public void SetDeckOn( int deck_id )
		{
			// The icon list is indexed with the same i, so it must be at least as long as
			// _teamSelectList. Example: deck_id 3 activates view 2, "edit_num/3" and icon 2, and
			// turns all the others off.
			for( int i = 0; i < _teamSelectList.Count; i++ )
			{
				if( i == deck_id - 1 )
				{
					_teamSelectList[i].gameObject.SetActive( true );
					GameObject edit_num_obj = Common.GetFindGameObj_formPath( this.gameObject,  "edit_num/" + deck_id.ToString() );
					edit_num_obj.SetActive( true );

					OnOffBehaviour on_off_beh = _onOffIconlist[i].GetComponent<OnOffBehaviour>();
					on_off_beh.setOn( true );
				}
				else
				{
					_teamSelectList[i].gameObject.SetActive( false );
					GameObject edit_num_obj = Common.GetFindGameObj_formPath( this.gameObject, "edit_num/" + (i+1).ToString() );
					edit_num_obj.SetActive( false );

					OnOffBehaviour on_off_beh = _onOffIconlist[i].GetComponent<OnOffBehaviour>();
					on_off_beh.setOn( false );
				}
			}

			SetFormationNum( deck_id );

			// The deck stats are reset only when the loaded scene is "team_edit".
			string _now_level = Application.loadedLevelName;
			switch( _now_level )
			{
				case "team_edit":
					if( (TeamSelectManager)CommonManager.Instance )
					{
						((TeamSelectManager)CommonManager.Instance).ResetDeckStat();
					}
					break;
			}
		}

		/// <summary>
		/// Of all the formation label children under "formation/", activates only the one whose
		/// type matches the formation of deck deck_id. Labels missing from the hierarchy are
		/// skipped.
		/// </summary>
		public void SetFormationNum( int deck_id )
		{
			int formation_data_id = _deckDataList[deck_id]._formation_id;
			GameLib.FormationMasterData.NODE formation_data = GameLib.GameMgr.GetInstance().GetFormationMasterData().GetFormationDataNode( formation_data_id );
			Dictionary<int, GameLib.FormationMasterData.NODE> formationDataAry = GameLib.GameMgr.GetInstance().GetFormationDataAry();

			// The master dictionary is read with keys 1 to Count, so its keys must be contiguous
			// from 1.
			for( int i = 0; i < formationDataAry.Count; i++ )
			{
				string formation_id = formationDataAry[i+1]._type;
				GameObject formation_data_txt = Common.GetFindGameObj_formPath( this.gameObject, "formation/" + formationDataAry[i+1]._type.ToString() );
				if( formation_data_txt != null )
				{
					if ( formation_data._type == formation_id )
					{
						formation_data_txt.SetActive( true );
					}
					else
					{
						formation_data_txt.SetActive( false );
					}
				}
			}
		}

		public void ChangeFormation( Deck2.DeckData deck_data)
		{
			// Updates the current deck's view first, then refreshes the label for the same deck.
			_teamSelectList[_nowSelectDeckId-1].ChangeFormation( deck_data);
			SetFormationNum( _nowSelectDeckId );
		}

		public void SetSelectCursor( int num = -1, bool is_bench = false, int select_num = -1, bool select_is_bench = false, int mode = 0 )
		{
			_teamSelectList[_nowSelectDeckId-1].SetSelectCursor( num, is_bench, select_num, select_is_bench, mode);
		}

		public void SetSelectCursor_League( int num = -1, bool is_bench = false, int select_num = -1, bool select_is_bench = false, int mode = 0 )
		{
			_teamSelectList[_nowSelectDeckId-1].SetSelectCursor_League( num, is_bench, select_num, select_is_bench, mode);
		}

		public void SetMemberDetail( StdChara.CharaDataEx chara_data, int num, StdChara.CharaDataEx change_chara_data, int change_num)
		{
			_teamSelectList[_nowSelectDeckId-1].SetMemberDetail( chara_data, num, change_chara_data, change_num);
		}

		public void SetBenchDetail( StdChara.CharaDataEx chara_data, int num, StdChara.CharaDataEx change_chara_data, int change_num)
		{
			_teamSelectList[_nowSelectDeckId-1].SetBenchDetail( chara_data, num, change_chara_data, change_num);
		}

		// Use this for initialization
		void Start()
		{
			
		}

		// Update is called once per frame
		void Update()
		{
		}
	}
}
