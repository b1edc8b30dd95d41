/*
 * Shows one gacha banner. Init wires the single and multi purchase buttons, prices, detail links,
 * the end-time or custom text and the remaining-count labels from a GachaData. Reserve then loads
 * the two banner images and an optional asset set on the system MonoBehaviour. A button click
 * calls the parent GachaManager's ExeBuy and records the gacha and the single or multi choice in
 * ScoutTempData. Init must run before Reserve, because the coroutine uses the _gacha_data and
 * _img_data_list that Init sets, and IsReserved turns true only after the images, assets and icons
 * are in place.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
namespace Gacha {
	public class GachaUnit : MonoBehaviour {
		/// <summary>
		/// Key under which the optional asset set is loaded and then polled until loading ends.
		/// </summary>
		private const string ASSET_KEY = "GachaUnit";
		// 左右画像
		[SerializeField]
		protected SpriteRenderer _sprite_left;
		[SerializeField]
		protected SpriteRenderer _sprite_right;

		// シングルボタン
		[SerializeField]
		protected ButtonAction _button_single;
		[SerializeField]
		protected NumericObj _price_single;

		// マルチボタン
		[SerializeField]
		protected ButtonAction _button_multi;
		[SerializeField]
		protected NumericObj _price_multi;

		// 期限テキスト
		[SerializeField]
		protected TextUnit _text_limit;

		// シングル残り回数テキスト（○回まで）
		[SerializeField]
		protected NumericObj _num_left_single;
		// マルチ残り回数テキスト（○回まで）
		[SerializeField]
		protected NumericObj _num_left_multi;

		// 詳細ボタン
		[SerializeField]
		protected help.HelpButtonAction _button_detail;
		[SerializeField]
		protected help.HelpButtonAction _button_detail2;

		// 押せなくなった時に表示させるゲームオブジェクト
		[SerializeField]
		protected GameObject _obj_not_push_single;
		[SerializeField]
		protected GameObject _obj_not_push_multi;

		/// <summary>
		/// Icon slots for the drop list, filled in order from the decoded object string; unused
		/// slots are hidden.
		/// </summary>
		[SerializeField]
		protected List<ObjectIcon> _icon_list;

		protected GachaData _gacha_data;
		protected GachaManager _parent;
		/// <summary>
		/// Holds one dictionary each under "left" and "right"; each is handed to the loader as its
		/// callback parameter and receives the texture under "img".
		/// </summary>
		protected Dictionary<string, object> _img_data_list;
		/// <summary>
		/// Reset by Init and set to true only at the very end of ReserveCoroutine.
		/// </summary>
		protected bool _is_reserved;

		/** 初期化 */
		public virtual void Init(GachaData a_gacha_data, GachaManager a_parent) {
			_gacha_data = a_gacha_data;
			_parent = a_parent;
			_img_data_list = new Dictionary<string, object>();
			_is_reserved = false;
			// シングルボタン
			if (_button_single != null) {
				if (_gacha_data._extra_type == GachaData.EXTRA_TYPE.SHIRATORI)  { // シラトリの場合
					// 上限数を超えていたら押させない
					bool is_enable = ((_gacha_data._single_limit_count < 0)||(_gacha_data._single_limit_count > _gacha_data._single_count))?true:false;
					// A negative limit means no cap; otherwise the button works while the count is
					// below the limit, and a price of zero or less hides it as well. For example,
					// limit 3 with count 2 is shown, count 3 is hidden, limit -1 is always shown
					// when priced, and limit 0 always hides it. Only the two special types also
					// set _invalid_flg.
					_button_single.gameObject.SetActive(is_enable&&(_gacha_data._single_price > 0));
					_button_single._invalid_flg = !(is_enable&&(_gacha_data._single_price > 0));
					_button_single.SetDecisionState(ButtonAction.State.NONE);
					// The lambda captures the a_gacha_data argument and writes ScoutTempData after
					// ExeBuy returns.
					_button_single.SetActionFunction( () => {
						_parent.ExeBuy(false);
						Singleton< ScoutTempData >.GetInstance().data = a_gacha_data;
						Singleton< ScoutTempData >.GetInstance().isMulti = false;
					});
					_price_single.SetNum(_gacha_data._single_price);
				}
				else if (_gacha_data._extra_type == GachaData.EXTRA_TYPE.VIVID_TOWN) { // ビビッドタウンの場合
					// 上限数を超えていたら押させない
					bool is_enable = ((_gacha_data._single_limit_count < 0)||(_gacha_data._single_limit_count > _gacha_data._single_count))?true:false;
					_button_single.gameObject.SetActive(is_enable&&(_gacha_data._single_price > 0));
					_button_single._invalid_flg = !(is_enable&&(_gacha_data._single_price > 0));
					_button_single.SetDecisionState(ButtonAction.State.NONE);
					_button_single.SetActionFunction( () => {
						_parent.ExeBuy(false);
						Singleton< ScoutTempData >.GetInstance().data = a_gacha_data;
						Singleton< ScoutTempData >.GetInstance().isMulti = false;
					});
					_price_single.SetNum(_gacha_data._single_price);
				}
				else { // 通常ガチャ
					// 上限数を超えていたら押させない
					bool is_enable = ((_gacha_data._single_limit_count < 0)||(_gacha_data._single_limit_count > _gacha_data._single_count))?true:false;
					_button_single.gameObject.SetActive(is_enable&&(_gacha_data._single_price > 0));
					_button_single.SetDecisionState(ButtonAction.State.NONE);
					_button_single.SetActionFunction( () => {
						_parent.ExeBuy(false);
						Singleton< ScoutTempData >.GetInstance().data = a_gacha_data;
						Singleton< ScoutTempData >.GetInstance().isMulti = false;
					});
					_price_single.SetNum(_gacha_data._single_price);
				}

				if (_obj_not_push_single != null) {
					// The placeholder is shown exactly when the single button is hidden.
					_obj_not_push_single.SetActive(!_button_single.gameObject.activeSelf);
				}
			}

			// マルチボタン
			if (_button_multi != null) {
				// 上限数を超えていたら押させない
				bool is_enable = ((_gacha_data._multi_limit_count < 0)||(_gacha_data._multi_limit_count > _gacha_data._multi_count))?true:false;
				// Uses the same enable rule as the single button, applied to the multi limit,
				// count and price.
				_button_multi.gameObject.SetActive(is_enable&&(_gacha_data._multi_price > 0));
				_button_multi.SetDecisionState(ButtonAction.State.NONE);
				_button_multi.SetActionFunction( () => {
					_parent.ExeBuy(true);
					Singleton< ScoutTempData >.GetInstance().data = a_gacha_data;
					Singleton< ScoutTempData >.GetInstance().isMulti = true;
				});
				_price_multi.SetNum(_gacha_data._multi_price);
			}

			// 詳細ボタン
			if (_button_detail != null) {
				if (_gacha_data._extra_type == GachaData.EXTRA_TYPE.SHIRATORI) { // シラトリの場合
					if(!String.IsNullOrEmpty(_gacha_data._help_url)){
						string url = _gacha_data._help_url;
						// The help page gets the gacha's set id as a query parameter.
						url = Common.AddURLGetQuery(url, "set_id=" + _gacha_data._set_id);
						_button_detail.gameObject.SetActive(true);
						_button_detail.SetHelpUrl(url);
					} 
                    else {
						_button_detail.gameObject.SetActive(false);
					}
				}
				else if (_gacha_data._extra_type == GachaData.EXTRA_TYPE.VIVID_TOWN) {
					if(!String.IsNullOrEmpty(_gacha_data._help_url)){
						string url = _gacha_data._help_url;
						url = Common.AddURLGetQuery(url, "set_id=" + _gacha_data._set_id);
						_button_detail.gameObject.SetActive(true);
						_button_detail.SetHelpUrl(url);

						// The second detail button opens the box-remaining page with the set id,
						// current user id and box token appended as queries; it appears only when
						// a help URL exists.
						string url2 = _gacha_data._box_remain_url;
						url2 = Common.AddURLGetQuery(url2, "set_id=" + _gacha_data._set_id);
						url2 = Common.AddURLGetQuery(url2, "u_id=" + UserData.GetUserId());
						url2 = Common.AddURLGetQuery(url2, "butk=" + _gacha_data._box_token);
						_button_detail2.gameObject.SetActive(true);
						_button_detail2.SetHelpUrl(url2);
					}
                    else {
						_button_detail.gameObject.SetActive(false);
						_button_detail2.gameObject.SetActive(false);
					}
				}
				else { // 通常ガチャ
					// Normal gachas always link to a fixed detail page with the set id and leave
					// the button's active state as it was.
					string url = "web/html/scout_gacha_detail.php";
					url = Common.AddURLGetQuery(url, "set_id=" + _gacha_data._set_id);
					_button_detail.SetHelpUrl(url);
				}
			}

			if (_obj_not_push_multi != null) {
				_obj_not_push_multi.SetActive(!_button_multi.gameObject.activeSelf);
			}

			// A non-empty custom text, at its own font size, replaces the end-time label.
			if(_text_limit != null && _gacha_data._disp_text != String.Empty){ //特殊文章をセットしていたらそちらを表示
				_text_limit.SetSize(_gacha_data._disp_font_size);
				_text_limit.SetText2(_gacha_data._disp_text);
			}else if (_text_limit != null) {
				// 終了日時
				string limit = TimeManager.DateTime2String(_gacha_data._end_time, "M月d日 HH:mm為止");
				// Otherwise the end time is shown as month, day and hours:minutes followed by a
				// fixed suffix.
				_text_limit.SetText(limit);
			}
			
			if (_num_left_single != null) {
				// The remaining count appears only for a positive limit and is clamped at zero, so
				// limit 5 with count 7 shows 0 rather than -2.
				if (_gacha_data._single_limit_count > 0) {
					int num = Mathf.Max (0, _gacha_data._single_limit_count - _gacha_data._single_count);
					_num_left_single.gameObject.SetActive(true);
					_num_left_single.SetNum(num);
				} else {
					_num_left_single.gameObject.SetActive(false);
				}
			}
			if (_num_left_multi != null) {
				if (_gacha_data._multi_limit_count > 0) {
					int num = Mathf.Max (0, _gacha_data._multi_limit_count - _gacha_data._multi_count);
					_num_left_multi.gameObject.SetActive(true);
					_num_left_multi.SetNum(num);
				} else {
					_num_left_multi.gameObject.SetActive(false);
				}
			}
		}
		/** 予約 */
		public virtual void Reserve(bool a_loading_panel = false, string a_object_str = "") {
			// Once a reservation has finished, further calls do nothing.
			if (_is_reserved) {
				return;
			}
			// The choice between the loading panel and the short indicator is passed to the
			// coroutine, so it closes the same kind it opened.
			if (a_loading_panel) {
				GameLib.GameMgr.GetInstance().StartLoadingPanel();
			}
			else {
				GameLib.GameMgr.GetInstance().StartIndicatorPanel(0.5f);
			}
			GameLib.GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine(ReserveCoroutine(a_loading_panel, a_object_str));
		}
		public virtual bool IsReserved() {
			return _is_reserved;
		}
		protected virtual IEnumerator ReserveCoroutine(bool a_loading_panel, string a_object_str) {
			// 左画像
			Dictionary< string, object > left_temp = new Dictionary< string, object >();
			// Both image requests go out before either is awaited, so the two downloads can
			// overlap.
			Singleton< DataLoaderMgr >.GetInstance().requestLoad( 1, Common.GetDataServerURL(_gacha_data._img_left_path, "cmn/"), left_temp, onEndLoadImg );
			_img_data_list.Add("left", left_temp);

			// 右画像
			Dictionary< string, object > right_temp = new Dictionary< string, object >();
			Singleton< DataLoaderMgr >.GetInstance().requestLoad( 1, Common.GetDataServerURL(_gacha_data._img_right_path, "cmn/"), right_temp, onEndLoadImg );
			_img_data_list.Add("right", right_temp);

			// onEndLoadImg writes the "img" key on failure as well, so this wait ends either way;
			// a null or non-Texture2D result keeps the current sprite.
			while (!((_img_data_list["left"] as IDictionary).Contains("img"))) {
				yield return 0;
			}
			
			Texture2D left_tex = ((_img_data_list["left"] as IDictionary)["img"] as Texture2D);
			if (left_tex != null) {
				// The sprite covers the whole texture, with its pivot at the center.
				_sprite_left.sprite = Sprite.Create(
					left_tex
					, new Rect(0, 0, left_tex.width, left_tex.height)
					, new Vector2(0.5f, 0.5f)
				);
			}
			while (!((_img_data_list["right"] as IDictionary).Contains("img"))) {
				yield return 0;
			}
			Texture2D right_tex = ((_img_data_list["right"] as IDictionary)["img"] as Texture2D);
			if (right_tex != null) {
				_sprite_right.sprite = Sprite.Create(
					right_tex
					, new Rect(0, 0, right_tex.width, right_tex.height)
					, new Vector2(0.5f, 0.5f)
				);
			}

			// アセットロード
			if (!String.IsNullOrEmpty(a_object_str)) {
				// Assets are loaded only when an object string is given, and the coroutine waits
				// on ASSET_KEY until they are done.
				ObjectManager.StartLoadAsset(a_object_str, GameLib.GameMgr.GetInstance().GetSystemMonobehaviour(), ASSET_KEY);
				while (!Singleton< GameLib.GameAssetMgr >.GetInstance().IsEndLoadAsset(ASSET_KEY)) {
					yield return 0;
				}
			}
			// 排出リストアイコン設定
			SetObjectIcon(a_object_str);

			if (a_loading_panel) {
				GameLib.GameMgr.GetInstance().EndLoadingPanel();
			}
			else {
				GameLib.GameMgr.GetInstance().EndIndicatorPanel();
			}
			// Set only after the panel is closed, so IsReserved is true only once the images,
			// assets and icons are all done.
			_is_reserved = true;
			yield return 0;

		}
		/// <summary>
		/// Callback for both image requests; cbParam is the per-image dictionary given to
		/// requestLoad, and its "img" key is what ReserveCoroutine polls.
		/// </summary>
		protected virtual void onEndLoadImg(bool isSuccess, int type, string url, object loadingData, object cbParam) {
			if( isSuccess ) {
				IDictionary data = cbParam as IDictionary;
				Texture img = loadingData as Texture;
				data["img"] = img;
			}
			else {
				(cbParam as IDictionary)["img"] = null;
			}
		}
		/** オブジェクトアイコン設定 */
		protected void SetObjectIcon(string a_object_str) {
			if (_icon_list == null) {
				return;
			}
			List<ObjectManager.ObjectData> data_list = ObjectManager.DecodeObject(a_object_str);
			// Slot i shows decoded entry i. With five slots and three entries, slots 0 to 2 get
			// icons and slots 3 and 4 are hidden; entries beyond the slot count are not shown.
			for (int i = 0; i < _icon_list.Count; i++) {
				if (i < data_list.Count) {
					_icon_list[i].gameObject.SetActive(true);
					_icon_list[i].SetIcon(data_list[i], ObjectIcon.SIZE.SIZE_76, ObjectIcon.FRAME.NOT_TOUCH);
				}
				else {
					_icon_list[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
