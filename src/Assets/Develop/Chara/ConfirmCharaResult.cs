/*
 * Fills in the result panel shown after an item has been used on a character. The public Open
 * overloads resolve the character and map the item category to a TYPE; any category outside the
 * four handled ones makes Open do nothing. The protected Open shows the section for that type,
 * sets the close action to stop the navigator's voice, and loads a reaction line and the
 * character's look into NaviChara. It then shows the panel and fills the section by comparing the
 * character's current values with its _back_param snapshot. Init hides the panel, and the Unity
 * lifecycle methods forward to ConfirmBase.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLib;

namespace Chara
{
	public class ConfirmCharaResult : ConfirmBase
	{
		//-------------------------------
		//! 構造体／列挙型
		//-------------------------------
		//! 種類
		public enum TYPE
		{
			NONE = -1,
			RANK_UP = 0,		//!< ランクアップ.
			EXP_UP,				//!< 経験値アップ.
			FAVOR_UP,			//!< 好感度アップ.
			TYPE_CHANGE,		//!< タイプ変更.
		}

		//-------------------------------
		//! 定義
		//-------------------------------
		// 基本情報.
		[SerializeField]
		[Header("■基本情報")]
		NaviChara _navi_chara;

		// ランクアップ.
		[SerializeField]
		[Header("■ランクアップ")]
		GameObject _obj_rank_up;			//!< ランクアップ時.
		[SerializeField]
		GameObject _obj_rank;				//!< ランクアップ時.
		[SerializeField]
		RarityEmblem _rank_rarity;			//!< ランクアップ時.
		[SerializeField]
		TextUnit _text_rank_exp_next;		//!< ランクアップ時.
		[SerializeField]
		GameObject _obj_rank_up_base;		//!< ランクアップ時.
		[SerializeField]
		RarityEmblem _rank_up_rarity;		//!< ランクアップ時.
		[SerializeField]
		TextUnit _text_rank_up_exp_next;	//!< ランクアップ時.
		[SerializeField]
		TextUnit[] _text_rank_up_param_max_before;//!< ランクアップ時.
		[SerializeField]
		TextUnit[] _text_rank_up_param_max_after;	//!< ランクアップ時.

		// 経験値アップ.
		[SerializeField]
		[Header("■経験値アップ")]
		GameObject _obj_exp_up;				//!< 経験値アップ時.
		[SerializeField]
		PresetName _exp_up_name;			//!< 経験値アップ時.
		[SerializeField]
		GameObject _exp_up_lv_up;			//!< 経験値アップ時.
		[SerializeField]
		TextUnit[] _text_exp_up_param;		//!< 経験値アップ時.

		// 好感度アップ.
		[SerializeField]
		[Header("■好感度アップ")]
		GameObject _obj_favor_up;			//!< 好感度アップ時.
		[SerializeField]
		TextUnit _text_favor_up_name;		//!< 好感度アップ時.
		[SerializeField]
		TextUnit _text_favor_up;			//!< 好感度アップ時.
		[SerializeField]
		GameObject _obj_favor_up_base;		//!< 好感度アップ時.
		[SerializeField]
		GameObject _obj_favor_up_extra;		//!< 好感度アップ時.
		[SerializeField]
		SpriteUtil.BarSpriteRenderer _favor_up_bar;	//!< 好感度アップ時.
		[SerializeField]
		GameObject _obj_favor_up_scenario; //!< 好感度アップ時.
		[SerializeField]
		TextUnit _text_favor_over;			//!< 好感度アップ時.

		// タイプ変更.
		[SerializeField]
		[Header("■タイプ変更")]
		GameObject _obj_type_change;		//!< タイプ変更時.
		[SerializeField]
		PositionPanel _type_change_position_panel;	//!< タイプ変更時.

		//-------------------------------
		//! 関数
		//-------------------------------
		/**
		 * 変数初期化.
		 */
		public void Init()
		{
			Off();
		}

		/**
		 * 開催.
		 */
		public void Open(
			  int a_man_id
			, int a_item_id
			, object a_result = null
		)
		{
			// The lookup result is passed on unchecked; the protected Open returns when it is
			// null.
			StdChara.CharaDataEx a_chara_data = GameLib.GameMgr.GetInstance().GetCharaData(a_man_id);

			Open(a_chara_data, a_item_id, a_result);
		}

		/**
		 * 開催.
		 */
		public void Open(
			  StdChara.CharaDataEx a_chara_data
			, int a_item_id
			, object a_result = null
		)
		{
			ItemManager.ItemData a_item_data = ItemManager.GetItemData(a_item_id);

			// 種類を判断する.
			TYPE type = TYPE.NONE;
			// Same category mapping as the confirm panel, except rarity fragments are not handled,
			// so they fall through to NONE.
			if ( a_item_data._item_category == ItemManager.CATEGORY.CHARA_FAVOR )
			{
				type = TYPE.FAVOR_UP;
			}
			else if ( a_item_data._item_category == ItemManager.CATEGORY.CHARA_RANK )
			{
				type = TYPE.RANK_UP;
			}
			else if ( a_item_data._item_category == ItemManager.CATEGORY.CHARA_TYPE )
			{
				type = TYPE.TYPE_CHANGE;
			}
			else if ( a_item_data._item_category == ItemManager.CATEGORY.CHARA_EXP )
			{
				type = TYPE.EXP_UP;
			}

			if ( type != TYPE.NONE )
			{
				Open( type, a_chara_data, a_result );
			}
		}

		/**
		 * 開催.
		 */
		protected void Open(
			  TYPE a_type
			, StdChara.CharaDataEx a_chara_data
			, object a_result = null
		)
		{
			// A null character shows nothing and leaves every section as it was.
			if ( a_chara_data == null )
			{
				return ;
			}

			// 演出切り替え.
			_obj_rank_up.SetActive( a_type == TYPE.RANK_UP );
			_obj_exp_up.SetActive( a_type == TYPE.EXP_UP );
			_obj_favor_up.SetActive( a_type == TYPE.FAVOR_UP );
			_obj_type_change.SetActive( a_type == TYPE.TYPE_CHANGE );

			// ボタン設定.
			SetFunctionDisable(delegate()
			{
				// Run when the panel is closed, so any reaction voice still playing is cut off.
				_navi_chara.StopNaviVoice();
			});

			// 会話.
			int dialog_type = 7;
			// Only the first returned line is used. Its _chara_id is set to this character before
			// NaviChara receives it.
			SerifData[] serif_data = GameMgr.GetInstance().GetSerifData( a_chara_data._chara_id, dialog_type, true );
			serif_data[0]._chara_id = a_chara_data._chara_id;
			_navi_chara.SetCommentReaction(serif_data[0]);

			// キャラ設定.
			_navi_chara.SetChara(a_chara_data._chara_id, a_chara_data._pose, a_chara_data._costume, StdChara.FACE.BASIC);
			// Clears earlier effects before the type-specific effect is set below.
			_navi_chara.StopEffectAll(false);

			// 表示.
			On();

			// 開いた時点で反映しきった値を表示.
			switch ( a_type )
			{
				// A rank-up counts as happening when either rarity or rank differs from the
				// snapshot. Both branches play the same effect but show different layouts.
				case TYPE.RANK_UP:
					// ランクアップが起きている.
					if ( a_chara_data._rarity != a_chara_data._back_param._rarity
						|| a_chara_data._rank != a_chara_data._back_param._rank )
					{
						_navi_chara.SetEffect( NaviChara.EFFECT.RARITY_UP, true );

						_obj_rank.SetActive( false );
						_obj_rank_up_base.SetActive( true );

						_rank_up_rarity.SetRarity( a_chara_data );

						// 次に上がるまで.
						{
							int next_exp = StdChara.GetNextRarityExp(a_chara_data._rank_exp);

							// -1 from GetNextRarityExp is shown as "-".
							if ( next_exp == -1 )
							{
								_text_rank_up_exp_next.SetText( "-" );
							}
							else
							{
								_text_rank_up_exp_next.SetText( string.Empty + next_exp );
							}
						}
						// 上限パラメータ.
						{
							GameLib.RarityData rarity_data = GameLib.GameMgr.GetInstance().GetGrowRarityData(a_chara_data._back_param._rarity, a_chara_data._back_param._rank);
							// Maps each of the four text slots to param indices 0–3. Both text
							// arrays need at least four entries. The "before" text shows the
							// snapshot rarity's single _max_param in every slot.
							int[] param_list_table = {
								0,
								1,
								2,
								3,
							};
							for ( int i = 0; i < param_list_table.Length; ++i )
							{
								_text_rank_up_param_max_before[i].SetText( string.Empty + rarity_data._max_param );
								_text_rank_up_param_max_after[i].SetText( string.Empty + a_chara_data.GetParamMax(param_list_table[i]) );
							}
						}
					}
					else
					{
						_navi_chara.SetEffect( NaviChara.EFFECT.RARITY_UP, true );
						
						_obj_rank.SetActive( true );
						_obj_rank_up_base.SetActive( false );

						_rank_rarity.SetRarity( a_chara_data );
						_text_rank_exp_next.SetText( string.Empty + StdChara.GetNextRarityExp(a_chara_data._rank_exp) );
					}
					break;

				case TYPE.EXP_UP:
					// Maps eight text slots to param indices; index 5 is skipped, so slot i shows
					// param_list[i].
					int[] param_list = {
						0,
						1,
						2,
						3,
						4,
						6,
						7,
						8,
					};
					_navi_chara.SetEffect( NaviChara.EFFECT.EXP_UP, true );

					// LvExp.
					_exp_up_name.SetLvExp(a_chara_data._exp, a_chara_data._lv, a_chara_data._max_lv);
					// ステータス._back_paramより増えた分.

					Dictionary<int, int> add_param_list = new Dictionary<int, int>(); 
					for ( int i = 0; i < param_list.Length; ++i )
					{
						add_param_list.Add( param_list[i], 0 );
					}
					// Adds up the grow data of each level gained. For example, going from level 3
					// to level 5 sums levels 4 and 5. Levels with no grow data are skipped.
					for ( int i = a_chara_data._back_param._lv+1; i <= a_chara_data._lv; ++i )
					{
						StdChara.GrowData grow_data = GameLib.GameMgr.GetInstance().GetCharaGrowData(i);
						if ( grow_data != null )
						{
							foreach ( int param_index in grow_data._add_param.Keys )
							{
								if ( !add_param_list.ContainsKey( param_index ) )
								{
									add_param_list[param_index] = 0;
								}
								add_param_list[param_index] += grow_data._add_param[param_index];
							}
						}
					}
					// Index 4 is replaced by the stamina difference from the snapshot instead of
					// the grow sum.
					add_param_list[4] = a_chara_data._param[4] - a_chara_data._back_param._stamina;

					// 値.
					bool bLvUp = false;
					for ( int i = 0; i < param_list.Length; ++i )
					{
						int index = param_list[i];
						// A slot is shown only when its gain is positive. Any shown slot,
						// including stamina, counts as a level-up for the effect.
						if ( add_param_list[index] > 0 )
						{
							_text_exp_up_param[i].transform.parent.gameObject.SetActive(true);
							_text_exp_up_param[i].SetText( "+" + add_param_list[index] );
							bLvUp = true;
						}
						else
						{
							_text_exp_up_param[i].transform.parent.gameObject.SetActive(false);
						}
					}

					// Lv上がらなかった場合、演出を見せないため.
					_exp_up_lv_up.SetActive( bLvUp );
					break;

				case TYPE.FAVOR_UP:
					StdChara.AppearanceData app_data = a_chara_data._appearance_data ["0000"];
					_navi_chara.SetEffect( NaviChara.EFFECT.FAVOR_UP, true );
					// 見栄えのために、チュートリアルだと決め打ち値.
					int tmp_favor = app_data._favor;
					int tmp_max_favor = app_data._max_favor;
					// During the opening tutorial, the displayed favor is fixed at 10.
					if ( Singleton<OpeningTutorial>.GetInstance().IsNowOpening() )
					{
						tmp_favor = 10;
					}
					_text_favor_up_name.SetText( app_data._name );
					// The number shown is capped at max favor, while the bar and the overflow
					// check below use the uncapped value.
					_text_favor_up.SetText( string.Empty + Mathf.Min(tmp_max_favor, tmp_favor) );
					_obj_favor_up_base.SetActive( app_data.Appearance == "0000" );
					_obj_favor_up_extra.SetActive( !(app_data.Appearance == "0000") );
					_favor_up_bar.SetParam(tmp_favor, tmp_max_favor, SpriteUtil.BarSpriteRenderer.DIR.VERTICAL);
					int result = 0;
					if ( a_result != null )
					{
						// The result is parsed through ToString, so a non-numeric value throws
						// FormatException. A positive value shows the scenario marker.
						result = int.Parse(a_result.ToString());
					}
					_obj_favor_up_scenario.SetActive( result > 0 );
					if ( tmp_favor > tmp_max_favor )
					{
						_text_favor_over.SetText( "合計 <color=#FFFF00>" + tmp_favor.ToString("#,0") + "</color> 成為" );
					}
					else
					{
						_text_favor_over.SetText( string.Empty );
					}
					break;

				case TYPE.TYPE_CHANGE:
					_navi_chara.SetEffect( NaviChara.EFFECT.OTHER, true );
					// The panel reads the new type directly from the character data.
					_type_change_position_panel.SetProper(a_chara_data, false);
					break;
			}
		}

		/**
		 * 起動.
		 */
		void Awake()
		{
			// Forwards to ConfirmBase so its setup runs for this component.
			base.Awake();
		}

		/**
		 * 開始.
		 */
		void Start()
		{
			base.Start();
		}

		/**
		 * 更新.
		 */
		void Update()
		{
			base.Update();
		}
	}
}
