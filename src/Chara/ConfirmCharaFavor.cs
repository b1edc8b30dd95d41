/*
 * Runs a confirm window that raises the favor score of one of a character's appearances, and a
 * small help window that switches between a costume page and a skill page. Favor can come from
 * moving the character's own favor points or from spending favor items. Init wires the buttons and
 * animation callbacks once, and Open resets the per-appearance state and shows the first screen.
 * Every screen switch goes through Change, which fills the texts for the new state from GameMgr
 * character data and then shows only that state's panel. The convert buttons post to the server
 * through one shared HttpLoader, and the response decides whether a scenario-unlock animation
 * plays after the result animation before the window closes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GameLib;
using static GameLib.StdChara;

// 好感度確認クラス.
namespace Chara
{
	public class ConfirmCharaFavor : ConfirmBase
	{
		/// <summary>
		/// Flow: FAVOR_TO_FAVOR and SELECT_ITEM switch between each other, SELECT_ITEM leads to
		/// USE_ITEM, either convert request leads to RESULT, and RESULT ends in SCENARIO or closes
		/// the window.
		/// </summary>
		public enum STATE
		{
			FAVOR_TO_FAVOR,	// 好感度⇒好感度.
			SELECT_ITEM,	// アイテム選択.
			USE_ITEM,   	// アイテム使用数選択.
            RESULT,			// 好感度アップリザルト演出.
            SCENARIO,		// シナリオ解放演出（おまけ）.
		}

		//  ■好感度⇒好感度部分.
		[SerializeField] private GameObject _obj_base;
		[Header( "■好感度⇒好感度" )]
		[SerializeField] private GameObject _obj_favor_to_favor;
		[SerializeField] private TextUnit 	_text_favor_appearance;
		[SerializeField] private ButtonAction _button_favor_convert;
		[SerializeField] private GameObject _obj_favor_convert;
		[SerializeField] private ButtonAction _button_favor_to_item_select;
		[SerializeField] private CharaFavorPlusMinus _favor_plus_minus;
		
		// ■アイテム選択部分.
		[Header( "■アイテム選択" )]
		[SerializeField] private GameObject _obj_select_item;
		[SerializeField] private ButtonAction _button_select_to_favor;
		[SerializeField] private ScrollControlListCamera _scroll_list_camera;
		private Dictionary<int, CharaFavorItemUnit> _select_item_unit;
		
		// ■アイテム使用数選択部分.
		[Header( "■アイテム使用数選択" )]
		[SerializeField] private GameObject _obj_use_item;
		[SerializeField] private GameObject _obj_use_icon;
		private ObjectIcon _use_icon;
		[SerializeField] private TextUnit 	_text_use_appearance;
		[SerializeField] private TextUnit 	_text_use_item_name;
		[SerializeField] private TextUnit 	_text_use_item_convert;
		[SerializeField] private TextUnit 	_text_use_convert;
		[SerializeField] private TextUnit 	_text_use_favor_before;
		[SerializeField] private TextUnit 	_text_use_favor_after;
		[SerializeField] private ButtonAction _button_use_convert;
		[SerializeField] private GameObject _obj_use_convert;
		[SerializeField] private ButtonAction _button_use_up;
		[SerializeField] private GameObject _obj_use_up;
		[SerializeField] private ButtonAction _button_use_down;
		[SerializeField] private GameObject _obj_use_down;
		[SerializeField] private ButtonAction _button_use_to_item_select;
		[SerializeField] private ButtonAction _button_use_to_favor;
		/// <summary>
		/// Number of the chosen item the user owns, read when USE_ITEM is entered.
		/// </summary>
		private int _use_hold;
		/// <summary>
		/// Count currently selected, kept between 0 and the limits by UpdateUseItem.
		/// </summary>
		private int _use_num;
		/// <summary>
		/// Items needed to fill the gap between the appearance's favor and its maximum, rounded up.
		/// </summary>
		private int _use_max;
		private int _use_favor_base;
		private int _use_favor_base_max;

		// ■好感度アップリザルト演出部分.
		[Header( "■好感度アップリザルト演出" )]
		[SerializeField] private GameObject _obj_result;
		[SerializeField] private TextUnit _text_result_appearance;
		[SerializeField] private TextUnit _text_result_favor;
		[SerializeField] private AnimationCallback _callback_result;
		
		// ■シナリオ解放演出部分.
		[Header( "■シナリオ解放演出" )]
		[SerializeField] private GameObject _obj_scenario;
		[SerializeField] private TextUnit _text_scenario;
		[SerializeField] private AnimationCallback _callback_scenario;

		/// <summary>
		/// Key into chara_data._appearance_data for every screen, set by Open.
		/// </summary>
		private string	_to_appearance;						// 変更先の衣装ID.

		/// <summary>
		/// Recomputed on each FAVOR_TO_FAVOR entry; false once the target appearance is at its
		/// maximum, which disables the item-select button.
		/// </summary>
		private bool	_is_favor_item_use			= true;	// 好感度アイテム使用可能化.

		/// <summary>
		/// Set from outside through use_item_id before USE_ITEM is entered; read by the USE_ITEM
		/// screen, UpdateUseItem and the item convert button.
		/// </summary>
		private int		_use_item_id				= -1;	// 使用中のアイテムID.
		private int		_man_id						= -1;	// 変更するマンのID.

		/// <summary>
		/// Cleared by Open, set from the server response and read when the result animation
		/// finishes.
		/// </summary>
		private bool    _is_open_scenario			= false;// 衣装の好感度アップ演出終了後の処理

		public int use_item_id
		{
			set { _use_item_id = value; }
		}
        
		/// <summary>
		/// Shared by both request coroutines; Startup is called before each new request, and the
		/// response is read under the key "exe".
		/// </summary>
		private HttpLoader _http_loader = new HttpLoader();

		// 衣装好感度アップ
		private void ExeTransfer( int a_transfer )
		{
			StartCoroutine( ExeTransferCoroutine( a_transfer ) );
		}

		// アイテムを衣装好感度変換に使用
		private void ExeUseItem( int a_item_id, int a_num )
		{
			StartCoroutine( ExeUseItemCoroutine( a_item_id, a_num ) );
		}

		// 衣装好感度アップ
		private IEnumerator ExeTransferCoroutine( int a_transfer )
		{
			// Sends the number of points picked on the plus-minus widget, waits until every
			// request is complete, then waits one more frame before reading the response.
			_http_loader.Startup();
			_http_loader.AddRequest("exe",Common.GetWebServerURL("web/chara/exe_chara_favor.php"),
			                        new Dictionary<string, object>(){
				{"man_id",		_man_id },
				{"appearance",	_to_appearance },
				{"transfer",	a_transfer },
			},HttpRequest2.SIMPLE_MODE.NONE,true);
			
			_http_loader.StartRequest();
			while (!_http_loader.IsCmpAll()) {
				yield return 0;
			}
			yield return 0;

			// データの取得.
			Dictionary<string,object> res_data = _http_loader.GetResponceData("exe");

			// 服装トピックスを開放したかどうか
			if(res_data.ContainsKey("result"))
			{
				// A result above zero means the appearance's scenario was unlocked. If the key is
				// missing, the flag keeps the false value set by Open.
				_is_open_scenario = ((int)res_data["result"] > 0 ) ? true : false;
			}
			
			// リザルト状態へ
			Change( STATE.RESULT );
			yield return 0;
		}
		
		// アイテムを衣装好感度変換に使用
		private IEnumerator ExeUseItemCoroutine( int a_item_id, int a_num )
		{
			_http_loader.Startup();
			// Same endpoint as the transfer request, but it sends an item id and count in place of
			// a transfer amount.
			_http_loader.AddRequest("exe",Common.GetWebServerURL("web/chara/exe_chara_favor.php"),
			                        new Dictionary<string, object>(){
				{"man_id",		_man_id },
				{"appearance",	_to_appearance },
				{"item_id",	a_item_id },
				{"num",	a_num },
			},HttpRequest2.SIMPLE_MODE.NONE,true);
			
			_http_loader.StartRequest();
			while (!_http_loader.IsCmpAll()) {
				yield return 0;
			}
			yield return 0;

			// データの取得.
			Dictionary<string,object> res_data = _http_loader.GetResponceData("exe");

			// 服装トピックスを開放したかどうか
			if(res_data.ContainsKey("result"))
			{
				_is_open_scenario = ((int)res_data["result"] > 0 ) ? true : false;
			}
			
			// リザルト状態へ
			Change( STATE.RESULT );
			yield return 0;
		}
		
		// 初期化.
		public void Init( int a_man_id, DelegateFunc a_callback )
		{
			// Init must run before Open, since Open and every button depend on the handlers and
			// callbacks set here.
			_man_id		= a_man_id;

			// 好感度⇒衣装変換ボタン
			_button_favor_convert.SetDecisionState( ButtonAction.State.NONE );	// 頻繁に押上はしたくないので押下方式とする.
			_button_favor_convert.SetActionFunction( delegate()
			{
				// GetConvert is the point count currently picked on the plus-minus widget.
				ExeTransfer( _favor_plus_minus.GetConvert );
			});
			
			// アイテム選択画面ボタン
			_button_favor_to_item_select.SetDecisionState( ButtonAction.State.NONE );	// 頻繁に押上はしたくないので押下方式とする.
			_button_favor_to_item_select.SetActionFunction( delegate()
			{
				Change( STATE.SELECT_ITEM );
			});
			
			// 好感度に戻るボタン
			_button_select_to_favor.SetDecisionState( ButtonAction.State.NONE );	// 頻繁に押上はしたくないので押下方式とする.
			_button_select_to_favor.SetActionFunction( delegate()
			{
				Change( STATE.FAVOR_TO_FAVOR );
			});
			
			// UP
			_button_use_up.SetDecisionState( ButtonAction.State.NONE );					// 頻繁に押上はしたくないので押下方式とする.
			_button_use_up.SetActionFunction( delegate()
			{
				// The raw value may go past a limit; UpdateUseItem clamps it and updates the arrow
				// buttons.
				UpdateUseItem( _use_num + 1 );
			});
			
			// DOWN
			_button_use_down.SetDecisionState( ButtonAction.State.NONE );				// 頻繁に押上はしたくないので押下方式とする.
			_button_use_down.SetActionFunction( delegate()
			{
				UpdateUseItem( _use_num - 1 );
			});
			
			// 個数選択　アイテム変換
			_button_use_convert.SetDecisionState( ButtonAction.State.NONE );	// 頻繁に押上はしたくないので押下方式とする.
			_button_use_convert.SetActionFunction( delegate()
			{
				ExeUseItem( _use_item_id, _use_num );
			});
			
			// 個数選択　好感度に戻る
			_button_use_to_favor.SetDecisionState( ButtonAction.State.NONE );			// 頻繁に押上はしたくないので押下方式とする.
			_button_use_to_favor.SetActionFunction( delegate()
			{
				Change( STATE.FAVOR_TO_FAVOR );
			});
			
			// 個数選択　アイテム選択部分
			_button_use_to_item_select.SetDecisionState( ButtonAction.State.NONE );		// 頻繁に押しボタンでははないので押下方式とする.
			_button_use_to_item_select.SetActionFunction( delegate()
			{
				Change( STATE.SELECT_ITEM );
			});
			
			// アニメーションコールバック.
			// 好感度アップリザルト演出.
			_obj_result.SetActive( false );
			// After the result animation, the scenario animation plays only when the server
			// reported an unlock. Otherwise the window closes.
			_callback_result.SetCallbackAnimationFinish( () => 
			{
				if( _is_open_scenario )
				{
					// 次の演出へ.
					Change( STATE.SCENARIO );
				}
				else
				{
					Off();
				}
			});
			
			// アニメーションコールバック.
			// シナリオ解放演出へ.
			_obj_scenario.SetActive( false );
			_callback_scenario.SetCallbackAnimationFinish( () => 
			{
				Off();
			});

			// The window starts hidden until Open is called.
			Off();

			SetFunctionDisable( a_callback );
		}

		/// <summary>
		/// Resets the unlock flag and the picked amount before building the first screen, so values
		/// from an earlier appearance do not carry over.
		/// </summary>
		public void Open( string a_appearance )
		{
			_to_appearance	= a_appearance;
			_is_open_scenario = false;
			
			
			_favor_plus_minus.SetConvert( 0 );
			Change( STATE.FAVOR_TO_FAVOR );
			On();
		}
		
		// 状態の切り替え.
		public void Change( STATE a_state )
		{
			// The coroutine runs on the system MonoBehaviour instead of this component. Unity
			// cannot start coroutines on an inactive object, and Open calls Change before On.
			GameLib.GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine( ChangeCoroutine( a_state ) );
		}
		private IEnumerator ChangeCoroutine( STATE a_state )
		{
			CharaDataEx	chara_data	= GameMgr.GetInstance().GetCharaData( _man_id );

			// 好感度を好感度に.
			if( a_state == STATE.FAVOR_TO_FAVOR )
			{
				AppearanceData appear_data = GameMgr.GetInstance().GetAppearanceData( chara_data._chara_id, _to_appearance );
				_text_favor_appearance.SetText("服裝：" + appear_data._name );
				
				// 滿好感度.
				int favor_from_base			= chara_data.favor;
				// The base appearance "0000" sets a floor: only character favor above its maximum
				// can be moved.
				int favor_from_base_min		= chara_data._appearance_data["0000"]._max_favor;
				
				// 變換部.
				int favor_to_base		= chara_data._appearance_data[_to_appearance]._favor;
				int favor_to_base_max	= chara_data._appearance_data[_to_appearance]._max_favor;
				_is_favor_item_use = ( favor_to_base < favor_to_base_max );
				
				// 変換できる最大点数.
				int max = ( favor_from_base <= favor_from_base_min ) ? 0 : Mathf.Min( favor_to_base_max - favor_to_base, favor_from_base - favor_from_base_min );
				
				_favor_plus_minus.Init( favor_from_base, favor_to_base, 0, max,
				                       delegate(){ UpdateFavorToFavor(); } );  
				UpdateFavorToFavor();
            
				_obj_base.SetActive( true );
			}
			// アイテム選択.
			else if( a_state == STATE.SELECT_ITEM )
			{
				// The list is emptied on each visit. The first visit creates a unit for each owned
				// favor item, waits for the assets and then initializes the units. Later visits
				// reuse the dictionary's units and only show and re-add those still owned.
				_scroll_list.SetNum( 0 );
				if( _select_item_unit == null )
				{
					GameMgr.GetInstance().StartIndicatorPanel(0);
					
					_select_item_unit = new Dictionary<int, CharaFavorItemUnit>();
					
					Dictionary<int, ItemManager.ItemData> temp_item_data = ItemManager.GetData_fromCategory( ItemManager.CATEGORY.CHARA_FAVOR, -1, true ); 
					foreach( int item_id in temp_item_data.Keys )
					{
						int item_num = Singleton<UserItemHolder>.GetInstance().GetItemNum( item_id.ToString() );
						// Items with a count of zero on the first visit get no unit, so later
						// visits never list them.
						if( item_num <= 0 )
						{
							continue;
						}
						
						GameObject obj = UnityEngine.Object.Instantiate( Resources.Load("Prefabs/Chara/CharaFavorItemUnit") ) as GameObject;
						_scroll_list.SetObjectParam( ref obj, _scroll_list.GetNum() );
						
						CharaFavorItemUnit content = obj.GetComponent< CharaFavorItemUnit >();
                        
						// Loads run under the "CharaManager" tag, which the wait loop below polls
						// before the units are initialized.
						Singleton<GameAssetMgr>.GetInstance().StartLoadAsset_Item( GameMgr.GetInstance().GetSystemMonobehaviour(), item_id, "CharaManager" );
						
						_scroll_list.AddNum( content.gameObject, -1, -1 );
						_select_item_unit.Add( item_id, content );
					}
					
					while( Singleton<GameAssetMgr>.GetInstance().IsEndLoadAsset("CharaManager") == false )
					{
						yield return 0;
					}
					
					foreach( int item_id in _select_item_unit.Keys )
					{
						_select_item_unit[ item_id ].Init( item_id, this );
					}
					GameMgr.GetInstance().EndIndicatorPanel();
				}
				else
				{
					foreach( int item_id in _select_item_unit.Keys )
					{
						int item_num = Singleton<UserItemHolder>.GetInstance().GetItemNum( item_id.ToString() );
						if( item_num > 0 )
						{
							_select_item_unit[ item_id ].gameObject.SetActive( true );
							// GetListPos(-1) puts the unit at the next free slot before AddNum
							// registers it, so shown units keep dictionary order with no gaps.
							_select_item_unit[ item_id ].gameObject.transform.localPosition = _scroll_list.GetListPos(-1);
							
							_select_item_unit[ item_id ].UpdateData();
							
							_scroll_list.AddNum( _select_item_unit[ item_id ].gameObject, -1, -1 );
						}
						else
						{
							_select_item_unit[ item_id ].gameObject.SetActive( false );
						}
					}
				}
				
				ScrollControlListBar bar = _scroll_list.GetBar();
				if( bar != null )
				{
					// The bar is rescaled after the item count changes.
					bar.SetScale();
				}
				
                
				_obj_base.SetActive( true );
			}
			// 使用数選択状態.
			else if( a_state == STATE.USE_ITEM )
			{
				AppearanceData appear_data = GameMgr.GetInstance().GetAppearanceData( chara_data._chara_id, _to_appearance );
				_text_use_appearance.SetText("服裝：" + appear_data._name );

				ItemManager.ItemData item_data = ItemManager.GetItemData( _use_item_id );
				// ObjectIconの動的生成（初回のみ）
				if( _use_icon == null )
				{
					GameObject obj_icon = UnityEngine.Object.Instantiate( Resources.Load("Prefabs/Common/Icon") ) as GameObject;;
					obj_icon.transform.parent        = _obj_use_icon.transform;
					obj_icon.transform.localPosition = Vector3.zero;
					obj_icon.transform.localScale    = Vector3.one;
					_use_icon = obj_icon.GetComponent<ObjectIcon>();
					_use_icon.SetLayer( "Confirm", "front", 50 );
				}
				_use_icon.SetIcon( item_data, ObjectIcon.SIZE.SIZE_120, ObjectIcon.FRAME.NOT_TOUCH );
				
				_text_use_item_name.SetText( item_data._item_name +  "(<color=#FFFF00>服裝P+" + item_data._effect + "</color>)" );
				
				_use_hold = Singleton<UserItemHolder>.GetInstance().GetItemNum( "" + _use_item_id );
				_use_num = 0;

				int deferment = chara_data._appearance_data[_to_appearance]._max_favor - chara_data._appearance_data[_to_appearance]._favor;
				// Example: max 50, favor 30, effect 8 gives deferment 20, and 20/8 = 2.5 rounds up
				// to 3. The third item overshoots, and UpdateUseItem caps the displayed value.
				_use_max = Mathf.CeilToInt( (float)deferment / (float)item_data._effect );
				_use_favor_base= chara_data._appearance_data[_to_appearance]._favor;
				_use_favor_base_max= chara_data._appearance_data[_to_appearance]._max_favor;
				
				// The count starts at 0, so down is disabled and the convert button is hidden
				// until the user raises it.
				UpdateUseItem( _use_num );
                
				_obj_base.SetActive( true );
			}
			// リザルト演出.
			else if( a_state == STATE.RESULT )
			{
				AppearanceData appear_data = GameMgr.GetInstance().GetAppearanceData( chara_data._chara_id, _to_appearance );
				_text_result_appearance.SetText( appear_data._name + "的服裝分數" );
				_text_result_favor.SetText("" + chara_data._appearance_data[_to_appearance]._favor,0,true);
				

                
				// The result and scenario screens hide the shared base panel, which the three
				// input screens show.
				_obj_base.SetActive( false );
			}
			// 服装トピックス解放.
			else if(a_state == STATE.SCENARIO)
			{
				_text_scenario.SetText("劇本已解鎖！");
				
				_obj_base.SetActive( false );
			}

			// Exactly one state panel is visible after each switch.
			_obj_favor_to_favor.SetActive( a_state == STATE.FAVOR_TO_FAVOR );
			_obj_select_item.SetActive( a_state == STATE.SELECT_ITEM );
			_obj_use_item.SetActive( a_state == STATE.USE_ITEM );
			_obj_result.SetActive( a_state == STATE.RESULT );
			_obj_scenario.SetActive( a_state == STATE.SCENARIO );
			yield return 0;
		}

		// ■好感度⇒好感度部分.
		private void UpdateFavorToFavor()
		{
			// The convert button appears only while the widget reports a convertible amount;
			// otherwise an inactive placeholder object takes its place.
			_button_favor_convert.gameObject.SetActive( _favor_plus_minus.IsConvert );
			_obj_favor_convert.SetActive( !_favor_plus_minus.IsConvert );

			_button_favor_to_item_select._invalid_flg = ! _is_favor_item_use;
		}
		
		// ■アイテム使用数選択部分.
		private void UpdateUseItem( int a_use_num )
		{
			ItemManager.ItemData item_data = ItemManager.GetItemData( _use_item_id );

			_use_num = a_use_num;

			bool up_flg = false;
			bool down_flg = false;
			// Checks go in order: the fill limit, then the owned count, then zero. Example: with
			// hold 5 and max 3, pressing up at 3 asks for 4, which is clamped to 3 and disables
			// up. At 0, down and convert are both replaced by their placeholders, so a request for
			// zero items cannot be sent.
			if( _use_num >= _use_max  )
			{
				_use_num = _use_max;
				up_flg = true;
			}
			else if ( _use_num >= _use_hold )
			{
				_use_num = _use_hold;
				up_flg = true;
			}
			else if( _use_num <= 0 )
			{
				_use_num = 0;
				down_flg = true;
			}

			_button_use_up.gameObject.SetActive( ! up_flg );
			_obj_use_up.SetActive( up_flg );
			_button_use_down.gameObject.SetActive( ! down_flg );
			_obj_use_down.SetActive( down_flg );
			_button_use_convert.gameObject.SetActive( ! down_flg );
			_obj_use_convert.SetActive( down_flg );
			// Shows the owned count before and after spending the selected number.
			_text_use_item_convert.SetText("(剩下：" + _use_hold + "→" + "<color=#FFFF00>" + ( _use_hold - _use_num ) + "</color>)" );
			_text_use_convert.SetText("" + _use_num,0,true);

			// 最大値を越えないように.
			int favor_after_convert = Mathf.Min( _use_favor_base_max, _use_favor_base + _use_num * item_data._effect );
			_text_use_favor_before.SetText("" + _use_favor_base,0,true);
			_text_use_favor_after.SetText("" + favor_after_convert,0,true);
		}
	}


    // 服装ヘルプウィンドウ
	public class ConfirmCharaHelp : ConfirmBase
	{
		/// <summary>
		/// Selects which page is shown; Open uses COSTUME by default.
		/// </summary>
		public enum TYPE
		{
			COSTUME,
			SKILL
		}
		[SerializeField] private GameObject _obj_costume;
		[SerializeField] private ButtonAction _button_to_skill;

		[SerializeField] private GameObject _obj_skill;
		[SerializeField] private ButtonAction _button_to_costume;

		// 初期化.
		public void Init() 
		{
			// Each page's button switches to the other page.
			_button_to_skill.SetDecisionState( ButtonAction.State.NONE );
			_button_to_skill.SetActionFunction( delegate()
			{
				Change( TYPE.SKILL );
			});
			
			_button_to_costume.SetDecisionState( ButtonAction.State.NONE );
			_button_to_costume.SetActionFunction( delegate()
			{
				Change( TYPE.COSTUME );
			});
			
			Off();
		}
		
		/// <summary>
		/// The page is chosen before the window is shown, so it never opens with both pages or a
		/// stale page visible.
		/// </summary>
		public void Open( TYPE a_type = TYPE.COSTUME )
		{
			Change( a_type );
			On();
		}
		
		public void Change( TYPE a_type )
		{
			// Exactly one of the two page objects is active.
			_obj_costume.SetActive( a_type == TYPE.COSTUME );
			_obj_skill.SetActive( a_type == TYPE.SKILL );
		}
		
		
        void Awake()
        {
            // Unity calls this class's method, so the base class's Awake, Start and Update only
            // run through these explicit calls.
            base.Awake();
        }
        
        // 初期化処理
        void Start()
        {
            base.Start();
        }
        
        void Update()
        {
            base.Update();
        }
	}
}
