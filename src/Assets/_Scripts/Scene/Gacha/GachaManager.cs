/*
 * Drives the scout (gacha) selection screen in two loading phases and then handles paging and
 * purchases. InitScene starts GetDataCoroutine, which fetches the scout list over HTTP, parses
 * each entry into a GachaData in _gacha_list and sets _loaded. InitScene_Step2 clears _loaded,
 * requests thumbnail textures and runs LoadResourceCoroutine, which creates one GachaUnit and one
 * GachaThumbnail per entry, keyed by set id. StartScene_Step2 then runs ParamInit, which picks the
 * first entry, wires the buttons and starts a one-second refresh timer. Paging goes through
 * SlideScout, SlideScoutCoroutine and SlideEnd, and buying goes ExeBuy, then the confirm dialog,
 * then ExeScout, which loads a play scene.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using GameLib;

using LitJson;

namespace Gacha
{
	public class GachaManager : CommonManager
	{
		[SerializeField]
		private ScrollControl _scroll;
		[SerializeField]
		private GameObject _obj_parent;
		[SerializeField]
		private GameObject _obj_thumb_parent;
		[SerializeField]
		private GameObject _obj_cursor;
		[SerializeField]
		private ButtonAction _button_next;
		[SerializeField]
		private ButtonAction _button_back;
		[SerializeField]
		private NumberDisp _num_token;
		[SerializeField]
		private ConfirmGacha _confirm_gacha;
		[SerializeField]
		private TransUnit2D _trans_unit;
		[SerializeField]
		private TextUnit _text_point;
		private bool _is_slide = false;

		[SerializeField]
		private iTween.EaseType _slide_ease_type = iTween.EaseType.easeOutExpo;
		[SerializeField]
		private float _slide_time = 0.3f;
		/// <summary>
		/// Used here only as the cache key that ExeScout removes.
		/// </summary>
		public string GET_DATA_URL = Common.RequestDomain + "web/scout/get_scout.php";
		/// <summary>
		/// Only compared against RIGHT in this file, so the numeric values play no part here.
		/// </summary>
		public enum DIR
		{
			RIGHT = 1,
			LEFT = -1,
		}

		private const string ASSET_KEY = "GachaManager";

		/// <summary>
		/// Kept in the order the server entries were enumerated, and the resource request lists are
		/// built at matching indices, so index i of each list refers to the same entry.
		/// </summary>
		private List<GachaData> _gacha_list = new List<GachaData>();
		/// <summary>
		/// Keyed by set id. Dictionary.Add throws on a duplicate key, so set ids from the server
		/// must be unique.
		/// </summary>
		private Dictionary<int, GachaUnit> _gacha_data = new Dictionary<int, GachaUnit>();
		private Dictionary<int, GachaThumbnail> _gacha_thumb_data = new Dictionary<int, GachaThumbnail>();
		/// <summary>
		/// Holds the currently shown thumbnails, effective entries only, in reverse list order; a
		/// thumbnail's index here becomes its slot position.
		/// </summary>
		private List<GachaThumbnail> _gacha_thumb_list = new List<GachaThumbnail>();

		private bool _isPressBtn = false;
		
		/// <summary>
		/// Maps a thumbnail path to the dictionary handed to the loader; onEndLoadImg later fills
		/// its "img" key. An entry exists from the moment it is requested, so ContainsKey means
		/// requested, not loaded.
		/// </summary>
		protected Dictionary<string, System.Object> _img_data_list = new Dictionary<string, System.Object>();

		/// <summary>
		/// Taken from the response's back_set_id and used by ParamInit as the fallback starting
		/// entry.
		/// </summary>
		private int _init_set_id = -1;
		private int _now_set_id = -1;
		public int now_set_id
		{
			get { return _now_set_id; }
		}

		/// <summary>
		/// Expects both load phases to be done, because it indexes _gacha_data and
		/// _gacha_thumb_data by set id and reads requested textures from _img_data_list.
		/// </summary>
		public void ParamInit()
		{
			_button_next.SetDecisionState(ButtonAction.State.NONE);
			_button_next.SetActionFunction(() =>
			{
				SlideScout(DIR.RIGHT);
			});

			_button_back.SetDecisionState(ButtonAction.State.NONE);
			_button_back.SetActionFunction(() =>
			{
				SlideScout(DIR.LEFT);
			});

			_num_token.updateDisp();

			int point_num = Singleton<UserItemHolder>.GetInstance().GetItemNum(13.ToString());
			_text_point.SetText(point_num.ToString(), 0, true);

			_confirm_gacha.Init(ExeScout);

			// The requested start id is read and then reset to -1, so it applies to this one scene
			// entry only.
			int scout_init_id = Singleton<SceneManager>.GetInstance()._scout_init_id;
			Singleton<SceneManager>.GetInstance()._scout_init_id = -1;
			// A match on scout_init_id wins and ends the search; otherwise the last entry matching
			// _init_set_id is used, and index 0 if neither matches. Example: ids [5,7,9],
			// scout_init_id -1, _init_set_id 9 gives index 2.
			int init_set_id_index = 0;
			for (int i = 0; i < _gacha_list.Count; i++)
			{
				if (_gacha_list[i]._set_id == scout_init_id)
				{
					init_set_id_index = i;
					break;
				}
				else if (_gacha_list[i]._set_id == _init_set_id)
				{
					init_set_id_index = i;
				}
			}
			// Only the chosen unit is activated and reserved with the initial flag. Thumbnails get
			// textures only for effective entries, and SetScout skips a null texture when "img"
			// was never filled.
			for (int i = 0; i < _gacha_list.Count; i++)
			{
				if (init_set_id_index == i)
				{
					_gacha_data[_gacha_list[i]._set_id].gameObject.SetActive(true);
					_gacha_data[_gacha_list[i]._set_id].Reserve(true, _gacha_list[i]._object_str);
					_now_set_id = _gacha_list[i]._set_id;
				}
				else
				{
					_gacha_data[_gacha_list[i]._set_id].gameObject.SetActive(false);
				}
				if (_gacha_list[i].IsEffective)
				{
					{
						Texture2D none_tex = (_img_data_list[_gacha_list[i]._img_thumb_path] as System.Collections.IDictionary)["img"] as Texture2D;
						Texture2D select_tex = (_img_data_list[_gacha_list[i]._img_thumb_select_path] as System.Collections.IDictionary)["img"] as Texture2D;
						_gacha_thumb_data[_gacha_list[i]._set_id].SetScout(_gacha_list[i]._set_id, _gacha_list[i]._new_flag, none_tex, select_tex);
					}
				}
			} 
			// Passing true lays out the thumbnails without clearing the new mark of the selected
			// one.
			UpdateThumb(true);

			//1秒毎に更新
			TimeCounter.StartTimer("gacha_update", 1, UpdateData);
		}
		/// <summary>
		/// Shared completion flag for both loading phases; each IsStartSceneOK variant polls it.
		/// </summary>
		private bool _loaded = false;

		/*
		 * データゲットコルーチン
		 */
		private IEnumerator GetDataCoroutine()
		{
			// Sends the request with an empty parameter dictionary and polls the loader once per
			// frame until every request has completed.
			_http_loader.Startup();
			_http_loader.AddRequest("get_data", Common.GetWebServerURL("web/scout/get_gacha.php"), new Dictionary<string, System.Object>(), HttpRequest2.SIMPLE_MODE.NONE, true);
			_http_loader.StartRequest();
			while (!_http_loader.IsCmpAll())
			{
				yield return 0;
			}
			Dictionary<string, System.Object> ret_data = null;
			ret_data = _http_loader.GetResponceData("get_data");
			// On a null response the list stays empty, but _loaded is still set below, so the
			// scene goes on with no entries.
			if (ret_data != null)
			{
				// Entries are taken from the values of "scout_data", so their order follows that
				// dictionary's enumeration.
				Dictionary<string, System.Object> scout_data = ret_data["scout_data"] as Dictionary<string, System.Object>;
				foreach (Dictionary<string, System.Object> data in scout_data.Values)
				{
					GachaData gacha_data = new GachaData();

					// A missing extra_type means a normal scout.
					if (data.ContainsKey("extra_type"))
					{
						gacha_data._extra_type = (GachaData.EXTRA_TYPE)int.Parse(data["extra_type"].ToString());
					}
					else
					{
						gacha_data._extra_type = GachaData.EXTRA_TYPE.NORMAL;
					}

					//共通パラメータ
					gacha_data._set_id = int.Parse(data["set_id"].ToString());
					// Only the value 1 counts as new.
					gacha_data._new_flag = (int.Parse(data["new_flag"].ToString()) == 1 ? true : false);
					gacha_data._prefab_type = (GachaData.PREFAB_TYPE)int.Parse(data["prefab_type"].ToString());
					gacha_data._start_time = TimeManager.String2DateTime(data["start_time"].ToString());
					gacha_data._end_time = TimeManager.String2DateTime(data["end_time"].ToString());

					// A null disp_text becomes an empty string, and a null font size falls back to
					// 16.
					gacha_data._disp_text = data["disp_text"] == null ? string.Empty : data["disp_text"].ToString();
					gacha_data._disp_font_size = int.Parse(data["disp_font_size"] == null ? "16" : data["disp_font_size"].ToString());

					// Server paths are stored relative to a "gacha/" prefix; LoadThumbnail builds
					// the data-server URL from them.
					gacha_data._img_left_path = "gacha/" + data["img_left_path"].ToString();
					gacha_data._img_right_path = "gacha/" + data["img_right_path"].ToString();
					gacha_data._img_thumb_path = "gacha/" + data["img_thumb_path"].ToString();
					gacha_data._img_thumb_select_path = "gacha/" + data["img_thumb_select_path"].ToString();

					// Normal entries parse both the single and the multi purchase fields, while
					// the two extra types below parse only the single fields plus their own
					// optional keys.
					if (gacha_data._extra_type == GachaData.EXTRA_TYPE.NORMAL)
					{
						// Without an explicit is_hina, it follows from the prefab type being HINA.
						if (data.ContainsKey("is_hina"))
						{
							gacha_data._is_hina = (int.Parse(data["is_hina"].ToString()) == 1);
						}
						else
						{
							gacha_data._is_hina = (gacha_data._prefab_type == GachaData.PREFAB_TYPE.HINA);
						}

						gacha_data._need_item_id = int.Parse(data["need_item_id"].ToString());

						gacha_data._single_scout_id = int.Parse(data["single_scout_id"].ToString());
						gacha_data._single_price = int.Parse(data["single_price"].ToString());
						gacha_data._single_num = int.Parse(data["single_num"].ToString());
						gacha_data._single_count = int.Parse(data["single_count"].ToString());
						gacha_data._single_limit_count = int.Parse(data["single_limit_count"].ToString());

						gacha_data._multi_scout_id = int.Parse(data["multi_scout_id"].ToString());
						gacha_data._multi_price = int.Parse(data["multi_price"].ToString());
						gacha_data._multi_num = int.Parse(data["multi_num"].ToString());
						gacha_data._multi_count = int.Parse(data["multi_count"].ToString());
						gacha_data._multi_limit_count = int.Parse(data["multi_limit_count"].ToString());
					}
					else if (gacha_data._extra_type == GachaData.EXTRA_TYPE.SHIRATORI)
					{
						if (data.ContainsKey("help_url"))
						{
							gacha_data._help_url = data["help_url"] != null ? data["help_url"].ToString() : null;
						}

						gacha_data._need_item_id = int.Parse(data["need_item_id"].ToString());
						gacha_data._single_scout_id = int.Parse(data["single_scout_id"].ToString());
						gacha_data._single_price = int.Parse(data["single_price"].ToString());
						gacha_data._single_num = int.Parse(data["single_num"].ToString());
						gacha_data._single_count = int.Parse(data["single_count"].ToString());
						gacha_data._single_limit_count = int.Parse(data["single_limit_count"].ToString());

						if (data.ContainsKey("object_str"))
						{
							gacha_data._object_str = data["object_str"].ToString();
						}
					}
					else if (gacha_data._extra_type == GachaData.EXTRA_TYPE.VIVID_TOWN)
					{
						if (data.ContainsKey("help_url"))
						{
							gacha_data._help_url = data["help_url"] != null ? data["help_url"].ToString() : null;
						}
						if (data.ContainsKey("box_remain_url"))
						{
							gacha_data._box_remain_url = data["box_remain_url"] != null ? data["box_remain_url"].ToString() : null;
						}

						gacha_data._need_item_id = int.Parse(data["need_item_id"].ToString());
						gacha_data._single_scout_id = int.Parse(data["single_scout_id"].ToString());
						gacha_data._single_price = int.Parse(data["single_price"].ToString());
						gacha_data._single_num = int.Parse(data["single_num"].ToString());
						gacha_data._single_count = int.Parse(data["single_count"].ToString());
						gacha_data._single_limit_count = int.Parse(data["single_limit_count"].ToString());

						if (data.ContainsKey("box_token"))
						{
							gacha_data._box_token = data["box_token"].ToString();
						}
					}

					_gacha_list.Add(gacha_data);
				}
				// Takes the entry to open first when this screen is entered from elsewhere;
				// ParamInit uses it only if no scout_init_id matched.
				if (ret_data.ContainsKey("back_set_id"))
				{
					_init_set_id = (int)ret_data["back_set_id"];
				}
			}
			// Set whether or not the response arrived, which releases IsStartSceneOK.
			_loaded = true;
			yield return 0;
		}
		
		/// <summary>
		/// If the ownerroom tutorial is registered and its progress is below 1, the scout tutorial
		/// progress is reset to 0. The coroutine then runs on the shared system MonoBehaviour.
		/// </summary>
		public override void InitScene()
		{
			var tutorial_scene_list = Singleton<SceneTutorialManager>.GetInstance().GetSceneList();
			if (tutorial_scene_list.ContainsKey("ownerroom"))
			{
				var mgr = GameMgr.GetInstance();

				var tutorial_num = mgr.GetTutorialSceneNum("ownerroom");
				if (tutorial_num < 1)
				{
					mgr.SetTutorialSceneNum("scout", 0);
				}
			}

			GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine(GetDataCoroutine());
		}
		
		public override bool IsStartSceneOK()
		{
			if (_loaded)
			{
				return true;
			}
			return false;
		}
		
		public override void StartScene()
		{
			
		}

		private HttpLoader _http_loader = new HttpLoader();

		/// <summary>
		/// _loaded is cleared before starting LoadResourceCoroutine, so IsStartSceneOK_Step2 waits
		/// for the second phase rather than reusing the first phase's flag.
		/// </summary>
		public override void InitScene_Step2()
		{
			_loaded = false;
			LoadBGAsset(ASSET_KEY);
			LoadThumbnail();
			GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine(LoadResourceCoroutine());
		}

		/// <summary>
		/// All three must hold: prefabs instantiated, thumbnail downloads finished, and the
		/// background asset loaded.
		/// </summary>
		public override bool IsStartSceneOK_Step2()
		{
			if (!_loaded)
			{
				return false;
			}
			if (!Singleton<DataLoaderMgr>.GetInstance().isLoadingEnd())
			{
				return false;
			}

			return Singleton<GameAssetMgr>.GetInstance().IsEndLoadAsset(ASSET_KEY);
		}

		/// <summary>
		/// The background is set up before ParamInit activates the first unit.
		/// </summary>
		public override void StartScene_Step2()
		{
			SetupBG();
			ParamInit();
		}

		public override void DestoryScene()
		{
			Singleton<GameAssetMgr>.GetInstance().ReleaseAsset(ASSET_KEY);
		}

		/// <summary>
		/// Issues one unit prefab load and one thumbnail prefab load per list entry, waits a frame
		/// at a time until every request reports isDone, then instantiates units and thumbnails
		/// with a frame yield between phases.
		/// </summary>
		private IEnumerator LoadResourceCoroutine()
		{
			Dictionary<string, List<ResourceRequest>> request_list = new Dictionary<string, List<ResourceRequest>>();
			request_list.Add("unit", new List<ResourceRequest>());
			request_list.Add("thumb", new List<ResourceRequest>());
			for (int i = 0; i < _gacha_list.Count; i++)
			{
				request_list["unit"].Add(Resources.LoadAsync(GachaData.GetPrefabPath(_gacha_list[i]._prefab_type)));
				request_list["thumb"].Add(Resources.LoadAsync("Prefabs/Gacha/GachaThumbnail"));
			}
			yield return 0;
			// The loop breaks out at the first unfinished request and yields, then rechecks
			// everything on the next frame.
			while (true)
			{
				bool loaded = true;
				foreach (string key in request_list.Keys)
				{
					foreach (ResourceRequest request in request_list[key])
					{
						if (!request.isDone)
						{
							loaded = false;
							break;
						}
					}
					if (!loaded)
					{
						break;
					}
				}
				if (loaded)
				{
					break;
				}
				yield return 0;
			}

			yield return 0;

			{
				for (int i = 0; i < request_list["unit"].Count; i++)
				{
					// Index i of the unit requests matches _gacha_list[i], which gives the entry
					// data and set id for Init and for the key.
					GameObject obj = Instantiate(request_list["unit"][i].asset) as GameObject;
					obj.transform.parent = _obj_parent.transform;
					obj.transform.localPosition = Vector3.zero;
					GachaUnit unit = obj.GetComponent<GachaUnit>();
					unit.Init(_gacha_list[i], this);
					_gacha_data.Add(_gacha_list[i]._set_id, unit);
				}
			}

			yield return 0;
			
			{
				for (int i = 0; i < request_list["thumb"].Count; i++)
				{
					GameObject obj = Instantiate(request_list["thumb"][i].asset) as GameObject;
					obj.transform.parent = _obj_thumb_parent.transform;
					obj.transform.localPosition = Vector3.zero;
					GachaThumbnail thumb = obj.GetComponent<GachaThumbnail>();
					thumb.Init(this);
					// A thumbnail keeps SetId -1 until SetScout gives it textures, and UpdateThumb
					// hides thumbnails in that state.
					_gacha_thumb_data.Add(_gacha_list[i]._set_id, thumb);
				}
			}
			
			yield return 0;

			// Marks the end of the second phase for IsStartSceneOK_Step2.
			_loaded = true;
		}
		
		/*
		 * ガチャを購入する
		 */
		public void ExeBuy(bool a_multi)
		{
			GachaData data = null;
			for (int i = 0; i < _gacha_list.Count; i++)
			{
				if (_gacha_list[i]._set_id == _now_set_id)
				{
					data = _gacha_list[i];
					break;
				}
			}
			if (data == null)
			{
				return;
			}

			if (data._extra_type == GachaData.EXTRA_TYPE.SHIRATORI)
			{
				Singleton<SceneManager>.GetInstance()._shiratori_scout_data = data;
				Singleton<SceneManager>.GetInstance()._shiratori_scout_count = data._single_count;
			}

			int price = !a_multi ? data._single_price : data._multi_price;
			if (price < 0)
			{
				return;
			}

			_confirm_gacha.Open(data, a_multi);
		}

		/// <summary>
		/// Passed to the confirm dialog in ParamInit as its callback. _isPressBtn is set and never
		/// cleared in this class, so only the first call on this instance stores the play data and
		/// starts a scene load.
		/// </summary>
		public void ExeScout(int scout_id, int tryNum, int scoutNum, int needItemId, int needNum, bool isFree, bool isHina, int extraType)
		{
			if (_isPressBtn == true)
			{
				return;
			}
			_isPressBtn = true;

			ScoutPlayData scoutPlayData = new ScoutPlayData();
			scoutPlayData._isFree = isFree;
			scoutPlayData._tryNum = tryNum;
			scoutPlayData._scoutNum = scoutNum;
			scoutPlayData._scout_id = scout_id;
			scoutPlayData._useItemId = needItemId;

			GameMgr mgr = GameMgr.GetInstance();

			//演出データ設定
			mgr.ScoutPlayData = scoutPlayData;

			//次のページへ渡すscout.phpのキャッシュが取らなかったのでここで消す
			string url = GET_DATA_URL;
			// The cached scout data is dropped so the next screen fetches it fresh.
			Singleton<DataCache>.GetInstance().removeCache(url);

			// The hina check comes first, so a hina entry uses scout_first whatever its extraType.
			if (isHina)
			{
				FadeManager.Instance.LoadLevel("scout_first", 0.2f, -0.2f);          //日菜スカウト用
			}
			else if (extraType == (int)GachaData.EXTRA_TYPE.SHIRATORI)
			{
				FadeManager.Instance.LoadLevel("scout_shiratori", 0.2f, -0.2f);      //白鳥スカウト用
			}
			else if (extraType == (int)GachaData.EXTRA_TYPE.VIVID_TOWN)
			{
				FadeManager.Instance.LoadLevel("scout_vividTown", 0.2f, -0.2f);      //ビビットタウンスカウト用
			}
			else
			{
				FadeManager.Instance.LoadLevel("scout_production", 0.2f, -0.2f);     //通常スカウト
			}
		}

		/// <summary>
		/// Runs every second from the timer; the thumbnail refresh is skipped while _is_slide is
		/// set.
		/// </summary>
		private void UpdateData()
		{
			_confirm_gacha.UpdateData();
			if (!_is_slide)
			{
				UpdateThumb();
			}
		}

		/// <summary>
		/// Collects thumbnails of entries that are currently effective and reverses them, then
		/// places each by its index. Example: ids [5,7,9] all effective give [9,7,5], so 9 sits in
		/// slot 0 and 5 in slot 2. The cursor shows only with two or more thumbnails.
		/// </summary>
		public void UpdateThumb(bool a_init = false)
		{
			List<GachaThumbnail> thumb_list = new List<GachaThumbnail>();
			for (int i = 0; i < _gacha_list.Count; i++)
			{
				if (_gacha_list[i].IsEffective)
				{
					thumb_list.Add(_gacha_thumb_data[_gacha_list[i]._set_id]);
				}
			}
			thumb_list.Reverse();

			// A reference comparison; thumb_list is built new on every call, so this block runs
			// every time.
			if (_gacha_thumb_list != thumb_list)
			{
				_gacha_thumb_list = thumb_list;
				foreach (int key in _gacha_thumb_data.Keys)
				{
					if (_gacha_thumb_data[key].SetId == -1)
					{
						_gacha_thumb_data[key].gameObject.SetActive(false);
					}
					else
					{
						int index = System.Array.IndexOf(_gacha_thumb_list.ToArray(), _gacha_thumb_data[key]);
						if (index != -1)
						{
							_gacha_thumb_data[key].gameObject.SetActive(true);
							_gacha_thumb_data[key].UpdateData(index, a_init);
						}
						else
						{
							_gacha_thumb_data[key].gameObject.SetActive(false);
						}
					}
				}
				_obj_cursor.SetActive(_gacha_thumb_list.Count >= 2);
			}
		}

		/// <summary>
		/// -1 tells the coroutine to compute the neighbour in the given direction.
		/// </summary>
		public void SlideScout(DIR a_dir)
		{
			GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine(SlideScoutCoroutine(a_dir, -1));
		}

		/// <summary>
		/// Scans in list order: if the target appears before the current entry the slide goes LEFT,
		/// and otherwise RIGHT. Example: ids [5,7,9], current 9, target 5 gives LEFT.
		/// </summary>
		public void SlideScout(int a_scout_id)
		{
			// 遷移先がこの画面より右にスロットがあるか確認
			DIR dir = DIR.RIGHT;
			foreach (GachaData data in _gacha_list)
			{
				if (data._set_id == a_scout_id)
				{
					dir = DIR.LEFT;
					break;
				}
				else if (data._set_id == _now_set_id)
				{
					break;
				}
			}

			GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine(SlideScoutCoroutine(dir, a_scout_id));
		}

		/// <summary>
		/// LoadThumbnail returns true only when new thumbnail requests were issued, for example
		/// when an entry became effective after loading. In that case the coroutine waits for the
		/// downloads and then gives textures to thumbnails that still lack them.
		/// </summary>
		private IEnumerator SlideScoutCoroutine(DIR a_dir, int a_next_id)
		{
			if (a_next_id == -1)
			{
				a_next_id = (a_dir == DIR.RIGHT) ? GetNextScoutId() : GetBackScoutId();
			}
			if (LoadThumbnail())
			{
				while (!Singleton<DataLoaderMgr>.GetInstance().isLoadingEnd())
				{
					yield return 0;
				}

				for (int i = 0; i < _gacha_list.Count; i++)
				{
					if (_gacha_thumb_data[_gacha_list[i]._set_id].SetId == -1 && _gacha_list[i].IsEffective)
					{
						Texture2D none_tex = (_img_data_list[_gacha_list[i]._img_thumb_path] as System.Collections.IDictionary)["img"] as Texture2D;
						Texture2D select_tex = (_img_data_list[_gacha_list[i]._img_thumb_select_path] as System.Collections.IDictionary)["img"] as Texture2D;

						_gacha_thumb_data[_gacha_list[i]._set_id].SetScout(_gacha_list[i]._set_id, _gacha_list[i]._new_flag, none_tex, select_tex);
					}
				}
			}

			// Also ends the slide when the neighbour search fell back to the current id.
			if (_now_set_id == a_next_id)
			{
				yield break;
			}
			
			// The flag is cleared at the end of this coroutine, right after the tween starts, so
			// it suppresses timer thumbnail refreshes only while the next unit is reserving.
			_is_slide = true;

			string object_str = string.Empty;
			for (int i = 0; i < _gacha_list.Count; i++)
			{
				if (_gacha_list[i]._set_id == a_next_id)
				{
					object_str = _gacha_list[i]._object_str;
					break;
				}
			}

			// Passing false to Reserve, unlike the initial entry, prepares the target unit; the
			// slide waits until it reports ready.
			_gacha_data[a_next_id].Reserve(false, object_str);
			while (!_gacha_data[a_next_id].IsReserved())
			{
				yield return 0;
			}

			AudioManager.PlaySe("se_0050");

			// Paired with EndIndicatorPanel in SlideEnd, which runs when the tween completes.
			GameMgr.GetInstance().StartIndicatorPanel();

			// The current unit sits at the origin and the next unit is placed 12 units to the
			// side; _trans_unit is then tweened from zero to the opposite 12-unit offset over
			// _slide_time.
			_gacha_data[_now_set_id].gameObject.transform.localPosition = Vector3.zero;
			Vector2 set_from = (a_dir == DIR.RIGHT) ? new Vector2(12f, 0f) : new Vector2(-12f, 0f);
			_gacha_data[a_next_id].gameObject.transform.localPosition = new Vector3(set_from.x, set_from.y, 0f);
			_gacha_data[a_next_id].gameObject.SetActive(true);
			Vector2 now_to = (a_dir == DIR.RIGHT) ? new Vector2(-12f, 0f) : new Vector2(12f, 0f);

			_trans_unit.SetPos(Vector2.zero);
			_trans_unit.SetMoveOnCompleteFunction(() => { SlideEnd(); });
			_trans_unit.MoveTo(_trans_unit.gameObject, now_to, _slide_time, _slide_ease_type);

			// The current id changes as soon as the tween starts, so SlideEnd and later calls
			// already see the new entry.
			_now_set_id = a_next_id;

			_is_slide = false;
		}

		/// <summary>
		/// Leaves only the current unit active, refreshes the thumbnails so the selection moves,
		/// and closes the indicator opened for the slide.
		/// </summary>
		private void SlideEnd()
		{
			foreach (int key in _gacha_data.Keys)
			{
				_gacha_data[key].gameObject.SetActive((_now_set_id == key));
			}
			UpdateThumb();

			GameMgr.GetInstance().EndIndicatorPanel();
		}

		/// <summary>
		/// Searches forward from the current entry with wraparound and skips entries that are not
		/// effective. Example: ids [5,7,9], current 9 at i=2, j=0 gives num 0, so id 5. It returns
		/// -1 for an empty list and the current id if the current id is not in the list.
		/// </summary>
		private int GetNextScoutId()
		{
			if (_gacha_list.Count <= 0)
			{
				return -1;
			}

			for (int i = 0; i < _gacha_list.Count; i++)
			{
				if (_gacha_list[i]._set_id == _now_set_id)
				{
					for (int j = 0; j < _gacha_list.Count; j++)
					{
						int num = (j + (i + 1)) % _gacha_list.Count;
						if (!_gacha_list[num].IsEffective)
						{
							continue;
						}
						return _gacha_list[num]._set_id;
					}
					break;
				}
			}

			return _now_set_id;
		}

		/// <summary>
		/// Runs the same wraparound search on a reversed copy, which steps backwards. Example: ids
		/// [5,7,9] reversed [9,7,5], current 7 at i=1, j=0 gives num 2, so id 5; current 5 wraps to
		/// 9.
		/// </summary>
		private int GetBackScoutId()
		{

			if (_gacha_list.Count <= 0)
			{
				return -1;
			}
			var list = new List<GachaData>(_gacha_list);
			list.Reverse();

			for (int i = 0; i < list.Count; i++)
			{
				if (list[i]._set_id == _now_set_id)
				{
					for (int j = 0; j < list.Count; j++)
					{
						int num = (j + (i + 1)) % list.Count;
						if (!list[num].IsEffective)
						{
							continue;
						}
						return list[num]._set_id;
					}
					break;
				}
			}
			
			return _now_set_id;
		}

		/// <summary>
		/// On success the texture is stored under "img" in the dictionary passed as cbParam, which
		/// is the one registered in _img_data_list; on failure nothing is stored.
		/// </summary>
		protected void onEndLoadImg(bool isSuccess , int type , string url , System.Object loadingData , System.Object cbParam )
		{
			if( isSuccess )
			{
				System.Collections.IDictionary item = cbParam as System.Collections.IDictionary;
				Texture item_img = loadingData as Texture;
				item["img"] = item_img;
			}
		}

		/// <summary>
		/// Requests the normal and selected thumbnail images of each effective entry whose path is
		/// not yet registered. The path is registered when the request is made, so repeated calls
		/// never request it twice. Returns whether any request was issued.
		/// </summary>
		protected bool LoadThumbnail()
		{
			bool is_requested = false;
			foreach (GachaData data in _gacha_list)
			{
				if (data.IsEffective)
				{
					if (!_img_data_list.ContainsKey(data._img_thumb_path))
					{
						Dictionary<string, System.Object> data_1 = new Dictionary<string, System.Object>();
						Singleton<DataLoaderMgr>.GetInstance().requestLoad(1, Common.GetDataServerURL(data._img_thumb_path, "cmn/"), data_1, onEndLoadImg );
						_img_data_list.Add(data._img_thumb_path, data_1);
						is_requested = true;
					}
					if (!_img_data_list.ContainsKey(data._img_thumb_select_path))
					{
						Dictionary<string, System.Object> data_1 = new Dictionary<string, System.Object>();
						Singleton<DataLoaderMgr>.GetInstance().requestLoad(1, Common.GetDataServerURL(data._img_thumb_select_path, "cmn/"), data_1, onEndLoadImg);
						_img_data_list.Add(data._img_thumb_select_path, data_1);
						is_requested = true;
					}
				}
			}
			return is_requested;
		}
	}
}
