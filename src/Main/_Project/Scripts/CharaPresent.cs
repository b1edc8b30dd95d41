/*
 * Builds and refreshes the present tab's list of giftable items for one character. The first
 * UpdateData finds no list, so a coroutine gathers the items the player or character owns, loads
 * their assets, creates one CharaItemUnit per item and then sets loaded. Later UpdateData calls
 * reuse those units and show only items still owned and in the selected category. ExePresent sends
 * a gift request, stores the returned scenario data, refreshes the tab through CharaManager and
 * opens the result dialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.CompilerServices;
using GameLib;
using UnityEngine.UI;

namespace Chara
{
	///
	/// キャラ個別の「贈り物」プレゼントデータ
	/// 
	public class CharaPresent : MonoBehaviour
	{
		#region var
		// 1ページ目分の表示
		[SerializeField]
		private NaviChara _navi_chara = null;
		[SerializeField]
		private ScrollControlList _list = null;
		[SerializeField]
		private ScrollControlListCamera _list_camera = null;
		
		// 確認ダイアログ
		private ConfirmCharaPresent _confirm_present = null ;
		private ConfirmCharaResult _confirm_result = null ;

		// アクセス用
		private Dictionary<int, CharaItemUnit> _list_data = null ;
		private bool _is_rarity_fragment = false;
		
		// 表示可能アイテムのデータ
		private List<ItemManager.ItemData> _item_list = new List<ItemManager.ItemData>();
		
		// 通信モジュール
		private HttpLoader _http_loader = new HttpLoader();
		/// <summary>
		/// Stops ExePresent from starting a second request while one is in flight.
		/// </summary>
		private bool _isLoading = false ;
		private bool _loaded = false ;
		#endregion
		
		#region プロパティ
		public bool IsRarityFragment
		{
			set{ _is_rarity_fragment = value; }
			get{ return _is_rarity_fragment; }
		}
		
		public bool loaded
		{
			get{ return _loaded; }
		}
		#endregion
		
		#region method
		///
		/// 初期化
		///
		public void Init(int a_man_id)
		{
			// Each call instantiates a fresh pair of dialogs. The scroll bar is deactivated here,
			// and later loads and refreshes only call SetScale on it.
			InitConfirm();
			ScrollControlListBar bar = _list.GetBar();
			if(bar!=null){
				bar.SetBarActive(false);
			}
		}
		
		///
		/// プレゼントする確認ダイアログの生成
		///
		public void InitConfirm()
		{
			GameObject obj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Confirm/DialogCharaPresent")) as GameObject;
			this._confirm_present = obj.GetComponent<ConfirmCharaPresent>();
			this._confirm_present.Init(false);

			obj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Confirm/DialogCharaResult")) as GameObject;
			this._confirm_result = obj.GetComponent<ConfirmCharaResult>();
			this._confirm_result.Init();
		}
		
		///
		/// 表示可能アイテムの更新
		///
		public void UpdateItemList(int a_man_id)
		{
			StdChara.CharaDataEx charaData = GameMgr.GetInstance().GetCharaData(a_man_id);
			// An item qualifies when either the shared stock or this character's own stock is
			// above zero; for example, shared 0 and own 2 qualifies, but 0 and 0 does not. The
			// list is rebuilt from scratch with the counts at the time of the call.
			List<ItemManager.ItemData> itemData = ItemManager.GetItemData_fromCharaType(charaData.CharaType);
			_item_list = new List<ItemManager.ItemData>();
			foreach(var item in itemData)
			{
				int v1 = Singleton<UserItemHolder>.GetInstance().GetItemNum(item._item_id.ToString());
				int v2 = Singleton<CharaItemHolder>.GetInstance().GetItemNum(charaData._chara_id, item._item_id.ToString());
				// キャラの所有アイテムと共有アイテムがある場合、出力対象
				if(v1 > 0 || v2 > 0)
				{
					_item_list.Add(item);
				}
			}
		}
		
		///
		/// データ更新
		///
		public void UpdateData(int a_man_id)
		{
			StdChara.CharaDataEx charaData = GameMgr.GetInstance().GetCharaData(a_man_id);
			this._navi_chara.SetChara(charaData._chara_id, charaData._pose, charaData._costume, StdChara.FACE.BASIC, false);
			
			// A null _list_data means no load has run yet, so the coroutine builds the whole list;
			// otherwise the existing units are reused.
			if(_list_data == null)
			{
				GetData(a_man_id);
			}
			else
			{
				// The list count is reset and visible units are re-added in _item_list order, so
				// their positions close up around hidden ones. An item given away down to zero is
				// hidden. An item gained since the last load is not in _item_list and appears only
				// after a new load.
				_list.SetNum(0);
				foreach(var item in _item_list)
				{
					int v1 = Singleton<UserItemHolder>.GetInstance().GetItemNum(item._item_id.ToString());
					int v2 = Singleton<CharaItemHolder>.GetInstance().GetItemNum(charaData._chara_id, item._item_id.ToString());
					// キャラの所有アイテムと共有アイテムがある場合、出力対象
					if(v1 > 0 || v2 > 0)
					{
						// With NONE every owned item is shown; any other category hides owned
						// items that belong to a different category.
						if(StdChara._present_category != ItemManager.CATEGORY.NONE && StdChara._present_category != item._item_category)
						{
							//選択されているカテゴリ以外は表示を消す
							_list_data[item._item_id].gameObject.SetActive(false);
						}
						else
						{
							//選択されているカテゴリは表示を復活させる
							_list_data[item._item_id].gameObject.SetActive(true);
							_list_data[item._item_id].gameObject.transform.localPosition = this._list.GetListPos(-1);
							_list_data[item._item_id].UpdateData(item,a_man_id);
							_list.AddNum(_list_data[item._item_id].gameObject, -1, -1);
						}
					}
					else
					{
						_list_data[item._item_id].gameObject.SetActive(false);
					}
				}
				
				ScrollControlListBar bar = _list.GetBar();
				if(bar!=null){
					bar.SetScale();
				}
			}
		}
		
		///
		/// データのロード開始
		///
		public void GetData(int a_man_id = -1)
		{
			StartCoroutine(GetDataCoroutine(a_man_id));
		}
		
		///
		/// データロード
		///
		private IEnumerator GetDataCoroutine(int a_man_id)
		{
			StdChara.CharaDataEx charaData = GameMgr.GetInstance().GetCharaData(a_man_id);
			
			GameMgr.GetInstance().StartIndicatorPanel(0.5f);
			UpdateItemList(a_man_id);
			
			List<int> item_id_list = new List<int>();
			foreach(var item in _item_list)
			{
				if( !item_id_list.Contains(item._item_id) )
					item_id_list.Add(item._item_id);
			}
			foreach(int item_id in item_id_list)
			{
				Singleton<GameAssetMgr>.GetInstance().StartLoadAsset_Item(this, item_id, "CharaPresent");
			}
			// Waits until every item asset tagged "CharaPresent" has loaded before creating the
			// units that use them; the indicator started above stays up until the end.
			while(! Singleton<GameAssetMgr>.GetInstance().IsEndLoadAsset("CharaPresent"))
				yield return 0 ;
			
			this._list.SetNum(0);
			this._list_camera.SetTarget(this._list);
			this._list_data = new Dictionary<int, CharaItemUnit>();
			
			foreach(var item in _item_list)
			{
				// A unit is created for every listed item, shown or not, so the refresh path can
				// toggle it later without instantiating again.
				GameObject obj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Chara/CharaItemUnit")) as GameObject;
				this._list.SetObjectParam(ref obj, this._list.GetNum());
				CharaItemUnit unit = obj.GetComponent<CharaItemUnit>();
				unit.Init(item, a_man_id, this);
				
				int v1 = Singleton<UserItemHolder>.GetInstance().GetItemNum(item._item_id.ToString());
				int v2 = Singleton<CharaItemHolder>.GetInstance().GetItemNum(charaData._chara_id, item._item_id.ToString());
					// キャラの所有アイテムと共有アイテムがある場合、出力対象
				if(v1 > 0 || v2 > 0)
				{
					//選択されているカテゴリ以外は表示を消す
					if(StdChara._present_category != ItemManager.CATEGORY.NONE && StdChara._present_category != item._item_category)
					{
						unit.gameObject.SetActive(false);
					}
					else
					{
						this._list.AddNum(unit.gameObject, -1, -1);
					}
				}
				else
				{
					unit.gameObject.SetActive(false);
				}
				
				this._list_data.Add(item._item_id, unit);
			}
			
			ScrollControlListBar bar = _list.GetBar();
			if(bar!=null){
				bar.SetScale();
			}
			
			GameMgr.GetInstance().EndIndicatorPanel();
			// loaded is set last, after the bar is scaled, so CharaManager.GetLoaded waits for the
			// finished list.
			_loaded = true ;
		}
		
		///
		/// キャラが持っているアイテムのIDを取得
		///
		public int[] GetItemIdList()
		{
			int[] itemIdList = new int[_item_list.Count];
			for( int i = 0; i < _item_list.Count; i++ )
			{
				itemIdList[i] = _item_list[i]._item_id;
			}
			return itemIdList;
		}
		
		///
		/// プレゼント確認ダイアログの取得
		///
		public ConfirmCharaPresent GetConfirmCharaPresent()
		{
			return this._confirm_present;
		}
		
		///
		/// プレゼント実行
		/// 
		public void ExePresent(int a_man_id, int a_item_id, int a_num)
		{
			// A call made while a request is running is dropped, not queued.
			if(! _isLoading)
			{
				GameMgr.GetInstance().StartIndicatorPanel(0.5f);
				StartCoroutine(ExePresentCoroutine(a_man_id, a_item_id, a_num));
			}
		}

		///
		/// プレゼント実行
		///
		private IEnumerator ExePresentCoroutine(int a_man_id, int a_item_id, int a_num)
		{
			_isLoading = true;
			object result = null;
			
			_http_loader.Startup();
			_http_loader.AddRequest("exe_chara_item", Common.GetWebServerURL("web/chara/exe_chara_item.php"),
				new Dictionary<string, object>(){
					{"man_id", a_man_id},
					{"item_id", a_item_id},
					{"num", a_num},
				});
			_http_loader.StartRequest();
			while(!_http_loader.IsCmpAll())
			{
				yield return 0 ;
			}
			
			Dictionary<string, object> ret_data = _http_loader.GetResponceData("exe_chara_item");
			// The response must hold scenario_user and result. The tab is refreshed through
			// CharaManager.UpdateData(UPDATE_PRESENT), which lands in this class's reuse path,
			// before the result dialog opens over it.
			GameMgr.GetInstance().SetScenarioUserInfoData(ret_data["scenario_user"]);
			result = ret_data["result"];
			(CommonManager.Instance as CharaManager).UpdateData(CharaManager.UPDATE_PRESENT);
			
			this._confirm_result.Open(a_man_id, a_item_id, result);
			GameMgr.GetInstance().EndIndicatorPanel();
			
			_isLoading = false;
		}
		#endregion
	}
}
