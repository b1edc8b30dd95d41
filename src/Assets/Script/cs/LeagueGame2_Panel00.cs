/*
 * Groups command nodes into one panel under its own GameObject, which is created hidden in Startup
 * and named after the panel's control key. AddCmdNode starts each node, parents it to the panel,
 * stacks it downward by node height times its index, and disables it when the owner's stamina is
 * below its cost. Panels chain through a previous-panel link that CmdNode.ExeClick sets when
 * opening a panel and follows when going back or closing everything. SetEnable switches the
 * panel's hit check and refreshes every node's overlay.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LeagueGame2
{
    //====================================================================================================
    /// <summary>
    /// 選択肢管理クラス
    /// </summary>
    public class CmdPanel
    {
        private CmdPanelMgr         _mgr;           //管理クラス
        private CmdPanel            _prev_panel;    //起動元となった前のパネル
        private CmdNode             _result_node;   //選択肢の結果
        private UnityEngine.GameObject      _game_obj;      //パネル本体
        private string              _ctrl_key;      //パネルの管理キー
        /// <summary>
        /// List order is display order. A node's index sets its vertical offset.
        /// </summary>
        private List< CmdNode >     _cmd_node_list = new List< CmdNode >(); //選択肢
        /// <summary>
        /// Read by each node's IsClickAction, so false blocks clicks on every entry of the panel.
        /// </summary>
        private bool                _is_hit_check = true;   //当たり判定のON/OFF
        
        //============================================================
        // Method :
        //============================================================
        public void Startup( CmdPanelMgr mgr, string ctrl_key )
        {
            _mgr      = mgr;
            _game_obj = new UnityEngine.GameObject( "CmdPanel:" + ctrl_key );
            // The panel stays hidden until StartPanel or RestartPanel activates it.
            _game_obj.SetActive( false );
            _ctrl_key = ctrl_key;
        }

        //============================================================
        public bool IsHitCheck()
        {
            return _is_hit_check;
        }
        
        //============================================================
        public string GetCtrlKey()
        {
            return _ctrl_key;
        }
        
        //============================================================
        public void StartPanel()
        {
            // StartPanel places the panel where the manager computes. RestartPanel keeps the old
            // position and turns clicks back on.
            _game_obj.transform.localPosition = _mgr.GetCalcPanelPos();
            _game_obj.SetActive( true );
        }
        
        //============================================================
        public void RestartPanel()
        {
            _game_obj.SetActive( true );
            SetEnable( true );
        }
        
        //============================================================
        public bool IsActive()
        {
            // activeInHierarchy is false whenever a parent is inactive, not only when this panel
            // was ended.
            return _game_obj.activeInHierarchy;
        }

        //============================================================
        public void EndPanel()
        {
            _game_obj.SetActive( false );
        }
            
        //============================================================
        public UnityEngine.GameObject GetGameObj()
        {
            return _game_obj;
        }
        
        //============================================================
        public CmdPanelMgr GetCmdPanelMgr()
        {
            return _mgr;
        }
        
        //============================================================
        public void SetResultNode( CmdNode node )
        {
            _result_node = node;
        }
        
        //============================================================
        public List< CmdNode > GetCmdNodeList()
        {
            return _cmd_node_list;
        }
        
        //============================================================
        public void AddCmdNode( Chara owner_chara, CmdNode cmd_node )
        {
            cmd_node.Startup( this );

            // Example: with a node height of 0.6, the third node (index 2) moves 1.2 below its
            // prefab position.
            int index = _cmd_node_list.Count;
            _cmd_node_list.Add( cmd_node );
            UnityEngine.GameObject  obj = cmd_node.GetGameObj();
            
            // Passing false keeps the node's local position, so the offset below is relative to
            // the panel.
            obj.transform.SetParent( _game_obj.transform, false );

            UnityEngine.Vector3     pos = cmd_node.GetPos();
            pos.Set( pos.x, pos.y - ( cmd_node.GetHeight() * index ), pos.z );
            cmd_node.SetPos( pos );
            cmd_node.SetCmdPanel( this );
                        
            // owner_chara must not be null. Example: stamina 10 against a cost of 20 disables the
            // node, while a cost of -1 counts as 0 and never does.
            if( owner_chara.GetStamina() < cmd_node.GetUseVal() )
            {
                cmd_node.SetEnable( false );
            }
        }
        
        //============================================================
        public void SetEnable( bool enable )
        {
            // Set before the nodes refresh, because each node's Update reads this flag through
            // IsClickAction.
            _is_hit_check = enable;

            foreach( CmdNode node in _cmd_node_list )
            {
                node.Update();
            }
        }
        
        //============================================================
        public void SetPrevPanel( CmdPanel panel )
        {
            _prev_panel = panel;
        }
        
        //============================================================
        public CmdPanel GetPrevPanel()
        {
            return _prev_panel;
        }
        
        //============================================================
        public CmdNode GetResultNode()
        {
            return _result_node;
        }
            
        //============================================================
        public CmdNode GetFindNode( string id )
        {
            // The first node with a matching id wins, and null is returned when none matches.
            foreach( CmdNode node in _cmd_node_list )
            {
                if( node.GetId() == id )
                {
                    return node;
                }
            }
            
            return null;
        }
            
        //============================================================
        public void SetPos( UnityEngine.Vector3 pos )
        {
            _game_obj.transform.localPosition = pos;
        }

        //============================================================
        public UnityEngine.Vector3 GetPos()
        {
            return _game_obj.transform.localPosition;
        }

        //============================================================
        public void Delete()
        {
            // Destroying the panel object also removes the node objects parented to it.
            UnityEngine.Object.DestroyObject( _game_obj );
        }
    }
}
