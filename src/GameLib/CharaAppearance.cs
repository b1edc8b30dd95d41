/*
 * Lists one character's costumes in a scroll list. Init creates the favor dialog and passes
 * UpdateData as its callback, so the list refreshes after the dialog changes something. UpdateData
 * rebuilds the list from the character data, creating a row only the first time an appearance id
 * is seen and reusing that row afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using Chara;

namespace GameLib
{
	/// <summary>
	/// キャラ画面の着せ替えタブ（持っている衣装の一覧。衣装好感度のダイアログを開く）
	/// </summary>
	public class CharaAppearance : MonoBehaviour
	{
		[SerializeField] private NaviChara					_navi_chara;
		[SerializeField] private ScrollControlList			_list;
		[SerializeField] private ScrollControlListCamera	_list_camera;

		private ConfirmCharaFavor	_confirm_favor;

		private Dictionary<string, CharaAppearanceUnit>	_list_data = new Dictionary<string, CharaAppearanceUnit>();	// key:着せ替えID

		private int		_man_id = -1;

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init(int a_man_id)
		{
			_man_id = a_man_id;

			GameObject load_prefab = Instantiate(Resources.Load("Prefabs/Confirm/DialogCharaFavor")) as GameObject;
			_confirm_favor = load_prefab.GetComponent<ConfirmCharaFavor>();
			_confirm_favor.Init(a_man_id, UpdateData);

			_list_camera.SetTarget(_list);
			ScrollControlListBar bar = _list.GetBar();
			if(bar != null)
			{
				// The bar is hidden at start; UpdateData rescales it.
				bar.SetBarActive(false);
			}
		}

		/// <summary>
		/// データ更新
		/// </summary>
		public void UpdateData()
		{
			StdChara.CharaDataEx chara_data = GameMgr.GetInstance().GetCharaData(_man_id);
			_navi_chara.SetChara(chara_data, StdChara.FACE.BASIC, false);

			// Resets the count so that reused rows are placed again from the top.
			_list.SetNum(0);
			foreach(StdChara.AppearanceData data in chara_data._appearance_data.Values)
			{
				if(!_list_data.ContainsKey(data.Appearance))
				{
					GameObject load_prefab = Instantiate(Resources.Load("Prefabs/Chara/CharaAppearanceUnit")) as GameObject;
					_list.SetObjectParam(ref load_prefab, _list.GetNum());
					_list_data.Add(data.Appearance, load_prefab.GetComponent<CharaAppearanceUnit>());
				}

				CharaAppearanceUnit content = _list_data[data.Appearance];
				// Placed at the position for the current count, before AddNum registers the row.
				content.gameObject.transform.localPosition = _list.GetListPos(_list.GetNum());
				// Marks the row of the costume currently being worn.
				content.Init(this, data, data.Appearance == chara_data._now_appearance_data.Appearance, chara_data, _confirm_favor);
				_list.AddNum(content.gameObject);
			}

			ScrollControlListBar bar = _list.GetBar();
			if(bar != null)
			{
				bar.SetScale();
			}
		}
	}
}
