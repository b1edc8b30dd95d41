/*
 * Fills one shop row from a ShopManager.StoreItemInfo. The _view_type value, written by
 * StoreItemList before any Init call, decides several things: whether the icon is a character or
 * an item, how the name, count and price text are built, and which balance check toggles the buy
 * button (gold for mode 2, the held count of item id 1 for mode 3). A banner texture passed in
 * earlier through getBannerData replaces the icon when BanaViewFlg is positive. Init wires the buy
 * button to ShopManager.ExeBuyConfirm. InitNoahOffer instead hides the icon and price and makes
 * the banner itself the click target for a Noah offer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameData;

namespace Shop
{
	/// <summary>
	///  ショップ画面	販売物表示
	/// </summary>
	public partial class ShopSaleUnit : MonoBehaviour
	{
		[SerializeField]
		ObjectIcon _icon;
		[SerializeField]
		TextUnit _text_name;
		[SerializeField]
		TextUnit _text_num;
		[SerializeField]
		TextUnit _text_price;
		[SerializeField]
		TextUnit _text_explain;

		[SerializeField]
		ButtonAction _button_buy;

		/// <summary>
		/// Display mode that every branch of Init reads. Mode 1 shows a character icon and uses
		/// SaleText as the count. Modes 2 and 3 show explanation text and gate the buy button on a
		/// balance. Any value of 1 or more switches the price suffix and enables the purchase-limit
		/// counter; mode 0 skips both.
		/// </summary>
		[SerializeField]
		public int _view_type;
		[SerializeField]
		public GameObject _icon_obj;
		[SerializeField]
		public GameObject _price_obj;
		[SerializeField]
		public GameObject _num_obj;
		[SerializeField]
		public GameObject _num_unit_obj;
		[SerializeField]
		public GameObject _num_limit_obj;

		[SerializeField]
		public GameObject _bana_img_obj;
		[SerializeField]
		public GameObject _no_bana_img_obj;

		[SerializeField]
		public GameObject _buy_button_obj;
		[SerializeField]
		public GameObject _not_buy_obj;
		[SerializeField]
		public GameObject _not_vheart_obj;

		/// <summary>
		/// Banner entry for this row, set by getBannerData. Its "img" key must hold a Texture2D
		/// before Init, InitNoahOffer or InitTapjoy runs with a positive BanaViewFlg, because those
		/// methods cast it and use it directly.
		/// </summary>
		Dictionary<string, object> _bana_data;

		[SerializeField]
		ButtonAction _noahBannerBtn;


		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="StoreItem">StoreItem.</param>
		public void Init( ShopManager.StoreItemInfo StoreItem )
		{
			// SaleItemIconId is a numeric string, and int.Parse throws a FormatException on
			// anything else. The parsed id feeds both the icon and the item lookup.
			int iId = int.Parse(StoreItem.SaleItemIconId);
			ItemManager.ItemData data = ItemManager.GetItemData(iId);

			// 画像
			// ショップに載っているのはアイテム、スキル、キャラ限定(特殊) ここで特殊キャラの何かが決まっているか
			if(_view_type == 1)
			{
				// For character rows, StdChara.CharaFormat splits the id into chara_id, pose and
				// costume, which SetIcon takes as separate arguments.
				Dictionary<string, int> chara_format = StdChara.CharaFormat( iId );
				_icon.SetIcon( ObjectIcon.TYPE.CHARA_ICON, ObjectIcon.SIZE.SIZE_96, chara_format["chara_id"],
				              chara_format["pose"], chara_format["costume"], ObjectIcon.FRAME.NOT_TOUCH );
			}
			else
			{
				_icon.SetIcon(ObjectIcon.TYPE.ITEM, ObjectIcon.SIZE.SIZE_96, iId, 0, 0, ObjectIcon.FRAME.NOT_TOUCH);
			}

			if(_view_type == 3)
			{
				// In mode 3, a sale bundling more than one item uses the sale's own name. A
				// single-item sale falls back to the category prefix plus the item name, as every
				// other mode does.
				if(StoreItem.SaleItemListNum > 1)
				{
					_text_name.SetText(StoreItem.SaleName, 0, true);
				}
				else
				{
					_text_name.SetText(ItemManager.GetCategoryHeadName(data._item_category) + data._item_name, 0, true);
				}
			}
			else
			{
				_text_name.SetText(ItemManager.GetCategoryHeadName(data._item_category) + data._item_name, 0, true);
			}

			if(_view_type == 1)
			{
				_text_num.SetText(StoreItem.SaleText, 0, true);
			}
			else
			{
				_text_num.SetText(StoreItem.SaleNum.ToString(), 0, true);
			}

			// The NT$ price written here survives only in mode 0. Modes 1 and up overwrite it with
			// the bare number plus a suffix: with the "#,0" format, a SalePrice of 12345 in mode 2
			// becomes "12,345G".
			_text_price.SetText("NT$" + StoreItem.SalePrice.ToString("#,0"));

			if(1 <= _view_type)
			{
				if(_view_type == 3)
				{
					_text_price.SetText(StoreItem.SalePrice.ToString("#,0") + "個");
				}
				else
				{
					_text_price.SetText(StoreItem.SalePrice.ToString("#,0") + "G");
				}
			}

			if(_view_type == 2)
				_text_explain.SetText(data._item_text);

			if(_view_type == 3)
			{
				if(StoreItem.SaleItemListNum > 1)
				{
					_text_explain.SetText(StoreItem.SaleText);
				}
				else
				{
					_text_explain.SetText(data._item_text);
				}
			}

			if(1 <= _view_type)
			{
				// The remaining-purchase counter shows only when LimitCount is positive and not
				// exactly 100. For example, LimitCount 5 with BuyCount 2 writes 3. A LimitCount of
				// zero, a negative value or exactly 100 hides the counter.
				if(0 < StoreItem.LimitCount)
				{
					if(StoreItem.LimitCount != 100)
					{
						Int32 limit_count = StoreItem.LimitCount - StoreItem.BuyCount;

						Common.SetFindTextVal(_num_limit_obj, "_dytext_limit_count", limit_count.ToString());
						_num_limit_obj.SetActive(true);
					}
					else
					{
						_num_limit_obj.SetActive(false);
					}
				}
				else
				{
					_num_limit_obj.SetActive(false);
				}
			}
			 

			// バナー
			if(0 < StoreItem.BanaViewFlg)
			{
				// The sprite is built from the whole texture with a centred pivot and placed on
				// the banner's base renderer. The notice text starts hidden and is shown only when
				// BanaStrViewFlg is positive.
				Texture2D bana_tex = _bana_data["img"] as Texture2D;
				Rect rect = new Rect(0, 0, bana_tex.width, bana_tex.height);

				Sprite sprite = Sprite.Create(bana_tex, rect, new Vector2(0.5f, 0.5f));
				
				GameObject bana_msg_obj = Common.GetFindGameObj(_bana_img_obj, "_dytext_notice(バナーの上にテキストエリア)");
				GameObject bana_base_obj = Common.GetFindGameObj(_bana_img_obj, "banner_sample(重ねる画像)");

				SpriteRenderer bana_base_renderer = bana_base_obj.GetComponent<SpriteRenderer>();
				bana_base_renderer.sprite = sprite;

				bana_msg_obj.SetActive(false);
				
				if(0 < StoreItem.BanaStrViewFlg)
				{
					DateTime end_date_time = TimeManager.String2DateTime(StoreItem.LimitEnd);
					
					// LimitEnd is formatted as month, day, unpadded hour and two-digit minute, so
					// 5 March 09:07 becomes "3月5日9:07" before the "為止" suffix is added. The second
					// assignment exists only to zero-pad minutes below 10, and the same pattern
					// recurs below.
					string end_date = end_date_time.Month + "月" + end_date_time.Day + "日" 
						+ end_date_time.Hour + ":" + end_date_time.Minute;
					if(end_date_time.Minute < 10)
					{
						end_date = end_date_time.Month + "月" + end_date_time.Day + "日" 
								+ end_date_time.Hour + ":0" + end_date_time.Minute;
					}
					end_date += "為止";

					Common.SetFindTextVal(_bana_img_obj, "_dytext_notice(バナーの上にテキストエリア)", end_date);

					Color bana_color = ColorManager.GetNormalColor(StoreItem.LimitTextColor);
					bana_msg_obj.GetComponent<TextUnit>().SetColor(bana_color);
					bana_msg_obj.SetActive(true);
				}

				_icon_obj.SetActive(false);
				_bana_img_obj.SetActive(true);
			}
			else if(_no_bana_img_obj != null)
			{
					// With no banner but a no-banner panel present, the same date text goes on
					// that panel. If LimitEnd parses to year 9999, the notice is hidden instead
					// and this step leaves the panel's active state as it was.
					GameObject bana_msg_obj = Common.GetFindGameObj(_no_bana_img_obj, "_dytext_notice(バナーの上にテキストエリア)");

					// 有効期限
					DateTime end_date_time = TimeManager.String2DateTime(StoreItem.LimitEnd);
					if(end_date_time.Year != 9999)
					{
						string end_date = end_date_time.Month + "月" + end_date_time.Day + "日" 
								+ end_date_time.Hour + ":" + end_date_time.Minute;
						if(end_date_time.Minute < 10)
						{
							end_date = end_date_time.Month + "月" + end_date_time.Day + "日" 
									+ end_date_time.Hour + ":0" + end_date_time.Minute;
						}
						end_date += "為止";

						Common.SetFindTextVal(_no_bana_img_obj, "_dytext_notice(バナーの上にテキストエリア)", end_date);

						Color bana_color = ColorManager.GetNormalColor(StoreItem.LimitTextColor);
						bana_msg_obj.GetComponent<TextUnit>().SetColor(bana_color);
						bana_msg_obj.SetActive(true);

						_bana_img_obj.SetActive(false);
						_no_bana_img_obj.SetActive(true);
					}
					else
					{
						bana_msg_obj.SetActive(false);
					}



					// 追加分
					GameObject extra_num_obj = Common.GetFindGameObj(_no_bana_img_obj, "_dytext_extra_num");
					// ExtraHeart is a numeric string, and int.Parse throws on text that is not a
					// number. A positive value shows "<n>個更划算!" and forces the no-banner panel
					// active, even when the date step left the panel off.
					if (StoreItem.ExtraHeart != null && int.Parse(StoreItem.ExtraHeart) >0 )
					{
						Common.SetFindTextVal(_no_bana_img_obj, "_dytext_extra_num", StoreItem.ExtraHeart + "個更划算!");
					
						_no_bana_img_obj.SetActive(true);
						extra_num_obj.SetActive(true);
						
					}else{
						extra_num_obj.SetActive(false);
					}



			}

			// 購入可否
			if(1 <= _view_type)
			{
				// Mode 2 compares SalePrice with UserData.GetGold(false) and, when the player is
				// short, swaps the buy button for _not_buy_obj. Mode 3 compares SalePrice with the
				// held count of item id 1 and uses _not_vheart_obj instead. Each branch first
				// hides the other mode's marker.
				if(_view_type == 2)
				{
					_not_vheart_obj.SetActive(false);
					if(UserData.GetGold(false) < StoreItem.SalePrice)
					{
						_buy_button_obj.SetActive(false);
						_not_buy_obj.SetActive(true);
					}
					else
					{
						_buy_button_obj.SetActive(true);
						_not_buy_obj.SetActive(false);
					}
				}
				else if(_view_type == 3)
				{
					_not_buy_obj.SetActive(false);
					UserItemHolder item_holder = Singleton<UserItemHolder>.GetInstance();
					int vheart_num = item_holder.GetItemNum(1.ToString());
					if(vheart_num < StoreItem.SalePrice)
					{
						_buy_button_obj.SetActive(false);
						_not_vheart_obj.SetActive(true);
					}
					else
					{
						_buy_button_obj.SetActive(true);
						_not_vheart_obj.SetActive(false);
					}
				}
			}

			// 売り切れ
			GameObject soldout_obj = Common.GetFindGameObj_formPath(gameObject, "Soldout");
			Debug.Log("@@@@ chk LimitCount:" + StoreItem.LimitCount + "@@chk BuyCount:" + StoreItem.BuyCount);
			// An item is sold out when BuyCount has reached or passed a positive LimitCount. This
			// check runs after the balance checks, so it overrides them by hiding the buy button
			// and both markers. Nothing changes if the prefab has no "Soldout" child.
			if(0 < StoreItem.LimitCount && StoreItem.LimitCount <= StoreItem.BuyCount)
			{
				if(soldout_obj != null)
				{
					_buy_button_obj.SetActive(false);
					if(_not_buy_obj != null)
					{
						_not_buy_obj.SetActive(false);
					}
					if(_not_vheart_obj != null)
					{
						_not_vheart_obj.SetActive(false);
					}
					soldout_obj.SetActive(true);
				}
			}
			else if(soldout_obj != null)
			{
				soldout_obj.SetActive(false);
			}

			// ボタン
			if(_button_buy != null)
			{
				// The delegate captures this StoreItem, so each row confirms its own sale.
				// CommonManager.Instance must be a ShopManager at click time, or the cast throws.
				_button_buy.SetActionFunction( delegate()
				{
					ShopManager mng = (ShopManager)CommonManager.Instance;
					mng.ExeBuyConfirm(StoreItem);
				} );
			}

			// 価格表示
			GameObject price_obj = Common.GetFindGameObj(gameObject, "Price");
			GameObject vheart_obj = Common.GetFindGameObj(price_obj, "_case_vheart");
			GameObject back_obj = Common.GetFindGameObj(price_obj, "Back");
			// Gold sales show the plain Back panel. Other sales show the _case_vheart panel plus
			// an end-time label, which is coloured only when LimitTextColor is non-null. This step
			// runs only when both children exist under "Price".
			if(vheart_obj != null && back_obj != null)
			{
				if(StoreItem.IsUseGold)
				{
					vheart_obj.SetActive(false);
					back_obj.SetActive(true);
				}
				else
				{
					vheart_obj.SetActive(true);
					back_obj.SetActive(false);

					GameObject limit_time_obj = Common.GetFindGameObj(gameObject, "_dytext_limit_time");
					if(StoreItem.LimitEnd != null)
					{
						DateTime end_date_time = TimeManager.String2DateTime(StoreItem.LimitEnd);

						string end_date = end_date_time.Month + "月" + end_date_time.Day + "日" 
							+ end_date_time.Hour + ":" + end_date_time.Minute;
						if(end_date_time.Minute < 10)
						{
							end_date = end_date_time.Month + "月" + end_date_time.Day + "日" 
								+ end_date_time.Hour + ":0" + end_date_time.Minute;
						}
						end_date += "為止";

						limit_time_obj.GetComponent<TextUnit>().SetText(end_date);
						if(StoreItem.LimitTextColor != null)
						{
							Color limit_color = ColorManager.GetNormalColor(StoreItem.LimitTextColor);
							limit_time_obj.GetComponent<TextUnit>().SetColor(limit_color);
						}
						limit_time_obj.SetActive(true);
					}
					else
					{
						limit_time_obj.SetActive(false);
					}
				}
			}
		}

		// 初期化
		public void InitNoahOffer( ShopManager.StoreItemInfo StoreItem )
		{
			// 画像
			// ショップに載っているのはアイテム、スキル、キャラ限定(特殊) ここで特殊キャラの何かが決まっているか

			_icon_obj.SetActive( false );
			_num_unit_obj.SetActive( false );
			_price_obj.SetActive( false );

			// ノアオファーボタンの移動
			_noahBannerBtn.gameObject.SetActive( true );
			// The offer button's own BoxCollider2D is removed. The click target instead becomes
			// the collider and ButtonActionParent added to the banner base below, and the offer
			// button is then reparented onto that banner. Without a banner, ba stays null and no
			// click action is set.
			GameObject.Destroy(_noahBannerBtn.gameObject.GetComponent<BoxCollider2D>());

			// もともとのボタンは表示しない
			_button_buy.gameObject.SetActive( false );

			ButtonAction ba = null;
			
			// バナー
			if(0 < StoreItem.BanaViewFlg)
			{
				Texture2D bana_tex = _bana_data["img"] as Texture2D;
				Rect rect = new Rect(0, 0, bana_tex.width, bana_tex.height);
				
				Sprite sprite = Sprite.Create(bana_tex, rect, new Vector2(0.5f, 0.5f));
				
				GameObject bana_msg_obj = Common.GetFindGameObj(_bana_img_obj, "_dytext_notice(バナーの上にテキストエリア)");
				GameObject bana_base_obj = Common.GetFindGameObj(_bana_img_obj, "banner_sample(重ねる画像)");
				
				SpriteRenderer bana_base_renderer = bana_base_obj.GetComponent<SpriteRenderer>();
				bana_base_renderer.sprite = sprite;

				// ボタン配置基準
				bana_base_obj.AddComponent<BoxCollider2D>();
				ba = bana_base_obj.AddComponent<ButtonActionParent>();
				
				bana_msg_obj.SetActive(false);
				
				if(0 < StoreItem.BanaStrViewFlg)
				{
					DateTime end_date_time = TimeManager.String2DateTime(StoreItem.LimitEnd);
					
					string end_date = end_date_time.Month + "月" + end_date_time.Day + "日" 
						+ end_date_time.Hour + ":" + end_date_time.Minute;
					if(end_date_time.Minute < 10)
					{
						end_date = end_date_time.Month + "月" + end_date_time.Day + "日" 
							+ end_date_time.Hour + ":0" + end_date_time.Minute;
					}
					end_date += "為止";
					
					Common.SetFindTextVal(_bana_img_obj, "_dytext_notice(バナーの上にテキストエリア)", end_date);

					bana_msg_obj.SetActive(true);
				}
				
				_icon_obj.SetActive(false);
				_bana_img_obj.SetActive(true);

				// ノアオファーボタン配置
				_noahBannerBtn.gameObject.transform.parent = bana_base_obj.transform;
			}

			// ボタン
			if( null != ba )
			{
				// Clicking the banner opens a landscape Noah offer keyed by the current user id.
				ba.SetActionFunction( delegate()
				{
					NoahUnity.Noah.Instance.Offer(UserData.GetUserId().ToString(), NoahUnity.Noah.Orientation.Landscape);
				} );
			}
		}

		public void getBannerData( Dictionary<string, object> a_data )
		{
			// The field ends up referring to the caller's dictionary itself, so entries the caller
			// changes later are seen here.
			_bana_data = new Dictionary<string, object>();
			_bana_data = a_data;
		}
	}
}
