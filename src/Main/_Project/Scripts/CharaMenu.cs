/*
 * Sets up the character menu's footer bar for a given screen type. Scout screens hide the menu and
 * every tab button. On other screen types, each button opens its tab in place, reloads the
 * character scene from an owner room, or jumps to the players book. All buttons share one
 * callback, which tells them apart by the MENU value stored as each button's user parameter.
 */
using UnityEngine;

namespace Chara
{
	///
	/// キャラメニュー
	///
	public class CharaMenu : FooterBar
	{
		#region 定義
		/// <summary>
		/// The values double as indexes: APPEARANCE through PLAYERS_BOOK are 0 through 5 in
		/// _menu_button, and CharaManager adds one to get the scroll page, so STATUS (-1) maps to
		/// page 0.
		/// </summary>
		public enum MENU {
			STATUS = -1,		// 詳細
			APPEARANCE,			// 衣装
			SKILL,				// 技能
			PRESENT,			// 贈り物
			SCENARIO,			// シナリオ
			TRAINING,			// 特訓
			
			PLAYERS_BOOK,		// 選手図鑑
		};
		#endregion

		#region var
		[SerializeField]
		private ButtonAction[] _menu_button = null;
		[SerializeField]
		private ButtonAction _list_button = null;
		[SerializeField]
		private TabCheck _scneario_num = null;
		#endregion

		#region override
		public void Init(CharaStatus.TYPE a_menu_type, int a_chara_id = -1)
		{
			_button_return.gameObject.SetActive(false);
			
			if(a_menu_type == CharaStatus.TYPE.SCOUT){
				_button_menu.gameObject.SetActive(false);
			}else{
				_button_menu.gameObject.SetActive(true);
			}
			
			// The loop indexes _menu_button by enum value, so the array needs at least six entries
			// in MENU order; STATUS has no button. Every callback captures a_chara_id, so the id
			// given to this Init is the one used when a button is tapped.
			for(int i=(int)MENU.APPEARANCE ; i<=(int)MENU.PLAYERS_BOOK ; ++i)
			{
				if(a_menu_type == CharaStatus.TYPE.SCOUT){
					_menu_button[i].gameObject.SetActive(false);
				}else{
					_menu_button[i].gameObject.SetActive(true);
					_menu_button[i]._invalid_flg = false ;
					_menu_button[i].SetDecisionState(ButtonAction.State.NONE);
					_menu_button[i].SetUserParamObj((MENU)i);
					_menu_button[i].SetActionFunction2(delegate(ButtonAction a_self) {
						MENU menu = (MENU)a_self.GetUserParamObj();
						
						//選手図鑑ボタン
						if(menu == MENU.PLAYERS_BOOK)
						{
							//選手図鑑ボタンでプレイヤー図鑑に飛ぶ際に選択しているキャラの状態を持ってもたせる
							StdChara._playersbook_chara_id = a_chara_id;
							FadeManager.Instance.LoadLevel( "players_book", 0.2f, -0.2f) ;
						}
						else
						{
							switch(a_menu_type)
							{
							case CharaStatus.TYPE.CHARA :	(CommonManager.Instance as CharaManager).ChangeTab((MENU)a_self._user_param_obj) ;	break ;
							// If no character matches a_chara_id the tap does nothing, and screen
							// types other than CHARA and OWNERROOM also do nothing here.
							case CharaStatus.TYPE.OWNERROOM :	
								StdChara.CharaDataEx dataEx = GameLib.GameMgr.GetInstance().GetCharaData_fromCharaId(a_chara_id);
								if(dataEx!=null){
									StdChara.LoadLevel( dataEx._man_id, menu, 0.5f, -1.0f) ;
								}
								break ;
							}
						}
					});
				}
			}
			if(_list_button != null)
			{
				_list_button.gameObject.SetActive(a_menu_type == CharaStatus.TYPE.CHARA);
				_list_button.SetDecisionState(ButtonAction.State.NONE);
				_list_button.SetActionFunction(delegate(){
					FadeManager.Instance.LoadLevel( "chara_list", 0.2f, -0.2f);
				});
			}
		}
		
		public void SetNewScearioNum(int a_num){
			if(a_num == 0){
				a_num = -1;
			}
			_scneario_num.SetNum(a_num);
		}
		
		///
		/// 戻るボタンの挙動を変更
		///
		public void SetReturnButtonAction(ButtonAction.DelegateFunc a_func)
		{
			_button_return.SetActionFunction(a_func);
		}

		///
		/// 戻るボタンの挙動を変更
		///
		public void SetReturnButtonAction2(ButtonAction.DelegateFunc2 a_func)
		{
			_button_return.SetActionFunction2(a_func);
		}
		#endregion
	}
}
