/*
 * Builds the goalkeeper's choice: the keeper's gauge, a skill button for catch and punching
 * skills, and catch and punching buttons gated by stamina. As in the defence panel, each
 * affordable action registers a node with the manager under a fixed id that its click handler uses
 * to set the result. The skill button opens the skill panel filtered to keeper skills and returns
 * here when going back. A "do nothing" option appears only when no other button is available,
 * including the skill button.
 */
using UnityEngine;

namespace LeagueGame2
{
	public class CmdUIPanel_Keeper : CmdUIPanel
	{
		//コンストラクタ
		public CmdUIPanel_Keeper() : base()
		{
		}

		public override void Startup( LeagueGame2 league,CmdUIMgr cmd_mgr )
		{
			base.Startup( league,cmd_mgr );

			GameObject ui_parent = _league.GetActionSelectUI();
			string atk_dir_str;

			if( _league.IsAtkRight() ){
				atk_dir_str = "left";
			}
			else{
				atk_dir_str = "right";
			}
			// Uses "left" when IsAtkRight is true and "right" otherwise, the same rule as the
			// defence panel.
			_main_obj = Common.GetFindGameObj_formPath( ui_parent,atk_dir_str+"/Keeper" );
		}

		protected override void onStart()
		{
			//守備側を弄る
			_main_obj.SetActive( true );
			// The root is shown first and then all its children are hidden, so only the parts
			// enabled below end up visible.
			Common.SetActive_OneChild( _main_obj,false );

			GameObject action_button_obj;
			ButtonAction button;
			bool is_btn_ok = false;
			int valid_stamina = _target_chara.GetStamina();
			int use_stamina_keeper_punching = _target_chara.GetCalcUseStamina( 50 );
			int use_stamina_keeper_catch = _target_chara.GetCalcUseStamina( 70 );

			//守備するキャラ表示
			//ゲージ表示
			GameObject ui_obj =
				Common.GetFindGameObj_formPath( _main_obj, "CenterPlayerInfo");
			CharaGauge2 gauge = Common.Add_OR_GetComponent<CharaGauge2>( ui_obj );
			// Only the keeper's own gauge is shown; no opposing character is displayed here.
			gauge.Startup( _target_chara );
			ui_obj.SetActive( true );

			//-----スキル情報-------------------
			action_button_obj = Common.GetFindGameObj_formPath(
				_main_obj, "ActionButton_sp");
			button =
				LeagueUtil.CreateButtonAction( action_button_obj, "se_0001" );

			SkillDataActive.SKILL_TYPE[] skill_type_ary = new SkillDataActive.SKILL_TYPE[]{
				SkillDataActive.SKILL_TYPE.KEEPER_CATCH,
				SkillDataActive.SKILL_TYPE.KEEPER_PUNCHING
			};

			bool is_use_sp = _target_chara.IsUseSkill_Ok( skill_type_ary );
			if( is_use_sp == true ){	//使用可能か

				//スキルデータを作る
				CmdUIPanel_Skill.AddSelectNodeSkill(
					_cmd_mgr,
					_target_chara,
					null,
					skill_type_ary
				);

				// Hides this panel and opens the skill panel limited to the two keeper skill
				// types, with this panel as the way back.
				button.SetActionFunction( delegate(){
					SetEnable(false);

					CmdUIPanel_Skill panel = _cmd_mgr.GetFindPanel_AndPreStart<CmdUIPanel_Skill>();
					panel.SetPrevPanel( this );
					panel.SetStartParam_TypeFillter( skill_type_ary );
					panel.Start( _target_chara );
				});

				// Unlike the defence panel, a usable skill here counts as an available button and
				// suppresses the "do nothing" option.
				is_btn_ok = true;
				action_button_obj.SetActive( true );
			}
			else{
				action_button_obj.SetActive( false );
			}
			//-----スキル情報-------------------

			//キャッチボタン
			action_button_obj = Common.GetFindGameObj_formPath(
				_main_obj, "ActionButton_catch");
			button =
				LeagueUtil.CreateButtonAction( action_button_obj, "se_0001" );

			CmdUIUtil.SetBtnStamina( action_button_obj,use_stamina_keeper_catch );
			// Example: if stamina is 60 and the computed catch cost is 70, the catch button is
			// hidden and no catch node is registered.
			if( valid_stamina >= use_stamina_keeper_catch ){
				
				_cmd_mgr.AddSelectNode( new CmdNode_KeeperCatch( "keeper_catch","キャッチ",use_stamina_keeper_catch ) );
				
				button.SetActionFunction( delegate(){
					_cmd_mgr.SetResultNode_forNodeId( "keeper_catch" );
					SetEnable( false );
				});
				is_btn_ok = true;
				action_button_obj.SetActive( true );
			}
			else{
				action_button_obj.SetActive( false );
			}

			//はじくボタン
			action_button_obj = Common.GetFindGameObj_formPath(
				_main_obj, "ActionButton_punching");
			button =
				LeagueUtil.CreateButtonAction( action_button_obj, "se_0001" );

			CmdUIUtil.SetBtnStamina( action_button_obj,use_stamina_keeper_punching );
			// Punching is checked against its own cost, so it may be offered when catch is not.
			if( valid_stamina >= use_stamina_keeper_punching ){

				_cmd_mgr.AddSelectNode( new CmdNode_KeeperPunching( "keeper_punching","パンチング",use_stamina_keeper_punching ) );

				button.SetActionFunction( delegate(){
					_cmd_mgr.SetResultNode_forNodeId( "keeper_punching" );
					SetEnable( false );
				});
				is_btn_ok = true;
				action_button_obj.SetActive( true );
			}
			else{
				action_button_obj.SetActive( false );
			}

			//何もしない
			if( is_btn_ok == false ){
				action_button_obj = Common.GetFindGameObj_formPath( _main_obj,"ActionButton_nothing" );
				button = LeagueUtil.CreateButtonAction( action_button_obj, "se_0001" );
				action_button_obj.SetActive( true );

				// The fallback node uses -1 as its cost, and its button forces the stamina number
				// visible at 0.
				_cmd_mgr.AddSelectNode( new CmdNode_CantMove( "cant_move","何もしない",-1 ) );
				CmdUIUtil.SetBtnStamina( action_button_obj,0,true );
				
				// This handler sets the result but does not disable the panel, unlike the action
				// buttons.
				button.SetActionFunction( delegate(){
					_cmd_mgr.SetResultNode_forNodeId( "cant_move" );
				});
				
				_main_obj.SetActive( true );
			}
		}
		
	}//class

}//namespace
