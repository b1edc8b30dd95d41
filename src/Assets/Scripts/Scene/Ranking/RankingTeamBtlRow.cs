/*
 * Shows one row of the team battle ranking from string data. SetData adds a character icon when
 * all icon fields are present and fills the rank number, name and point text. It then shows the
 * battle-phase or result-phase layout depending on whether both team name and rank are filled.
 */
using UnityEngine;
using Ranking ;
using GameLib ;
using LitJson ;

namespace Ranking
{
	public class RankingTeamBtlRow : MonoBehaviour
	{
		/// <summary>
		/// All values are strings ready for display. Null icon fields mean the row gets no icon.
		/// </summary>
		public class TeamBtlRowData
		{
			public string _ranking_no ;
			public string _rank;
			public string _icon_id ;
			public string _icon_costume ;
			public string _icon_pose ;
			public string _owner_name ;
			public string _point;
			public string _team_name ;

			/// <summary>
			/// Rank and team name start empty, so a row whose fields are not set uses the
			/// battle-phase layout. The icon fields start as null, so it gets no icon.
			/// </summary>
			public TeamBtlRowData()
			{
				this._rank = string.Empty;
				this._owner_name = string.Empty ;
				this._team_name = string.Empty ;
				this._icon_id = null ;
				this._icon_costume = null ;
				this._icon_pose = null ;
			}
		}
		
		[SerializeField]
		private GameObject _ranking_no;
		[SerializeField]
		private GameObject _icon;
		[SerializeField]
		private GameObject _name;
		[SerializeField]
		private GameObject _rank;
		[SerializeField]
		private GameObject _point;
		[SerializeField]
		private GameObject _team_name;

		public void SetData( TeamBtlRowData row_data )
		{
			// All three icon fields must be non-null. Each must also parse as an int, or int.Parse
			// throws.
			if( row_data._icon_id != null && row_data._icon_pose != null && row_data._icon_costume != null )
			{
				int pose_id = int.Parse( row_data._icon_pose ) ;
				int costume_id = int.Parse( row_data._icon_costume ) ;

				GameObject set_icon_object = GameObject.Instantiate( Resources.Load("Prefabs/Common/Icon")) as GameObject;
				// Arguments go in id, pose, costume order, with NOT_TOUCH as the frame.
				set_icon_object.GetComponent<ObjectIcon>().SetIcon( ObjectIcon.TYPE.CHARA_ICON ,ObjectIcon.SIZE.SIZE_96, int.Parse(row_data._icon_id ),int.Parse(row_data._icon_pose ),int.Parse(row_data._icon_costume ),ObjectIcon.FRAME.NOT_TOUCH);
				
				set_icon_object.GetComponent<ObjectIcon>().SetLayer( "Default", "front" ,10);
				bool back1 = false;
				// Pose 0 with costume 0 uses the first back panel ("face120_back"); any other pose
				// or costume uses "face120_back2".
				if (pose_id == 0 && costume_id == 0) {
					back1 = true;
				}
				Common.GetFindGameObj(this.gameObject, "face120_back" ).SetActive( back1 );
				Common.GetFindGameObj(this.gameObject, "face120_back2" ).SetActive( !back1 );

				set_icon_object.transform.parent = _icon.transform ;
				set_icon_object.transform.localPosition = new Vector3( 0.0f,0.0f,0.0f ) ;
				// Copies the slot's layer onto every child of the icon so the whole icon renders
				// with the row.
				this.SetLayerForObject( set_icon_object, _icon.layer );
			}
			
			_ranking_no.GetComponent<TextUnit>().SetText( row_data._ranking_no ,0,false);
			_name.GetComponent<TextUnit>().SetText( row_data._owner_name ,0,false);
			_point.GetComponent<TextUnit>().SetText( row_data._point ,0,false);
			
			// One empty value is enough to pick the battle-phase layout; the result layout needs
			// both rank and team name.
			if (row_data._team_name == string.Empty || row_data._rank == string.Empty) {
				this.SetDataOnBtlPhase( row_data );
			} else {
				this.SetDataOnResult( row_data );
			}
		}

		/// <summary>
		/// Turns on only the battle-phase layout and puts the owner name into its text.
		/// </summary>
		protected void SetDataOnBtlPhase( TeamBtlRowData row_data )
		{
			GameObject btl_phase_object = Common.GetFindGameObj_formPath(this.gameObject, "btl_phase") ;
			GameObject result_phase_object = Common.GetFindGameObj_formPath(this.gameObject, "result_phase") ;
			
			btl_phase_object.SetActive( true );
			result_phase_object.SetActive( false );
			Common.SetFindTextVal2( btl_phase_object, "_dytext_owner_name_game_time", row_data._owner_name, 0 );
		}

		/// <summary>
		/// Turns on only the result layout and fills the owner name, rank and team name.
		/// </summary>
		protected void SetDataOnResult( TeamBtlRowData row_data )
		{
			GameObject btl_phase_object = Common.GetFindGameObj_formPath(this.gameObject, "btl_phase") ;
			GameObject result_phase_object = Common.GetFindGameObj_formPath(this.gameObject, "result_phase" ) ;

			btl_phase_object.SetActive( false );
			result_phase_object.SetActive( true );
			Common.SetFindTextVal2( result_phase_object, "_dytext_owner_name", row_data._owner_name, 0 );

			Common.SetFindTextVal2( result_phase_object, "_dytext_owner_rank", row_data._rank, 0 );
			Common.SetFindTextVal2( result_phase_object, "_dytext_team_name", row_data._team_name, 0 );
		}

		private void SetLayerForObject(GameObject obj, int layer)
		{
			obj.layer = layer;

			foreach(Transform child in obj.transform)
			{
				SetLayerForObject(child.gameObject, layer);
			}
		}
	}
}
