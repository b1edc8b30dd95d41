/*
 * Builds the defence choice for one defender: gauges and current action icons for the defending
 * characters, the attacker's gauge, and the buttons the defender can use. Both SetStartParam
 * methods must be called before Start, because onStart reads the defender list and the attacker.
 * Buttons for sliding and pass cut register their nodes with the manager only when the character
 * has enough stamina. The skill button opens the skill panel filtered to sliding and pass-cut
 * skills, linking back here. If neither stamina action is affordable, a "do nothing" node and
 * button are offered instead.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LeagueGame2
{
	public class CmdUIPanel_Defence : CmdUIPanel
	{
		private Chara _offence_chara;
		/// <summary>
		/// Read in onStart; it must be set through SetStartParam_DefenceCharaList first.
		/// </summary>
		private List<Chara> _defence_chara_list;
		
		//コンストラクタ
		public CmdUIPanel_Defence() : base()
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

			// The folder is "left" when IsAtkRight is true and "right" otherwise.
			_main_obj = Common.GetFindGameObj_formPath( ui_parent,atk_dir_str+"/Deffense3" );
		}
		
		public void SetStartParam_DefenceCharaList( List<Chara> defence_chara_list )
		{
			_defence_chara_list = defence_chara_list;
		}
		
		public void SetStartParam_OffenceChara( Chara offence_chara )
		{
			_offence_chara = offence_chara;
		}

		//選択している選択肢の描画
		private void tmp_SetupPlayerSelectIcon( GameObject icon_obj, Chara chara )
		{
			// All icons are hidden first and at most one is shown; a character with no node shows
			// none, and a skill node is matched before the other types.
			icon_obj.SetActive(true);
			GameObject selected_action = Common.GetFindGameObj_formPath( icon_obj,"SelectedAction" );
			selected_action.SetActive( true );
			Common.SetActive_OneChild( selected_action,false );

			CmdNode node = chara.GetCmdNode();
			if( node == null ){
				return;
			}

			if( node.IsCmdType( CMD_TYPE.SKILL ) ){
				Common.GetFindGameObj_formPath( selected_action,"sp" ).SetActive( true );
			}
			else if( node.IsCmdTypeOR( new CMD_TYPE[]{CMD_TYPE.DRIBBLE,CMD_TYPE.CANT_MOVE,CMD_TYPE.SLIDING} ) ){
				Common.GetFindGameObj_formPath( selected_action,"dribble" ).SetActive( true );
			}
			else if( node.IsCmdTypeOR( new CMD_TYPE[]{CMD_TYPE.PASS,CMD_TYPE.PASS_CUT_STANDBY } ) ){
				Common.GetFindGameObj_formPath( selected_action,"pass" ).SetActive( true );
			}
		}

		protected override void onStart()
		{
			Common.SetActive_OneChild( _main_obj,false );

			GameObject action_button_obj;
			ButtonAction button = null;
			bool is_btn_ok = false;
			int valid_stamina = _target_chara.GetStamina();
			int use_stamina_sliding = _target_chara.GetCalcUseStamina( 30 );
			int use_stamina_passcut = _target_chara.GetCalcUseStamina( 50 );

			_main_obj.SetActive( true );

			//守備するキャラ表示
			//ゲージ表示
			int idx = 1;
			foreach( Chara chara in _defence_chara_list ){
				GameObject ui_obj =
					Common.GetFindGameObj_formPath( _main_obj,"UserPlayerInfo "+idx );
				CharaGauge2 gauge = Common.Add_OR_GetComponent<CharaGauge2>( ui_obj );
				gauge.Startup( chara );

				// Every defender's gauge is set up, but only the one for the character choosing
				// now is shown.
				if( chara == _target_chara ){
					ui_obj.SetActive( true );
				}
				else{
					ui_obj.SetActive( false );
				}

				//選択しているアクション描画
				GameObject selected_obj = Common.GetFindGameObj_formPath( _main_obj,"PlayerSelectedAction"+idx );
				tmp_SetupPlayerSelectIcon( selected_obj,chara );
				
				idx++;
			}

			action_button_obj = Common.GetFindGameObj_formPath( _main_obj,"ActionButton_sp" );
			button = LeagueUtil.CreateButtonAction( action_button_obj, "se_0001" );

			GameObject op_obj =
				Common.GetFindGameObj_formPath( _main_obj,"EnemyInfo1" );
			CharaGauge2 op_gauge = Common.Add_OR_GetComponent<CharaGauge2>( op_obj );
			op_gauge.Startup( _offence_chara );
			op_obj.SetActive( true );

			SkillDataActive.SKILL_TYPE[] skill_type_ary = new SkillDataActive.SKILL_TYPE[]{
				SkillDataActive.SKILL_TYPE.SLIDING,
				SkillDataActive.SKILL_TYPE.PASS_CUT
			};

			// The skill button appears only if the character can use one of these two skill types.
			bool is_use_sp = _target_chara.IsUseSkill_Ok( skill_type_ary );
			if( is_use_sp == true ){	//使用可能か

				//スキルデータを作る
				CmdUIPanel_Skill.AddSelectNodeSkill(
					_cmd_mgr,
					_target_chara,
					null,
					skill_type_ary
				);

				// The click hides this panel and starts the skill panel with this one as its
				// previous panel, so going back reopens the defence choice.
				button.SetActionFunction( delegate(){
					SetEnable(false);

					CmdUIPanel_Skill panel = _cmd_mgr.GetFindPanel_AndPreStart<CmdUIPanel_Skill>();
					panel.SetPrevPanel( this );
					panel.SetStartParam_TypeFillter( skill_type_ary );
					panel.Start( _target_chara );
				});

				action_button_obj.SetActive( true );
			}
			else{
				action_button_obj.SetActive( false );
			}
			
			//スライディング
			action_button_obj = Common.GetFindGameObj_formPath( _main_obj,"ActionButton_dribble" );
			button = LeagueUtil.CreateButtonAction( action_button_obj, "se_0001" );

			CmdUIUtil.SetBtnStamina( action_button_obj,use_stamina_sliding );
			// The id given to the node must match the id in the click handler, because the result
			// is found with GetSelectNode.
			if( valid_stamina >= use_stamina_sliding ){
				_cmd_mgr.AddSelectNode( new CmdNode_Sliding( "sliding","スライディング",use_stamina_sliding ) );
				button.SetActionFunction( delegate(){
					_cmd_mgr.SetResultNode_forNodeId( "sliding" );
					SetEnable( false );
				});
				is_btn_ok = true;
				action_button_obj.SetActive( true );
			}
			else{
				action_button_obj.SetActive( false );
			}
			
			//パスカットスタンバイ
			action_button_obj = Common.GetFindGameObj_formPath( _main_obj,"ActionButton_pass" );
			// Here the stamina cost is drawn before the button is created, the reverse of the
			// sliding button; both act on the same object.
			CmdUIUtil.SetBtnStamina( action_button_obj,use_stamina_passcut );
			button = LeagueUtil.CreateButtonAction( action_button_obj, "se_0001" );
			if( valid_stamina >= use_stamina_passcut ){
				_cmd_mgr.AddSelectNode( new CmdNode_PassCutStandby( "passcut","パスカット",use_stamina_passcut ) );
				button.SetActionFunction( delegate(){
					_cmd_mgr.SetResultNode_forNodeId( "passcut" );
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
				action_button_obj = Common.GetFindGameObj_formPath( _main_obj,"ActionButton_nothing_dribble" );
				button = LeagueUtil.CreateButtonAction( action_button_obj, "se_0001" );
				action_button_obj.SetActive( true );

				// The node has a use value of -1, and the stamina number is forced visible with 0;
				// unlike the other buttons, this click handler does not disable the panel.
				_cmd_mgr.AddSelectNode( new CmdNode_CantMove( "cant_move","何もしない",-1 ) );
				CmdUIUtil.SetBtnStamina( action_button_obj,0,true );
				
				button.SetActionFunction( delegate(){
					_cmd_mgr.SetResultNode_forNodeId( "cant_move" );
				});
				
				_main_obj.SetActive( true );
			}
		}

	}//class

}//namespace
