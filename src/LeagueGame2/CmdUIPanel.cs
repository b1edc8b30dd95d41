/*
 * Base for the UI command panels: it holds the league, the managing CmdUIMgr, the panel's root
 * object and the character it is choosing for. Subclasses find their root object in Startup and
 * fill in onPreStart and onStart. Start stores the character, runs onStart, shows the root and
 * registers the panel as active. A panel opened from another one can be given that panel and
 * return to it with MovePrevPanel.
 */
using UnityEngine;

namespace LeagueGame2
{
	public class CmdUIPanel
	{
		protected LeagueGame2 _league;
		protected CmdUIMgr _cmd_mgr;
		protected GameObject _main_obj;
		/// <summary>
		/// Assigned by Start before onStart runs, so subclasses can read it there.
		/// </summary>
		protected Chara _target_chara;	//基本とったらダメ
		/// <summary>
		/// Set by the panel that opened this one; MovePrevPanel returns to it.
		/// </summary>
		private CmdUIPanel _prev_panel;

		//コンストラクタ
		public CmdUIPanel()
		{
		}

		//初期化
		public virtual void Startup( LeagueGame2 league,CmdUIMgr cmd_mgr )
		{
			_league = league;
			_cmd_mgr = cmd_mgr;
		}
		
		//描画前開始
		public void PreStart()
		{
			onPreStart();
		}

		//開始
		public void Start( Chara target_chara )
		{
			_target_chara = target_chara;
			// onStart runs before the root is shown and before the manager sees this panel as
			// active.
			onStart();
			SetEnable( true );
			_cmd_mgr.SetActivePanel( this );
		}

		//指定ボタンを探す
		public ButtonAction GetFindButtonAction( string obj_path )
		{
			// The path is relative to this panel's root; null comes back if no object is found,
			// and Unity's GetComponent gives null when the object has no ButtonAction.
			GameObject btn_obj = Common.GetFindGameObj_formPath( _main_obj,obj_path );
			if( btn_obj != null ){
				ButtonAction btn = btn_obj.GetComponent<ButtonAction>();
				return btn;
			}

			return null;
		}

		//関数群-------------------------------------
		//描画前開始
		protected virtual void onPreStart()
		{
		}

		//開始
		protected virtual void onStart()
		{
		}
		//ここまで_-----------------------------------
		
		//有効無効
		public virtual void SetEnable( bool enable )
		{
			// With no root object this does nothing and IsEnable reports false.
			if( _main_obj != null ){
				_main_obj.SetActive( enable );
			}
		}

		//有効かどうか
		public virtual bool IsEnable()
		{
			if( _main_obj != null ){
				return _main_obj.activeSelf;
			}
			return false;
		}

		//前のパネルに戻る
		public void MovePrevPanel()
		{
			// The panel hides itself first; without a previous panel nothing is shown and the
			// manager's active panel is left unchanged.
			SetEnable( false );

			CmdUIPanel prev_panel = GetPrevPanel();
			if( prev_panel != null ){
				prev_panel.SetEnable( true );
				_cmd_mgr.SetActivePanel( prev_panel );
			}
		}

		//戻ってくるためのパネル登録
		public void SetPrevPanel( CmdUIPanel prev_panel )
		{
			_prev_panel = prev_panel;
		}

		public CmdUIPanel GetPrevPanel()
		{
			return _prev_panel;
		}

		public virtual bool IsCharaMove()
		{
			return true;
		}
	}
	
}
