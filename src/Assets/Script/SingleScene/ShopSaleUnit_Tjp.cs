using UnityEngine;
using System;
using GameData;
using TapjoyUnity;

namespace Shop
{
	/// <summary>
	///  タップジョイデリゲート
	/// </summary>
	public class ShopTapjoyDelegate : AdvertiseTapjoy.AdvertiseTapjoySceneDelegate
	{
		ShopManager    _manager                 = null;

        /// <summary>
        /// 初期化
        /// </summary>
        public ShopTapjoyDelegate()
        {
        }

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init( ShopManager manager )
		{
			_manager = manager;
		}
        
		/// <summary>
		/// コンテンツリクエスト成功
		/// </summary>
		/// <param name="placement">全般</param>
		public override void HandlePlacementRequestSuccess(TJPlacement placement)
		{
			Common.Log2( "ShopTapjoyDelegate : HandlePlacementRequestSuccess : " + placement.GetName(), 1 );
			
			if( placement.IsContentAvailable() )
			{
				Common.Log2( " +*+*+*+*+ HandlePlacementRequestSuccess IsContentAvailable +*+*+*+", 1 );
			}
			else
			{
				if( null != _manager )
				{
					_manager.SetMaskFlg( false );
				}
			}
		}

		/// <summary>
		/// コンテンツリクエスト失敗
		/// </summary>
		/// <param name="placement">全般</param>
		/// <param name="error">エラー</param>
		public override void HandlePlacementRequestFailure(TJPlacement placement, string error)
		{
			if( null != _manager )
			{
				_manager.SetMaskFlg( false );
			}
		}
		
		/// <summary>
		/// コンテンツ表示完了
		/// </summary>
		/// <param name="placement">全般</param>
		public override void HandlePlacementContentDismiss(TJPlacement placement)
		{
			if( null != _manager )
			{
				_manager.SetMaskFlg( false );
			}
		}

		/// <summary>
		/// コンテンツ準備完了
		/// </summary>
		/// <param name="placement">全般</param>
		public override void HandlePlacementContentReady(TJPlacement placement)
		{
			bool bRet = AdvertiseTapjoy.GetInstance().ShowContents();
			
			if( false == bRet )
			{
				if( null != _manager )
				{
					_manager.SetMaskFlg( false );
				}
			}
		}
		
	}
	
	
	/// <summary>
	///  ショップ画面	販売物表示
	/// </summary>
	public partial class ShopSaleUnit
	{
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="StoreItem">StoreItem.</param>
		public void InitTapjoy( ShopManager.StoreItemInfo StoreItem )
		{
			// 画像
			// ショップに載っているのはアイテム、スキル、キャラ限定(特殊) ここで特殊キャラの何かが決まっているか
			
			_icon_obj.SetActive( false );
			_num_unit_obj.SetActive( false );
			_price_obj.SetActive( false );
			
			// ノアオファーボタンの移動
			_noahBannerBtn.gameObject.SetActive( true );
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
				ba.SetActionFunction( delegate()
		         {
#if UNITY_ANDROID && !UNITY_EDITOR
					AdvertiseTapjoy ad = AdvertiseTapjoy.GetInstance();
						       		AdvertiseTapjoy.GetInstance().CreatePlacement( AdvertiseTapjoy.PLACEMENT_TYPE.SHOP_CANCEL );

									ShopTapjoyDelegate cgd = new ShopTapjoyDelegate();
									ShopManager mng = (ShopManager)CommonManager.Instance;
									mng.SetMaskFlg( true );
									cgd.Init( mng );
									ad.SetSceneDelegate( cgd );
#endif
		         } );
			}
		}

	}
}
