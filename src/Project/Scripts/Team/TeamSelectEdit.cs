/*
 * Builds and drives one deck's formation view: eleven starting-member units placed on the pitch
 * from formation master data, plus a bench panel. InitDeckMember resolves the deck's formation and
 * instantiates the units; ChangeFormation later moves those same units for a newly chosen
 * formation. Each cursor method takes the new tap (num, is_bench) and the current selection
 * (select_num, select_is_bench) and decides whether to show, keep or clear highlights. There is a
 * plain variant using TeamCharaUnit and BenchMember, and a League variant using the League
 * components on the same objects. The detail methods refresh the icons of up to two slots after a
 * change.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Team
{
	public class TeamSelectEdit : MonoBehaviour
	{
		[Header("■使用するキャラユニットのプレハブのパス")]
		[SerializeField]
		string _charaUnitName = "Prefabs/Team/TeamCharaUnit";

		[Header("■キャラアイコン配置の原点")]
		[SerializeField]
		GameObject _formationPosRoot = null;

		[Header("■ベンチキャラ詳細")]
		[SerializeField]
		GameObject _benchCharaObj = null;

		/// <summary>
		/// Cached master node; the slot positions and position codes for the 11 starters are both
		/// read from it by slot index.
		/// </summary>
		GameLib.FormationMasterData.NODE _formationData;

		/// <summary>
		/// Filled in slot order, so index i is formation slot i; the cursor and detail methods
		/// expect at least 11 entries.
		/// </summary>
		private List<GameObject> _startingMemberList = new List<GameObject>();
		private List<GameObject> _benchMemberList = new List<GameObject>();

		public void InitDeckMember( Deck2.DeckData deck_data  )
		{
			// フォーメーション情報取得
			int formation_id = deck_data._formation_id;
			_formationData = GameLib.GameMgr.GetInstance().GetFormationMasterData().GetFormationDataNode( formation_id );

			switch( _charaUnitName )
			{
				case "Prefabs/Team/TeamCharaUnit":
					SetUpCharaUnit_TeamCharaUnit( deck_data );
					break;
			}
		}

		public void SetUpCharaUnit_TeamCharaUnit( Deck2.DeckData deck_data )
		{
			// The formation arrays and the member list must each have at least 11 entries.
			const int member_num = 11;
			int[] member_ary = deck_data._member_list.ToArray();
			int deck_id = deck_data._deck_id;

			// チーム編成キャラアイコンの配置
			StdChara.CharaDataEx chara_data;
			for( int i = 0; i < member_num; i++ )
			{
				// 指定したフォーメーションIDの相対位置を取得
				float x = _formationData._pos_ary[i].x;
				float y = _formationData._pos_ary[i].y;

				// チームユニットをインスタンス化
				GameObject team_object = Instantiate( Resources.Load( _charaUnitName ) ) as GameObject;
				// 指定コードのCharaDataと編成位置キャラIDは配置順にチームDataから取得
				team_object.transform.position = _formationPosRoot.transform.position + new Vector3( x, y, 3 );
				TeamCharaUnit team_chara = team_object.GetComponent<TeamCharaUnit>();

				int chara_code = member_ary[i];
				chara_data = GameLib.GameMgr.GetInstance().GetCharaData( chara_code );
				// An empty or unknown slot still gets a unit, initialized with character id -1.
				int chara_id = (chara_data != null) ? chara_data._chara_id : -1;
				string position_code_str = _formationData._postion_id_ary[i];
				// Drops the first eight characters, parses the rest as an integer and shifts it to
				// zero-based. For example, a remainder of "05" gives position code 5 and
				// position_id 4. int.Parse throws if the remainder is not numeric.
				position_code_str = position_code_str.Substring( 8 );
				int position_code = int.Parse( position_code_str );
				int position_id = position_code - 1;
				team_chara.Init( chara_id, "Default", "front", 10, i, false, deck_id, position_id );
				// Viewのルートゲームオブジェクト配下に配置（アクティブ化の一括処理のため）
				team_object.transform.parent = _formationPosRoot.gameObject.transform;

				// リストに追加
				_startingMemberList.Add( team_object );
			}

			List<int> _bench_member_id_list = new List<int>();
			// The bench panel receives the deck's own bench id list.
			_bench_member_id_list = deck_data._bench_list;

			// ベンチキャラ情報ちょこっと表示
			BenchMember bench_chara_course_ui_con = _benchCharaObj.GetComponent<BenchMember>();
			bench_chara_course_ui_con.SetBenchMember( _bench_member_id_list );
		}

		public void SetSelectCursor( int num = -1, bool is_bench = false, int select_num = -1, bool select_is_bench = false, int mode = 0 )
		{
			const int member_num = 11;

			// Both values at -1 clear everything: SetSelectCursor2 with -1 matches no slot, so all
			// starter cursors go off and the bench cursor is set to -1.
			if( num == -1 && select_num == -1) // カーソル表示をけす
			{
				SetSelectCursor2( num, false );
				return;
			}

			// Tapping the already selected slot changes nothing.
			if ( num == select_num && is_bench == select_is_bench )
			{
				// 自分選択してる
				return;
			}

			// With no current selection, the tapped slot becomes the only highlighted one.
			if( select_num <= -1 )
			{
				// 最初の選択
				SetSelectCursor2( num, is_bench );
			}
			else
			{
				// 他の選択者いる
				for( int i = 0; i < member_num; i++ )
				{
					// With a selection already present, this second tap clears every starter
					// cursor and the bench cursor, passing mode on to the bench panel.
					TeamCharaUnit ctlUnit = _startingMemberList[i].GetComponent<TeamCharaUnit>();
					if( ctlUnit == null ) 
						continue;
					ctlUnit.SetCursor( false, false );
				}

				BenchMember ctlUnit2 = _benchCharaObj.GetComponent<BenchMember>();
				ctlUnit2.SetSelectCursor(-1, true, mode);

			}
		}

		/// <summary>
		/// Highlights exactly one slot and turns the cursor off everywhere else. When is_bench is
		/// false the slot is starter index 0 to 10; otherwise it is bench slot num.
		/// </summary>
		public void SetSelectCursor2( int num, bool is_bench )
		{
			const int member_num = 11;

			if( !is_bench )	{
				for( int i = 0; i < member_num; i++ )
				{
					TeamCharaUnit ctlUnit = _startingMemberList[i].GetComponent<TeamCharaUnit>();
					if( num == i )
					{
						// num番目を選択カーソル->ON
						if( ctlUnit != null ) 
							ctlUnit.SetCursor( true, false );
					} else {
						// 他はOFF
						if( ctlUnit != null ) 
							ctlUnit.SetCursor( false, false );
					}
				}

				BenchMember ctlUnit2 = _benchCharaObj.GetComponent<BenchMember>();
				ctlUnit2.SetSelectCursor(-1, true, 0 );
			} else {
				BenchMember ctlUnit = _benchCharaObj.GetComponent<BenchMember>();
				ctlUnit.SetSelectCursor(num, true, 0 );

				for( int i = 0; i < member_num; i++ )
				{
					TeamCharaUnit ctlUnit1 = _startingMemberList[i].GetComponent<TeamCharaUnit>();
					// 他はOFF
					if( ctlUnit1 != null )
						ctlUnit1.SetCursor( false, false );
				}
			}
		}

		/// <summary>
		/// Same decision order as SetSelectCursor, applied to the League.LeagueCharaUnit and
		/// League.LeagueBenchMember components.
		/// </summary>
		public void SetSelectCursor_League( int num = -1, bool is_bench = false, int select_num = -1, bool select_is_bench = false, int mode = 0 )
		{
			const int member_num = 11;

			if( num == -1 && select_num == -1 ) {
				// カーソル表示をけす
				SetSelectCursor2_League( num, false );
				return;
			}

			if ( num == select_num && is_bench == select_is_bench )
			{
				// 自分選択してる
				return;
			}

			if( select_num <= -1 )
			{
				// 最初の選択
				SetSelectCursor2_League( num, is_bench );
			}
			else
			{
				// 他の選択者いる
				for( int i = 0; i < member_num; i++ )
				{
					// ※全員一応OFFにしておく
					League.LeagueCharaUnit ctlUnit = _startingMemberList[i].GetComponent<League.LeagueCharaUnit>();
					// Units without the League component are skipped.
					if( ctlUnit == null ) 
						continue;
					ctlUnit.SetCursor( false );
				}

				League.LeagueBenchMember ctlUnit2 = _benchCharaObj.GetComponent<League.LeagueBenchMember>();
				ctlUnit2.SetSelectCursor(-1, true, mode );
			}
		}

		/// <summary>
		/// League counterpart of SetSelectCursor2, with the same on/off rules.
		/// </summary>
		public void SetSelectCursor2_League( int num, bool is_bench )
		{
			const int member_num = 11;

			if( !is_bench )
			{
				for( int i = 0; i < member_num; i++ )
				{
					League.LeagueCharaUnit ctlUnit = _startingMemberList[i].GetComponent<League.LeagueCharaUnit>();
					if( num == i )
					{
						// num番目を選択カーソル->ON
						if( ctlUnit != null ) {
							ctlUnit.SetCursor( true );
						}
					}
					else
					{
						if( ctlUnit != null ) {
							// 他はOFF
							ctlUnit.SetCursor( false );
						}
					}
				}

				League.LeagueBenchMember ctlUnit2 = _benchCharaObj.GetComponent<League.LeagueBenchMember>();
				ctlUnit2.SetSelectCursor(-1, true, 0);
			}
			else
			{
				League.LeagueBenchMember ctlUnit = _benchCharaObj.GetComponent<League.LeagueBenchMember>();
				ctlUnit.SetSelectCursor(num, true, 0);

				for( int i = 0; i < member_num; i++ )
				{
					League.LeagueCharaUnit ctlUnit1 = _startingMemberList[i].GetComponent<League.LeagueCharaUnit>();
					// 他はOFF
					if( ctlUnit1 != null )
						ctlUnit1.SetCursor( false );
				}
			}
		}

		/// <summary>
		/// Refreshes the icon of slot num and, for a swap, slot change_num. A null entry skips its
		/// slot, so passing null and -1 updates a single slot, as ChangeFormation does.
		/// </summary>
		public void SetMemberDetail( StdChara.CharaDataEx chara_data, int num, StdChara.CharaDataEx change_chara_data, int change_num )
		{
			if (chara_data != null)
			{
				TeamCharaUnit ctl_view = _startingMemberList[num].GetComponent<TeamCharaUnit>();
				if( ctl_view != null )
				{
					ctl_view.UpdateIcon( chara_data );
				}
			}
			if (change_chara_data != null)
			{
				TeamCharaUnit ctl_view = _startingMemberList[change_num].GetComponent<TeamCharaUnit>();
				if( ctl_view != null )
				{
					ctl_view.UpdateIcon( change_chara_data );
				}
			}
		}

		/// <summary>
		/// Bench counterpart of SetMemberDetail; a null character skips that bench slot.
		/// </summary>
		public void SetBenchDetail( StdChara.CharaDataEx chara_data, int num, StdChara.CharaDataEx change_chara_data, int change_num )
		{
			BenchMember bench_member = _benchCharaObj.GetComponent<BenchMember>();
			if (chara_data != null)
			{
				bench_member.SetMemberDetail(chara_data, num );
			}
			if (change_chara_data != null)
			{
				bench_member.SetMemberDetail(change_chara_data, change_num );
			}
			
		}

		/// <summary>
		/// Reuses the eleven existing units instead of creating new ones, so InitDeckMember must
		/// have run first.
		/// </summary>
		public void ChangeFormation( Deck2.DeckData deck_data)
		{
			const int member_num = 11;

			// チーム編成キャラアイコンの配置
			int[] member_ary = deck_data._member_list.ToArray();
			StdChara.CharaDataEx chara_data;
			// The formation id comes from the manager, not from deck_data; deck_data supplies only
			// the member codes.
			int formation_id = ((TeamSelectManager)CommonManager.Instance).GetFormationId();
			_formationData = GameLib.GameMgr.GetInstance().GetFormationMasterData().GetFormationDataNode( formation_id );

			for( int i = 0; i < member_num; i++ )
			{
				// 指定したフォーメーションIDの相対位置を取得
				float x = _formationData._pos_ary[i].x;
				float y = _formationData._pos_ary[i].y;

				// 指定コードのCharaDataと編成位置キャラIDは配置順にチームDataから取得
				_startingMemberList[i].transform.position = _formationPosRoot.transform.position + new Vector3(x,y,3);
				TeamCharaUnit team_chara = _startingMemberList[i].GetComponent<TeamCharaUnit>();
				int chara_code = member_ary[i];
				chara_data = GameLib.GameMgr.GetInstance().GetCharaData( chara_code );
				// Empty slots are moved but get no position index and no icon refresh.
				if( chara_data != null )
				{
					string position_code_str = _formationData._postion_id_ary[i];
					position_code_str = position_code_str.Substring( 8 );
					int position_code = int.Parse( position_code_str );
					// Writes the zero-based position straight into the shared character data,
					// parsed the same way as in SetUpCharaUnit.
					chara_data._affiliation_position_index = position_code - 1;
					SetMemberDetail( chara_data, i, null, -1 );
				}
				// Runs for every slot, filled or empty.
				team_chara.SetPosition( -1,-1);
				team_chara.SetBasePosition();
			}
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
