/*
 * Runs the rarity filter dialog for the vote list. Init builds one button per rarity plus a "no
 * filter" button, and hides rarity buttons that match no character. Pressing a button restores the
 * look of the previous choice, greys out the new one, and sends the rarity to VoteManager to
 * filter and redraw the list. The sprite arrays it touches are cached so Reset can restore their
 * colours later.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLib ;

namespace RankingVote
{
	/// <summary>
	/// 絞込みダイアログ
	/// </summary>
	public class DialogNarrow : ConfirmBase
	{
		[SerializeField]
		private ButtonAction[] _button_select_rarity = null;
		[SerializeField]
		private ButtonAction _button_no_narrow = null;

		/// <summary>
		/// -1 means "no filter" and any other value is an index into _button_select_rarity. The
		/// field has no initializer, so it starts at 0 until a button is pressed.
		/// </summary>
		private int _selected;	// -1:絞込み無し
		
		/// <summary>
		/// Maps a button index to its SpriteRenderers for Reset. The "no filter" button is stored
		/// under key _button_select_rarity.Length + 1, which cannot clash with any rarity index.
		/// </summary>
		Dictionary<int, SpriteRenderer[]> _button_sprites_ary = new Dictionary<int, SpriteRenderer[]>();
		
		public void Init()
		{
			Dictionary<int,CharaMasterData> allCharaData = GameMgr.GetInstance().GetCharaMasterDataArray();
			
			for(int i=0;i<this._button_select_rarity.Length;i++) {
				// This copy gives each closure its own index. The loop variable i would be shared
				// and would read its final value.
				int index = i;
				// Button index maps to rarity index + 2, e.g. button 0 filters rarity 2 and button
				// 2 filters rarity 4.
				int rarity_narrow = i + 2;
				
				// レアリティの設定から、キャラリストに対象が存在しないボタンは無効
				bool enable_flg = false;
				foreach( CharaMasterData data in allCharaData.Values ) {
					if( rarity_narrow == data._rarity ) {
						enable_flg = true ;
						break;
					}
				}
				this._button_select_rarity[i].gameObject.SetActive( enable_flg ) ;

				// 絞込みボタン処理
				this._button_select_rarity[i].SetActionFunction( delegate() {
					// First the button marked as selected is returned to its normal state and
					// colour, either the "no filter" button or the previous rarity button.
					if( this._selected == -1 ) {
						// 絞込み無しボタン
						this._button_no_narrow._invalid_flg = false;
						this._button_no_narrow.ChangeStateNone() ;
						SpriteRenderer[] sprite_ary = this._button_no_narrow.GetComponentsInChildren<SpriteRenderer>();
						for( int sprites = 0; sprites < sprite_ary.Length; sprites++) {
							sprite_ary[sprites].color = this._button_no_narrow._color;
						}
					}
					else {
						this._button_select_rarity[this._selected]._invalid_flg = false;
						this._button_select_rarity[this._selected].ChangeStateNone() ;
						SpriteRenderer[] sprite_ary = this._button_select_rarity[this._selected].GetComponentsInChildren<SpriteRenderer>();
						for( int sprites = 0; sprites < sprite_ary.Length; sprites++) {
							sprite_ary[sprites].color = this._button_select_rarity[this._selected]._color;
						}
						if( ! this._button_sprites_ary.ContainsKey(this._selected) ) {
							this._button_sprites_ary[this._selected] = sprite_ary ;
						}
					}

					this._selected = index;

					// The newly pressed button is marked invalid and tinted with its _invalid
					// colour, so it reads as the current choice and cannot be pressed again.
					this._button_select_rarity[this._selected]._invalid_flg = true;
					this._button_select_rarity[this._selected].ChangeStateInvalid();
					SpriteRenderer[] sprites2 = this._button_select_rarity[this._selected].GetComponentsInChildren<SpriteRenderer>();
					for( int sprites = 0; sprites < sprites2.Length; sprites++) {
						sprites2[sprites].color = this._button_select_rarity[this._selected]._invalid;
					}
					if( ! this._button_sprites_ary.ContainsKey(this._selected) ) {
						this._button_sprites_ary[this._selected] = sprites2 ;
					}

					// 絞込み条件を変更し、絞込みを実行して、それを元にもう一度投票画面を再表示
					((VoteManager)CommonManager.Instance).SetRarityNarrow( rarity_narrow );
					((VoteManager)CommonManager.Instance).NarrowCharaDataList();
                    // Closing here means the filter is applied as soon as a button is picked, with
                    // no separate confirm step.
                    this.Off();

				} );
			}

			// 絞込み無しボタン押下時の処理
			this._button_no_narrow.SetActionFunction( delegate() {
				if( this._selected != -1 ) {
					this._button_select_rarity[this._selected]._invalid_flg = false;
					this._button_select_rarity[this._selected].ChangeStateNone() ;
					SpriteRenderer[] sprite_ary = this._button_select_rarity[this._selected].GetComponentsInChildren<SpriteRenderer>();
					for( int sprites = 0; sprites < sprite_ary.Length; sprites++) {
						sprite_ary[sprites].color = this._button_select_rarity[this._selected]._color;
					}					
					if( ! this._button_sprites_ary.ContainsKey(this._selected) ) {
						this._button_sprites_ary[this._selected] = sprite_ary ;
					}					
				}

				this._selected = -1;

				this._button_no_narrow._invalid_flg = true;
				this._button_no_narrow.ChangeStateInvalid();
				SpriteRenderer[] sprites2 = this._button_no_narrow.GetComponentsInChildren<SpriteRenderer>();
				for( int sprites = 0; sprites < sprites2.Length; sprites++) {
					sprites2[sprites].color = this._button_no_narrow._invalid;
				}
				if( ! this._button_sprites_ary.ContainsKey(this._button_select_rarity.Length + 1) ) {
					this._button_sprites_ary[this._button_select_rarity.Length + 1] = sprites2 ;
				}
				// 絞込み条件を変更し、絞込みを実行して、それを元にもう一度投票画面を再表示
				((VoteManager)CommonManager.Instance).SetRarityNarrow( 0 );
				((VoteManager)CommonManager.Instance).NarrowCharaDataList();
                this.Off();

			} );			

			// Init ends with the dialog hidden; Open shows it.
			this.Off();
		}
		
		public void Open()
		{
			this.On();
		}
		
		/// <summary>
		/// Restores every button to its normal state and colour, but leaves _selected and the
		/// VoteManager filter as they are. Colours are restored only for buttons whose sprites are
		/// already cached, meaning buttons that were pressed or replaced at least once.
		/// </summary>
		public void Reset()
		{
			for( int i = 0; i < this._button_select_rarity.Length; i++) {
				this._button_select_rarity[i]._invalid_flg = false;
				this._button_select_rarity[i].ChangeStateNone() ;
				if( this._button_sprites_ary.ContainsKey(i) ) {
					for( int sprites = 0; sprites < this._button_sprites_ary[i].Length; sprites++) {
						this._button_sprites_ary[i][sprites].color = this._button_select_rarity[i]._color;
					}
				}
			}
			this._button_no_narrow._invalid_flg = false;
			this._button_no_narrow.ChangeStateNone() ;
			if( this._button_sprites_ary.ContainsKey(this._button_select_rarity.Length + 1) ) {
				for( int sprites = 0; sprites < this._button_sprites_ary[this._button_select_rarity.Length + 1].Length; sprites++) {
					this._button_sprites_ary[this._button_select_rarity.Length + 1][sprites].color = this._button_no_narrow._color;
				}
			}
		}
	}
}
