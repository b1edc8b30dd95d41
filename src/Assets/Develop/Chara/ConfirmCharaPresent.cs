/*
 * Shows a confirmation panel that previews what giving a character an item will do, before the
 * present is carried out. Open looks up the character and item, maps the item category to a TYPE,
 * and wires both confirm buttons. It then chooses which preview section and which button group to
 * show, works out how many of the item are held and how many can be used, and hands a starting
 * count of 1 to UpdateUseNum. UpdateUseNum clamps the count, rewrites the name line with held and
 * remaining counts, and fills the preview for the active type. The plus/minus control and
 * AddUseNum both call back into it. Init should run first so the tutorial flag is set and the
 * panel starts hidden.
 */
using UnityEngine;
using GameLib;

namespace Chara
{
	public class ConfirmCharaPresent : ConfirmBase
	{
		//-------------------------------
		//! 構造体／列挙型
		//-------------------------------
		//! 種類
		public enum TYPE
		{
			/// <summary>
			/// Left in place when the item category matches none of the checks in Open;
			/// UpdateUseNum then returns false, so the panel is never shown.
			/// </summary>
			NONE = -1,
			RANK_UP = 0,		//!< ランクアップ.
			EXP_UP,				//!< 経験値アップ.
			FAVOR_UP,			//!< 好感度アップ.
			TYPE_CHANGE,		//!< タイプ変更.
			/// <summary>
			/// Has no preview section of its own: the multi-present buttons are shown, and
			/// UpdateUseNum only rewrites the name line with counts before returning true.
			/// </summary>
			RARITY_FRAGMENT,	//!< ピース.
		}

		//-------------------------------
		//! 変数
		//-------------------------------
		// 基本情報.
		[SerializeField]
			[Header("■基本情報")]
		GameObject _obj_item_icon;			//!< アイテム.
		/// <summary>
		/// Created on the first Open from the common icon prefab under _obj_item_icon, and reused
		/// on every later Open.
		/// </summary>
		ObjectIcon _item_icon;
		[SerializeField]
		TextUnit _text_item_name;			//!< アイテム名.

		// ランクアップ.
		[SerializeField]
			[Header("■ランクアップ")]
		GameObject _obj_rank_up;			//!< ランクアップ時.
		[SerializeField]
		GameObject _obj_rank_up_icon;		//!< ランクアップ時.
		/// <summary>
		/// Like the other per-type icons, this is created the first time UpdateUseNum fills its
		/// section, then kept and only re-pointed at the current character.
		/// </summary>
		ObjectIcon _rank_up_icon;
		[SerializeField]
		PresetName _rank_up_name;			//!< ランクアップ時.
		[SerializeField]
		RarityEmblem _rank_up_rarity_before;//!< ランクアップ時.
		[SerializeField]
		RarityEmblem _rank_up_rarity_after;	//!< ランクアップ時.
		[SerializeField]
		TextUnit _text_rank_up_next_before;	//!< ランクアップ時.
		[SerializeField]
		TextUnit _text_rank_up_next_after;	//!< ランクアップ時.

		// 経験値アップ.
		[SerializeField]
			[Header("■経験値アップ")]
		GameObject _obj_exp_up;				//!< 経験値アップ時.
		[SerializeField]
		GameObject _obj_exp_up_icon;		//!< 経験値アップ時.
		ObjectIcon _exp_up_icon;
		[SerializeField]
		PresetName _exp_up_name_before;		//!< 経験値アップ時.
		[SerializeField]
		PresetName _exp_up_name_after;		//!< 経験値アップ時.
		[SerializeField]
		SpriteUtil.BarSpriteRenderer _exp_up_bar_before;	//!< 経験値アップ時.
		[SerializeField]
		SpriteUtil.BarSpriteRenderer _exp_up_bar_after;		//!< 経験値アップ時.

		// 好感度アップ.
		[SerializeField]
			[Header("■好感度アップ")]
		GameObject _obj_favor_up;			//!< 好感度アップ時.
		[SerializeField]
		GameObject _obj_favor_up_icon;		//!< 好感度アップ時.
		ObjectIcon _favor_up_icon;
		[SerializeField]
		PresetName _favor_up_name;			//!< 好感度アップ時.
		[SerializeField]
		TextUnit _text_favor_up_name;		//!< 好感度アップ時.
		[SerializeField]
		TextUnit _text_favor_up;			//!< 好感度アップ時.
		[SerializeField]
		GameObject _obj_favor_up_base;		//!< 好感度アップ時.
		[SerializeField]
		GameObject _obj_favor_up_extra;		//!< 好感度アップ時.
		[SerializeField]
		SpriteUtil.BarSpriteRenderer _favor_up_bar_before;	//!< 好感度アップ時.
		[SerializeField]
		SpriteUtil.BarSpriteRenderer _favor_up_bar_after;	//!< 好感度アップ時.
		[SerializeField]
		TextUnit _text_favor_up_before;		//!< 好感度アップ時.
		[SerializeField]
		TextUnit _text_favor_up_after;		//!< 好感度アップ時.
		[SerializeField]
		TextUnit _text_favor_up_max;		//!< 好感度アップ時.
		[SerializeField]
		TextUnit _text_favor_over;			//!< 好感度アップ時.

		// タイプ変更.
		[SerializeField]
			[Header("■タイプ変更")]
		GameObject _obj_type_change;		//!< タイプ変更時.
		[SerializeField]
		GameObject _obj_type_change_icon;		//!< タイプ変更時.
		ObjectIcon _type_change_icon;
		[SerializeField]
		PresetName _type_change_name;		//!< タイプ変更時.
		[SerializeField]
		PositionPanel _type_change_before;	//!< タイプ変更時.
		[SerializeField]
		PositionPanel _type_change_after;	//!< タイプ変更時.

		// 複数.
		[SerializeField]
			[Header("■複数プレゼント")]
		GameObject _obj_present_multi;	//!< 複数プレゼント時.
		[SerializeField]
		ButtonAction _button_present_multi;	//!< ボタン.
		[SerializeField]
		CharaPresentPlusMuinus			_plus_minus;	//!< 使用数.

		// 単独.
		[SerializeField]
			[Header("■１つプレゼント")]
		GameObject _obj_present_single;	//!< １つプレゼント時.
		[SerializeField]
		ButtonAction _button_present_single;	//!< ボタン.


		// データ.
		TYPE _type;					//!< 種類.
		/// <summary>
		/// Used to fetch the character data again when UpdateUseNum or AddUseNum is called without
		/// it.
		/// </summary>
		int _man_id;				//!< キャラID.
		ItemManager.ItemData _item_data;
		/// <summary>
		/// Held count resolved in Open; the name line shows it as the "before" value.
		/// </summary>
		int _item_num;
		/// <summary>
		/// Count currently chosen, already clamped to 0.._use_num_max. The button handlers read it
		/// at press time.
		/// </summary>
		int _use_num;
		/// <summary>
		/// Upper bound from ItemManager.GetUseNum. A value of 0 or less makes UpdateUseNum fail,
		/// and Open then leaves the panel hidden.
		/// </summary>
		int _use_num_max;
		/// <summary>
		/// Cast at button press to TutorialCharaManager when the tutorial flag is set, otherwise to
		/// CharaPresent. An object of the other type throws InvalidCastException at that point.
		/// </summary>
		object _object_param;
		bool _tutorial_flg;

		//-------------------------------
		//! 関数
		//-------------------------------
		/**
		 * 変数初期化.
		 */
		public void Init( bool a_tutorial_flg = false )
		{
			// The flag is read only inside the button handlers, so its value at press time decides
			// which receiver is called.
			_tutorial_flg = a_tutorial_flg;
			Off();
		}

		/**
		 * 開催.
		 */
		public void Open(
		  int a_man_id
		, int a_item_id
		, object a_object_param
		, StdChara.CharaDataEx a_chara_data = null
		, int a_item_num = -1
		)
		{
			// Falls back to looking the character up by man id. If it is still null, Open returns
			// without touching any panel state.
			if ( a_chara_data == null )
			{
				a_chara_data = GameLib.GameMgr.GetInstance().GetCharaData(a_man_id);
			}
			if ( a_chara_data == null )
			{
				return ;
			}

			// These fields are overwritten before the item check below, so an unknown item id
			// updates them but leaves the panel closed.
			_man_id = a_man_id;
			_item_data = ItemManager.GetItemData(a_item_id);
			_object_param = a_object_param;
			if ( _item_data == null )
			{
				return ;
			}

			// 種類を判断する.
			_type = TYPE.NONE;
			// Each handled item category maps to one TYPE. Any other category leaves NONE.
			if ( _item_data._item_category == ItemManager.CATEGORY.CHARA_FAVOR )
			{
				_type = TYPE.FAVOR_UP;
			}
			else if ( _item_data._item_category == ItemManager.CATEGORY.CHARA_RANK )
			{
				_type = TYPE.RANK_UP;
			}
			else if ( _item_data._item_category == ItemManager.CATEGORY.CHARA_TYPE )
			{
				_type = TYPE.TYPE_CHANGE;
			}
			else if ( _item_data._item_category == ItemManager.CATEGORY.CHARA_EXP )
			{
				_type = TYPE.EXP_UP;
			}
			else if ( _item_data._item_category == ItemManager.CATEGORY.RARITY_FRAGMENT )
			{
				_type = TYPE.RARITY_FRAGMENT;
			}

			// コールバック.
			_button_present_single.SetDecisionState( ButtonAction.State.NONE );
			_button_present_single.SetActionFunction(delegate()
			{
				// The handler uses _use_num as it is when pressed, so it reflects the last
				// plus/minus change rather than the count at Open. Off then hides the panel.
				if( _tutorial_flg )
				{
					((TutorialCharaManager)_object_param).OpenConfirmCharaPresentResult( );
				}
				else
				{
					((CharaPresent)_object_param).ExePresent(_man_id, _item_data._item_id, _use_num);
				}
				Off();
			});
			_button_present_multi.SetDecisionState( ButtonAction.State.NONE );
			_button_present_multi.SetActionFunction(delegate()
			{
				if( _tutorial_flg )
				{
					((TutorialCharaManager)_object_param).OpenConfirmCharaPresentResult( );
				}
				else
				{
					((CharaPresent)_object_param).ExePresent(_man_id, _item_data._item_id, _use_num);
				}
				Off();
			});

            // アイテム画像.
			if ( _item_icon == null )
            {
				GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/Common/Icon")) as GameObject;
				// Parenting the icon under the slot and zeroing its local position puts it at the
				// slot's origin.
				obj.transform.parent = _obj_item_icon.transform;
				obj.transform.localPosition = Vector3.zero;
				_item_icon = obj.GetComponent<ObjectIcon>();
				_item_icon.SetLayer("Confirm", "front", 30);
            }
			_item_icon.SetIcon(_item_data, ObjectIcon.SIZE.SIZE_96, ObjectIcon.FRAME.NOT_TOUCH);

            // 名称.
			_text_item_name.SetText(_item_data._item_name);

			// 演出切り替え.
			_obj_rank_up.SetActive( _type == TYPE.RANK_UP );
			_obj_exp_up.SetActive( _type == TYPE.EXP_UP );
			_obj_favor_up.SetActive( _type == TYPE.FAVOR_UP );
			_obj_type_change.SetActive( _type == TYPE.TYPE_CHANGE );
			// Type change always applies a single item, so it uses the single button. Every other
			// type gets the multi group with the plus/minus counter.
			_obj_present_multi.SetActive( _type != TYPE.TYPE_CHANGE );
			_obj_present_single.SetActive( _type == TYPE.TYPE_CHANGE );

			// 数値設定.
			if ( a_item_num == -1 )
			{
				// With a_item_num at -1, the player's own stock is used when it is positive;
				// otherwise the count held for this character is used. For example, 0 owned and 3
				// held by chara gives _item_num 3.
				int user_num = UserItemHolder.GetInstance().GetItemNum(_item_data._item_id.ToString());
				if ( user_num > 0 )
				{
					// 個別所持数.
					_item_num = user_num;
				}
				else
				{
					// キャラ所持数.
					_item_num = CharaItemHolder.GetInstance().GetItemNum(a_chara_data._chara_id, _item_data._item_id.ToString());
				}
			}
			else
			{
				_item_num = a_item_num;
			}
			// The counter starts at 1 and ranges from 1 to _use_num_max. Its change callback
			// passes the converted value and the chara data captured by this Open back into
			// UpdateUseNum.
			_use_num_max = ItemManager.GetUseNum( _item_data, a_chara_data, _item_num );
			_plus_minus.Init(
				  1
				, 1
				, _use_num_max
				, delegate()
				{
					UpdateUseNum(_plus_minus.GetConvert, a_chara_data);
				}
            );
			// The first preview uses one item. A false result (no chara data, a max of 0 or less,
			// or type NONE) keeps the panel closed.
			bool bRet = UpdateUseNum(1, a_chara_data);

			if ( !bRet )
			{
				return ;
			}

			// 開く.
			On();
		}

		/**
		 * 使用個数更新.
		 * @param  a_num        使用数.
		 * @param  a_chara_data キャラデータ.
		 * @return              表示を更新できたか.
		 */
		public bool UpdateUseNum(
		  int a_num
		, StdChara.CharaDataEx a_chara_data = null
		)
		{
			if ( a_chara_data == null )
			{
				a_chara_data = GameLib.GameMgr.GetInstance().GetCharaData(_man_id);
			}
			if ( a_chara_data == null )
			{
				return false;
			}
			// Returns before _use_num is touched, so the previous count stays stored.
			if ( _use_num_max <= 0 )
			{
				return false;
			}

			// 使用数を制限する.
			if ( a_num > _use_num_max )
			{
				a_num = _use_num_max;
			}
			if ( a_num < 0 )
			{
				a_num = 0;
			}
			// Stored before the NONE check, so even a call that returns false updates the count.
			_use_num = a_num;

			// 数値設定.
			if ( _type == TYPE.NONE )
			{
				return false;
			}

			if ( _item_data._item_category == ItemManager.CATEGORY.CHARA_TYPE )
			{
				// タイプ変更の場合、「<しますか？」がでないように、使用数の情報は出さない.
				_text_item_name.SetText( _item_data._item_name + string.Empty );
			}
			else
			{
				// With 10 held and 3 chosen, the name line shows 10→7, with the remainder wrapped
				// in a color tag.
				string str_item_name = _item_data._item_name + "(剩下：" + _item_num + "→<color=#FFDD00>" + (_item_num - _use_num) + "</color>)";
				_text_item_name.SetText( str_item_name );
			}
			// 種類別数値設定.
			if ( _type == TYPE.RANK_UP )
			{
				// Rank exp after use is the current exp plus effect times count. For example, 100
				// + 50×3 = 250, and GetNextRarityExp(250) gives the "after" target; -1 from that
				// call is shown as "-".
				int total_exp = a_chara_data._rank_exp + _item_data._effect*_use_num;
				int next_exp = StdChara.GetNextRarityExp(total_exp);

				// アイコン.
				if ( _rank_up_icon == null )
				{
					GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/Common/Icon")) as GameObject;
					obj.transform.parent = _obj_rank_up_icon.transform;
					obj.transform.localPosition = Vector3.zero;
					_rank_up_icon = obj.GetComponent<ObjectIcon>();
					_rank_up_icon.SetLayer("Confirm", "front", 30);
				}
				_rank_up_icon.SetIcon(a_chara_data, ObjectIcon.SIZE.SIZE_96, ObjectIcon.FRAME.NOT_TOUCH, true);
				// 名称.
				_rank_up_name.SetParam( a_chara_data );
				// ランク設定.
				_rank_up_rarity_before.SetRarity( a_chara_data );
				_rank_up_rarity_after.SetRarity_fromExp( total_exp );

				// 次ランク設定.
				_text_rank_up_next_before.SetText( string.Empty + StdChara.GetNextRarityExp(a_chara_data._rank_exp) );
				_text_rank_up_next_after.SetText( string.Empty + (next_exp==-1 ? "-" : next_exp.ToString()) );
			}
			else if ( _type == TYPE.EXP_UP )
			{
				// Experience is capped at the base exp of max_lv, so the preview cannot go past
				// max level; the resulting level is derived from the capped value.
				int total_exp = Mathf.Min(StdChara.GetvExpBase(a_chara_data._max_lv), a_chara_data._exp + _item_data._effect*_use_num);
				int total_lv = StdChara.GetLvExp( total_exp, a_chara_data._max_lv );

				// アイコン.
				if ( _exp_up_icon == null )
				{
					GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/Common/Icon")) as GameObject;
					obj.transform.parent = _obj_exp_up_icon.transform;
					obj.transform.localPosition = Vector3.zero;
					_exp_up_icon = obj.GetComponent<ObjectIcon>();
					_exp_up_icon.SetLayer("Confirm", "front", 30);
				}
				_exp_up_icon.SetIcon(a_chara_data, ObjectIcon.SIZE.SIZE_96, ObjectIcon.FRAME.NOT_TOUCH, true);
				// 名称.
				_exp_up_name_before.SetParam( a_chara_data );
				// 名称.
				_exp_up_name_after.SetLvExp(total_exp, total_lv, a_chara_data._max_lv);
				// バー.
				int nowExpValue_before = a_chara_data._exp - StdChara.GetvExpBase(a_chara_data._lv);
				int nowExpFull_before = StdChara.GetNextExpBase(a_chara_data._lv, a_chara_data._max_lv) - StdChara.GetvExpBase(a_chara_data._lv);
				// At max level, the bar is set to 0 of 1 rather than using the span.
				if ( a_chara_data._lv >= a_chara_data._max_lv )
				{
					_exp_up_bar_before.SetParam(0, 1, SpriteUtil.BarSpriteRenderer.DIR.HORIZONTAL);
				}
				else
				{
					_exp_up_bar_before.SetParam(nowExpValue_before, nowExpFull_before, SpriteUtil.BarSpriteRenderer.DIR.HORIZONTAL);
				}

				int nowExpValue_after = total_exp - StdChara.GetvExpBase(total_lv);
				int nowExpFull_after = StdChara.GetNextExpBase(total_lv, a_chara_data._max_lv) - StdChara.GetvExpBase(total_lv);
				if ( total_lv >= a_chara_data._max_lv )
				{
					_exp_up_bar_after.SetParam(0, 1, SpriteUtil.BarSpriteRenderer.DIR.HORIZONTAL);
				}
				else
				{
					_exp_up_bar_after.SetParam(nowExpValue_after, nowExpFull_after, SpriteUtil.BarSpriteRenderer.DIR.HORIZONTAL);
				}
				// The after bar is shown only when it fills more than the before bar. A gain that
				// wraps into a new level with a lower fill hides it.
				_exp_up_bar_after.gameObject.SetActive( _exp_up_bar_after.GetRate() > _exp_up_bar_before.GetRate() );
			}
			else if ( _type == TYPE.FAVOR_UP )
			{
				StdChara.AppearanceData a_app_data = a_chara_data._appearance_data["0000"];
				// Total favor is capped at the global constant from const data, and next_favor is
				// capped again at this appearance's max. Example: 80 + 10×5 = 130 with max 100
				// gives next_favor 100.
				int total_favor = Mathf.Min(int.Parse(GameLib.Def.GetConstData(GameLib.Def.MAX_CHARA_FAVOR)), a_app_data._favor + _item_data._effect*_use_num);
				int next_favor = Mathf.Min(a_app_data._max_favor, total_favor);

				// アイコン.
				if ( _favor_up_icon == null )
				{
					GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/Common/Icon")) as GameObject;
					obj.transform.parent = _obj_favor_up_icon.transform;
					obj.transform.localPosition = Vector3.zero;
					_favor_up_icon = obj.GetComponent<ObjectIcon>();
					_favor_up_icon.SetLayer("Confirm", "front", 30);
				}
				_favor_up_icon.SetIcon(a_chara_data, ObjectIcon.SIZE.SIZE_96, ObjectIcon.FRAME.NOT_TOUCH, true);
				// 名称.
				_favor_up_name.SetParam( a_chara_data );
				_text_favor_up_name.SetText( a_app_data._name );
				_text_favor_up.SetText( string.Empty + next_favor );
				// ベース切り替え.
				_obj_favor_up_base.SetActive( a_app_data.Appearance == "0000" );
				_obj_favor_up_extra.SetActive( !(a_app_data.Appearance == "0000") );
				// バー.
				_favor_up_bar_before.SetParam(a_app_data._favor, a_app_data._max_favor, SpriteUtil.BarSpriteRenderer.DIR.VERTICAL);
				_favor_up_bar_after.SetParam(next_favor, a_app_data._max_favor, SpriteUtil.BarSpriteRenderer.DIR.VERTICAL);
				_favor_up_bar_after.gameObject.SetActive( _favor_up_bar_after.GetRate() > _favor_up_bar_before.GetRate() );
				// テキスト.
				_text_favor_up_before.SetText( a_app_data._favor.ToString("#,0") );
				// The overflow layout is used only for the "0000" appearance when the total
				// exceeds its max. It moves the after text, shows the uncapped total, clears
				// "/max", and prints a note containing the max. Otherwise the capped value is
				// shown followed by "/max".
				if ( a_app_data.Appearance == "0000"
				  && total_favor > next_favor )
				{
					// 超過中.
					_text_favor_up_after.gameObject.transform.localPosition = new Vector3(2.1f, 0.2f, 0.0f);
					_text_favor_up_after.SetText( total_favor.ToString("#0,0") );
					_text_favor_up_max.SetText( string.Empty );
					_text_favor_over.SetText( "※" + a_app_data._max_favor + "超出的分數可以自由分配" );
				}
				else
				{
					_text_favor_up_after.gameObject.transform.localPosition = new Vector3(1.56f, 0.2f, 0.0f);
					_text_favor_up_after.SetText( string.Empty + next_favor );
					_text_favor_up_max.SetText( "/" + a_app_data._max_favor );
					_text_favor_over.SetText( string.Empty );
				}
			}
			else if ( _type == TYPE.TYPE_CHANGE )
			{
				// アイコン.
				if ( _type_change_icon == null )
				{
					GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/Common/Icon")) as GameObject;
					obj.transform.parent = _obj_type_change_icon.transform;
					obj.transform.localPosition = Vector3.zero;
					_type_change_icon = obj.GetComponent<ObjectIcon>();
					_type_change_icon.SetLayer("Confirm", "front", 30);
				}
				_type_change_icon.SetIcon(a_chara_data, ObjectIcon.SIZE.SIZE_96, ObjectIcon.FRAME.NOT_TOUCH, true);
				_type_change_name.SetParam( a_chara_data );
				_type_change_before.SetProper( a_chara_data._type_data._proper );
				// The item's effect is the target type id. A value of -1 means reverting to the
				// type in the character's master data.
				int next_type = _item_data._effect;
				if ( next_type == -1 )
				{
					// 初期値へリセット.
					GameLib.CharaMasterData chara_master_data = GameLib.GameMgr.GetInstance().GetCharaMasterData(a_chara_data._chara_id);
					next_type = chara_master_data._type;
				}
				StdChara.TypeData new_type_data = GameLib.GameMgr.GetInstance().GetGrowTypeData(next_type);
				_type_change_after.SetProper( new_type_data._proper );
			}

			return true;
		}

		/**
		 * +になったように見える値を追加.
		 * @param a_add 変化量.
		 */
		public void AddUseNum( int a_add, StdChara.CharaDataEx a_chara_data = null )
		{
			// Steps relative to the stored count and goes through the same clamp, so 4 plus -5
			// ends at 0. The bool result is dropped.
			UpdateUseNum(_use_num + a_add, a_chara_data);
		}
	}
}
