/*
 * Owns one instance of each UI command panel class, the nodes that panels register as selectable
 * while they open, and the chosen result node. Startup hides the whole action-select UI, shows the
 * left and right bases again, then creates, starts and disables the nine panels. Panels are opened
 * by type, their buttons add nodes with AddSelectNode, and clicks resolve a node by id into the
 * result. For automatic play, ExeAutoSelect picks a node from debug types or the character AI and
 * hides every panel. Clear empties the node list and hides the panels, while Reset only drops the
 * result.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LeagueGame2
{
	public class CmdUIMgr
	{
		private LeagueGame2 _league;
		private CmdUIPanel _cmd_panel_normal;
		private CmdUIPanel _cmd_panel_pass;
		/// <summary>
		/// Set by a panel's Start and changed by MovePrevPanel.
		/// </summary>
		private CmdUIPanel _active_panel;
		private CmdNode _result_node;
		private List<CmdUIPanel> _cmd_panel_list = new List<CmdUIPanel>();
		/// <summary>
		/// Nodes pile up across panels until Clear; lookups by id or type return the first match.
		/// </summary>
		protected List<CmdNode> _select_node_list = new List<CmdNode>();
		
		//コンストラクタ
		public CmdUIMgr()
		{
		}

		//リセット
		public void Reset()
		{
			// Leaves the node list and the panels' visibility as they are.
			_result_node = null;
		}

		public void Clear()
		{
			_select_node_list.Clear();
			SetEnableAll( false );
		}

		public void AddSelectNode( CmdNode node )
		{
			_select_node_list.Add( node );
		}

		public void SetActivePanel( CmdUIPanel panel )
		{
			_active_panel = panel;
		}

		public CmdUIPanel GetActivePanel()
		{
			return _active_panel;
		}

		/// <summary>
		/// An id that no registered node has gives null.
		/// </summary>
		public CmdNode GetSelectNode( string node_id )
		{
			foreach( CmdNode node in _select_node_list){
				if( node.GetId() == node_id ){
					return node;
				}
			}
			return null;
		}
		
		//初期化
		public void Startup( LeagueGame2 league )
		{
			_league = league;

			GameObject parent_obj = league.GetActionSelectUI();
			// Without the UI root no panels are created, so later lookups by type return null.
			if( parent_obj == null ){
				return ;
			}
			
			//◎最初にプレイヤー操作用パネル以外を全て隠す
			Common.SetOffsetOrder_All( parent_obj,300 );
			Common.SetActive_OneChild( parent_obj,false );

			//プレイヤー操作用パネルを表示
			GameObject base_panel_obj = Common.GetFindGameObj_formPath( parent_obj,"left" );
			Common.SetActive_OneChild( base_panel_obj,false );
			base_panel_obj.SetActive( true );

			// 攻撃側右用UI
			base_panel_obj = Common.GetFindGameObj_formPath( parent_obj,"right" );
			Common.SetActive_OneChild( base_panel_obj,false );
			base_panel_obj.SetActive( true );

			// One instance per class, because GetFindPanel_AndPreStart matches the exact runtime
			// type.
			_cmd_panel_list.Add( new CmdUIPanel_Normal() );
			_cmd_panel_list.Add( new CmdUIPanel_Pass() );
			_cmd_panel_list.Add( new CmdUIPanel_PassAndGo() );
			_cmd_panel_list.Add( new CmdUIPanel_Skill() );
			_cmd_panel_list.Add( new CmdUIPanel_SkillPass() );
			_cmd_panel_list.Add( new CmdUIPanel_Offence() );
			_cmd_panel_list.Add( new CmdUIPanel_Defence() );
			_cmd_panel_list.Add( new CmdUIPanel_ShootSelect() );
			_cmd_panel_list.Add( new CmdUIPanel_Keeper() );

			foreach( CmdUIPanel panel in _cmd_panel_list ){
				panel.Startup( _league,this );
				// All panels begin disabled until one is started.
				panel.SetEnable( false );
			}
		}

		private CmdNode GetFindSelectNode( CMD_TYPE type )
		{
			foreach( CmdNode node in _select_node_list){
				if( node.IsCmdType(type) == true ){
					return node;
				}
			}

			return null;
		}

		public bool ExeAutoSelect( Chara target_chara, bool is_skill_ok=true )
		{
			if( _select_node_list.Count <= 0 ){
				return false;
			}
			
			if( Def.DEBUG_CMD_TYPE_ARY.Length > 0 ){
				//特定指定スキルがないか
				List<CmdNode> find_node = new List<CmdNode>();
				// Takes the first registered node for each debug type, then one of those is chosen
				// at random.
				for( int i = 0; i < Def.DEBUG_CMD_TYPE_ARY.Length; i++ ){
					CmdNode node = GetFindSelectNode( Def.DEBUG_CMD_TYPE_ARY[i] );
					if( node != null ){
						find_node.Add( node );
					}
				}

				if( find_node.Count > 0 ){
					int ary_idx = _league.GetRandVal( 0,find_node.Count-1 );
					SetResultNode( find_node[ary_idx] );

					SetEnableAll( false );
					return true;
				}
			}

			// The AI's choice may be null; the result is then null and IsEnd stays false, even
			// though this method still returns true.
			CmdNode sel_node = target_chara.GetCharaAI().GetSelectCmdNode( _select_node_list,is_skill_ok );
			SetResultNode( sel_node );

			if( sel_node == null ){
				Common.Log( "test" );
			}

			SetEnableAll( false );
			return true;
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

		public CmdUIPanel StartCmdPanel<T>( Chara target_chara )
			where T : CmdUIPanel
		{
			T panel = GetFindPanel_AndPreStart<T>();
			if( panel != null ){
				// GetFindPanel_AndPreStart has already called PreStart, so on this path onPreStart
				// runs twice before Start.
				panel.PreStart();
				panel.Start( target_chara );
			}

			return panel;
		}

		public T GetFindPanel_AndPreStart<T>()
			where T : CmdUIPanel
		{
			foreach( var item in _cmd_panel_list ){
				// Matches the exact type, so asking for a base class finds no subclass panel.
				if( item.GetType()==typeof(T)){
					item.PreStart();
					return item as T;
				}
			}

			return (T)null;
		}

		//終了しているか
		public bool IsEnd()
		{
			if( _result_node == null ){
				return false;
			}
			return true;
		}

		//全パネルの有効無効
		private void SetEnableAll( bool enable )
		{
			foreach( CmdUIPanel panel in _cmd_panel_list ){
				panel.SetEnable( enable );
			}
		}

		//結果のノード登録
		public void SetResultNode( CmdNode node )
		{
			_result_node = node;
		}

		//結果のノードID登録
		public void SetResultNode_forNodeId( string node_id )
		{
			// An unknown id leaves the result null.
			SetResultNode( GetSelectNode( node_id ) );
		}

		//結果のノードを取得
		public CmdNode GetResultNode()
		{
			return _result_node;
		}

		//パネルがない
		public bool IsPanelEmpty()
		{
			// Looks only at whether each panel's root object is active.
			foreach( CmdUIPanel panel in _cmd_panel_list ){
				if( panel.IsEnable() == true ){
					//何か一つでも動作しているならパネルがないとはいえない
					return false;
				}
			}

			//全てのパネルが動作していないならパネルはない
			return true;
		}
	}//class

}//namespace
