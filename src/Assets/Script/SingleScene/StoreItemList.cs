/*
 * Rebuilds the shop scroll list from a list of sale items. Each entry gets a prefab chosen by
 * _view_type and has its ShopSaleUnit configured. It is then initialised through Init,
 * InitNoahOffer or InitTapjoy depending on its Id range. Banner entries supplied earlier by
 * getBannerDataList are handed out in order to the items that name a banner, so getBannerDataList
 * must run before SetData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Caution;

namespace Shop
{
	/// <summary>
	/// 販売品スクロールリスト
	/// </summary>
	public class StoreItemList : MonoBehaviour
	{
		[SerializeField]
		ScrollControlList				_list;
		[SerializeField]
		ScrollControlListCamera			_list_camera;

		[SerializeField]
		int								_view_type;

		List<object> _banner_data;
		int _banner_cnt;

		/// <summary>
		/// 初期処理
		/// </summary>
		public void SetData( List<ShopManager.StoreItemInfo> saleItemList )
		{
			_list.ClearObjectList()			;	// 削除
			_list.SetNum(0);
			_list_camera.SetTarget(_list);				// カメラがベースリストを見てる（下部のみ移動：カメラ移動)

			// Mode 0 uses the ShopSaleUnit prefab, mode 1 uses PlayerUnit, and modes 2 and 3 use
			// ExchangeUnit. Any other value falls back to ShopSaleUnit.
			string prefab_url = "Prefabs/Shop/ShopSaleUnit";

			// プレイヤー購入
			if( _view_type == 1 )
			{
				prefab_url = "Prefabs/Shop/PlayerUnit";
			}
			else if( _view_type == 2 || _view_type == 3 )
			{
				prefab_url = "Prefabs/Shop/ExchangeUnit";
			}

			// リスト内部への挿入
			foreach(var item_info in saleItemList )
			{
				// NOAH広告を表示するか
				bool offer_flag = NoahUnity.Noah.Instance.GetOfferFlag();

				// ノアオファー広告
				if( 10000 <= int.Parse(item_info.Id.ToString() ) && int.Parse(item_info.Id.ToString() ) < 20000 )
				{
					// Ids from 10000 to 19999 are Noah offer entries and ids from 20000 upward are
					// Tapjoy entries; each kind is skipped when its flag is off. A skipped entry
					// that names a banner in mode 0 still advances _banner_cnt, which keeps later
					// items aligned with their own banner data.
					if(offer_flag == false)
					{
						// バナー表示無し
						if( _view_type == 0 &&
						    item_info.BanaName != string.Empty )
						{
							_banner_cnt ++;
						}
						continue;
					}
				}
				// タップジョイ広告
				else if( 20000 <= int.Parse(item_info.Id.ToString() ) )
				{
					// タップジョイ広告を表示するか
					bool tapjoy_flag = StdCaution.GetTapjoyViewFlg();

					if(tapjoy_flag == false)
					{
						// バナー表示無し
						if( _view_type == 0 &&
						    item_info.BanaName != string.Empty )
						{
							_banner_cnt ++;
						}
						continue;
					}
					
				}

				// 親オブジェクト
				GameObject item_obj = Instantiate(Resources.Load( prefab_url)) as GameObject;

				// リストに追加する
				_list.SetObjectParam( ref item_obj, _list.GetNum() );

				ShopSaleUnit object_category_list_unit = item_obj.GetComponent<ShopSaleUnit>();
				// This must be set before Init, which branches on it throughout.
				object_category_list_unit._view_type = _view_type;

				

				// プレイヤー購入以外
				if( _view_type != 1 )
				{
					// Mode 1 rows keep the prefab's own _num_obj and _num_unit_obj, while the
					// other modes look these up by child name.
					object_category_list_unit._num_obj = Common.GetFindGameObj(object_category_list_unit.gameObject, "TextNum");
					object_category_list_unit._num_unit_obj = Common.GetFindGameObj(object_category_list_unit.gameObject, "TextNumUnit");
				}
				object_category_list_unit._price_obj = Common.GetFindGameObj(object_category_list_unit.gameObject, "Price");

				GameObject overImg = Common.GetFindGameObj(item_obj, "overImage");
				if(overImg != null) overImg.SetActive(false);//購入制限一時非表示

				


				// バナー生成判定
				if( _view_type == 0 &&
				    item_info.BanaName != string.Empty )
				{
					Common.Log2("@@@@item_info banner_cnt:" + _banner_cnt, 1 );
					Common.Log2("@@@@_banner_data.Count:" + _banner_data.Count, 1 );
					// _banner_cnt equals the number of earlier items that name a banner, so the
					// banner list needs at least one more entry than that, or the index throws.
					object_category_list_unit.getBannerData( (Dictionary<string, object>)_banner_data[_banner_cnt] );
					_banner_cnt ++;
				}

				// 初期化
				// ノアオファー
				if( 10000 <= int.Parse(item_info.Id.ToString() ) &&
				    int.Parse(item_info.Id.ToString() ) < 20000 )
				{
					if(offer_flag == true)
					{
						object_category_list_unit.InitNoahOffer( item_info );
						_list.AddNum(object_category_list_unit.gameObject, -1, -1);
					}
				}
				// タップジョイ
				else if( 20000 <= int.Parse(item_info.Id.ToString() ) )
				{
					object_category_list_unit.InitTapjoy( item_info );
					_list.AddNum(object_category_list_unit.gameObject, -1, -1);
				}
				else
				{
					object_category_list_unit.Init( item_info );
					_list.AddNum(object_category_list_unit.gameObject, -1, -1);
				}
			}
			
			// リストバーのスケール化
			ScrollControlListBar list_bar = _list.GetBar();
			if( null != list_bar )
			{
				list_bar.SetScale();
			}
			
			_list_camera.DragStart();	// カメラを下に動かす
			_list_camera.Drag();
			_list_camera.DragRelease();
		}
		
		/// <summary>
		/// リフレッシュ
		/// </summary>
		public void Reflesh(){
			
		}

		public void getBannerDataList( List<object> a_data )
		{
			// Resets the banner index so the next SetData reads entries from the start.
			_banner_cnt = 0;
			_banner_data = a_data;
		}
	}
}
