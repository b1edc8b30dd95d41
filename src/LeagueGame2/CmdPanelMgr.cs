/*
 * Keeps the command panels for one selection, finds them by control key, opens them, and holds the
 * command node that was finally chosen. The first panel in the list acts as the root, and nodes
 * that name a call panel lead to child panels, so counting and auto-selection walk that tree
 * recursively from index 0. Auto-selection picks a random node the character can afford and clicks
 * it. The debug variant first narrows the nodes to given command types. A null result node means
 * the selection is not finished, and each start method clears it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LeagueGame2{
	public class CmdPanelMgr
	{
		public const string PREV_PANEL_NAME = "prev_panel";	//戻るボタン呼び出し用

		/// <summary>
		/// Stays null until SetResultNode is called; IsEnd and GetResultNodeId read it, and Reset
		/// and every start method set it back to null.
		/// </summary>
		private CmdNode _result_node;
		private LeagueGame2 _league;
		/// <summary>
		/// Order matters: the panel at index 0 is the root used by StartPanel_FirstPanel,
		/// auto-selection and GetCalcSelectCnt.
		/// </summary>
		private List<CmdPanel> _cmd_panel_list = new List<CmdPanel>();

		private Vector3 _offset_pos = new Vector3();
		private Vector3 _margin_pos = new Vector3();

		/// <summary>
		/// Only stored and returned here; nothing in this class reads it.
		/// </summary>
		private bool _is_click_action = true;

		//コンストラクタ
		public CmdPanelMgr()
		{
		}

		//初期化
		public void Startup( LeagueGame2 league )
		{
			// GetCalcPanelPos adds the margin once per active panel to this offset.
			_offset_pos.Set( -3,2,0 );
			_margin_pos.Set( 2.5f,0,0 );
			_league = league;
		}

		public void SetClickAction( bool enable ){ _is_click_action = enable; }
		public bool IsClickAction(){ return _is_click_action; }

		/// <summary>
		/// Replaces the offset set in Startup; the margin is left unchanged.
		/// </summary>
		public void SetOffsetPos( Vector3 pos ){ _offset_pos = pos; }

		//リセット
		public void Reset()
		{
			foreach( CmdPanel panel in _cmd_panel_list ){
				// Every panel is deleted before the list is emptied; afterwards GetFindPanel
				// returns null for any key until panels are created again.
				panel.Delete();
			}

			_cmd_panel_list.Clear();
			_result_node = null;
		}

		//パネルを作成する
		public CmdPanel CreateCmdPanel( string ctrl_key )
		{
			CmdPanel panel = new CmdPanel();
			// The panel is appended after its Startup, so the first panel created stays the root
			// at index 0.
			panel.Startup( this,ctrl_key );
			_cmd_panel_list.Add(panel);
			return panel;
		}

		//指定パネルを探す
		public CmdPanel GetFindPanel( string ctrl_key )
		{
			// Linear search where the first match wins; a later panel with a duplicate key is
			// never returned.
			foreach( CmdPanel panel in _cmd_panel_list ){
				if(panel.GetCtrlKey()==ctrl_key){
					return panel;
				}
			}

			return null;
		}

		//パネルがない
		public bool IsPanelEmpty()
		{
			if( _cmd_panel_list.Count <= 0 ){
				return true;
			}

			return false;
		}

		//スタートパネル
		public void StartPanel( string ctrl_key )
		{
			_result_node = null;

			// An unknown key opens nothing, but the result has still been cleared.
			CmdPanel panel = GetFindPanel( ctrl_key );
			if( panel!=null ){
				panel.StartPanel();
			}
		}

		//最初のスタートパネル
		public void StartPanel_FirstPanel( Chara owner_chara )
		{
			// In auto-play test mode the panel is not shown; auto-selection clears the result
			// itself.
			if(Def.TEST_AUTO_PLAY){	//自動選択
				StartPanel_AutoSelect( owner_chara );
				return;
			}

			_result_node = null;

			if( _cmd_panel_list.Count <= 0 ){
				return ;
			}

			CmdPanel panel = _cmd_panel_list[0];
			if( panel!=null ){
				panel.StartPanel();
			}
		}

		//自動選択スタート
		public void StartPanel_AutoSelect( Chara owner_chara )
		{
			//デバッグ用特定指定
			if( Def.DEBUG_CMD_TYPE_ARY.Length > 0 ){
				// Debug types are tried in array order, and the first one with a matching
				// affordable node ends the call; if none match, the normal random pick below runs.
				for( int i = 0; i < Def.DEBUG_CMD_TYPE_ARY.Length; i++ ){
					bool ok = StartPanel_AutoSelect_Debug( Def.DEBUG_CMD_TYPE_ARY[i],owner_chara );
					if( ok ){
						return;
					}
				}
			}

			_result_node = null;

			if( _cmd_panel_list.Count <= 0 ){
				return ;
			}

			CmdPanel panel = _cmd_panel_list[0];

			List<CmdNode> can_select_node = new List<CmdNode>();
			tmp_GetSelectNodeList( ref can_select_node, panel, owner_chara );

			// Picks a random index between 0 and Count-1 from the league's random source, then
			// clicks that node as if the player had.
			int ary_idx = _league.GetRandVal( 0,can_select_node.Count-1 );
			can_select_node[ary_idx].ExeClick();
		}

		//自動選択スタート (デバッグ用特定指定)
		public bool StartPanel_AutoSelect_Debug( CMD_TYPE type, Chara owner_chara )
		{
			_result_node = null;

			if( _cmd_panel_list.Count <= 0 ){
				return false;
			}

			// Skill nodes are kept only when the requested type is SKILL.
			bool is_skill = false;

			if( type == CMD_TYPE.SKILL ){
				is_skill = true;
			}

			CmdPanel panel = _cmd_panel_list[0];

			List<CmdNode> can_select_node = new List<CmdNode>();
			tmp_GetSelectNodeList( ref can_select_node, panel, owner_chara );

			//スキル指定でない場合はスキルを除外し、指定タイプのみ抽出
			List<CmdNode> fillter_node = new List<CmdNode>();
			foreach( CmdNode node in can_select_node ){
				// For example, with type PASS a skill node is dropped even if it also reports
				// PASS; with type SKILL it is kept when IsCmdType(SKILL) is true.
				if( is_skill == false && node.IsSkill() ){
					continue;
				}

				if( node.IsCmdType( type) == true ){
					fillter_node.Add( node );
				}
			}

			if( fillter_node.Count > 0 ){
				int ary_idx = _league.GetRandVal( 0,fillter_node.Count-1 );
				fillter_node[ary_idx].ExeClick();
				return true;
			}

			// False lets StartPanel_AutoSelect try the next debug type or fall back to a normal
			// pick.
			return false;
		}
		
		public void PrintSelectNode_Debug()
		{
			CmdNode sel_node = GetResultNode();
			string str;

			if( sel_node != null ){
				str = string.Format( "Cmd Select ID:{0} class:{1}",sel_node.GetId(),sel_node );
			}
			else{
				str = string.Format( "Cmd Select NULL" );
			}
			Common.Log( str );
		}

		//可能な選択パネルの総数を計算
		public int GetCalcSelectCnt( int target_val )
		{
			int cnt = 0;

			if( _cmd_panel_list.Count <= 0 ){
				return 0;
			}
			
			// Counting starts only from the root panel at index 0.
			tmp_GetCalcSelectCnt( ref cnt,_cmd_panel_list[0],target_val );

			return cnt;
		}
		/// <summary>
		/// Leaf nodes have no call panel and are counted when target_val is at least their use
		/// value; other nodes descend into the panel they call. Example: a root with leaves costing
		/// 20 and 40, plus a node calling a panel with one leaf costing 10, gives 2 for a target of
		/// 30.
		/// </summary>
		private void tmp_GetCalcSelectCnt( ref int cnt, CmdPanel panel, int target_val )
		{
			List<CmdNode> list = panel.GetCmdNodeList();

			foreach( CmdNode node in list ){
				//カウント
				string call_panel = node.GetCallPanel();

				if( call_panel == null || call_panel == "" ){
					if( target_val >= node.GetUseVal() ){
						cnt++;
					}
				}
				else{
					// A call key with no matching panel adds nothing.
					CmdPanel child_panel = GetFindPanel( call_panel );
					if( child_panel != null ){
						tmp_GetCalcSelectCnt( ref cnt,child_panel,target_val );
					}
				}
			}
		}
		
		//まともに選択できるパネルを取得
		private void tmp_GetSelectNodeList( ref List<CmdNode> list, CmdPanel panel, Chara owner_chara )
		{
			List<CmdNode> cmd_node_list = panel.GetCmdNodeList();

			foreach( CmdNode node in cmd_node_list ){
				//カウント
				string call_panel = node.GetCallPanel();

				if( call_panel == null || string.IsNullOrEmpty( call_panel) == true ){
					if( owner_chara.GetStamina() >= node.GetUseVal() ){
						list.Add( node );
					}
				}
				else{
					CmdPanel child_panel = GetFindPanel( call_panel );
					if( child_panel != null ){
						tmp_GetSelectNodeList( ref list,child_panel,owner_chara );
					}
				}
			}
		}
		
		//結果のノード登録
		public void SetResultNode( CmdNode node )
		{
			_result_node = node;
		}

		//結果のノードを取得
		public CmdNode GetResultNode()
		{
			return _result_node;
		}

		//結果のノードIDを取得
		public string GetResultNodeId()
		{
			// Returns an empty string rather than null when nothing has been chosen.
			if( _result_node == null ){
				return "";
			}
			
			return _result_node.GetId();
		}

		//終了しているか
		public bool IsEnd()
		{
			if( _result_node == null ){
				return false;
			}
			return true;
		}

		//判定用に最後の配置場所を取得する
		public Vector3 GetCalcPanelPos()
		{
			// Example: with two active panels the margin is (5,0,0), so the default offset
			// (-3,2,0) gives (2,2,0).
			Vector3 margin = _margin_pos * (float)GetActivePanelCnt();
			Vector3 pos = _offset_pos + margin;

			return pos;
		}

		//アクティブなパネルを取得
		public int GetActivePanelCnt()
		{
			int cnt = 0;

			// Counts only the panels whose IsActive returns true, not every panel in the list.
			foreach( CmdPanel panel in _cmd_panel_list ){
				if( panel.IsActive() == true ){
					cnt++;
				}
			}

			return cnt;
		}
		
	}//class

}//namespace
