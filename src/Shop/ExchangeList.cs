/*
 * Rebuilds a scroll list of exchange entries. SetData resets the count and destroys earlier unit
 * objects, then creates one ExchangeUnit prefab per entry, initialises it and adds it, and finally
 * rescales the bar.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Shop{
	// リスト一覧
	public class ExchangeList : MonoBehaviour {

		// リスト管理
		[SerializeField]
		ScrollControlList		_list;
		[SerializeField]
		ScrollControlListCamera	_list_camera;
		// リストオブジェクト
		List<GameObject> _listObjList = new List<GameObject>();

		//-----------------------------------------------------
		/*!	@brief	設定
		 */
		public void SetData ( ShopManager manager , List<ShopManager.ExchangeDataInfo> saleItemList) {
			_list.SetNum(0);
			_list_camera.SetTarget(_list);

			// リストオブジェクトのリセット
			foreach(GameObject listObj in _listObjList){
				// Detaching first takes the object out of the hierarchy at once, because Destroy
				// only takes effect later in the frame.
				listObj.transform.parent = null;
				Destroy(listObj);
			}
			_listObjList.Clear();


			foreach( ShopManager.ExchangeDataInfo info in saleItemList ){
				var listObj = Instantiate(Resources.Load("Prefabs/Shop/ExchangeUnit")) as GameObject;
				_listObjList.Add(listObj);
				// Uses the count before AddNum, so the first entry gets index 0.
				_list.SetObjectParam(ref listObj, _list.GetNum() );
				var listUnit = listObj.GetComponent<ExchangeListUnit>();
				listUnit.Init( manager, info );
				_list.AddNum( listUnit.gameObject, -1f, -1f);
			}

			var bar = _list.GetBar();
			if( bar != null ) {
				bar.SetScale();
			}
		}
	}
}
