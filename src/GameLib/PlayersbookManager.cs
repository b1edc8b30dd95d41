/*
 * Runs the player encyclopedia scene through the CommonManager steps. Step two starts loading the
 * background assets and character icons and waits for both. It then builds a list of every master
 * character sorted by ID: owned ones show their icon and name and open the detail view on tap, and
 * unowned ones show a placeholder. If StdChara._playersbook_chara_id was set by another screen,
 * that character's detail opens at once. GetNextChara and GetBackChara step through owned
 * characters only.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameLib {
	/// <summary>
	/// 選手図鑑のマネージャ
	/// マスタの全キャラを一覧にし、所持キャラはアイコンと名前、未所持は？？？で出す
	/// 所持キャラを選ぶと詳細（PlayersbookDetail）を開く。キャラ画面から来た時はそのキャラの詳細を開く
	/// </summary>
	public class PlayersbookManager : CommonManager {
		// アセットロードキー（詳細と同じ）
		private const string ASSET_KEY = "PlayersbookManager";
		// 一覧の行のプレハブ
		private const string UNIT_PATH = "Prefabs/Playersbook/PlayersbookUnit";
		// 未所持キャラの名前
		private const string UNKNOWN_NAME = "？？？";

		[SerializeField] private GameObject					_obj_list;			// 一覧
		[SerializeField] private ScrollControlList			_list;				// 一覧のリスト
		[SerializeField] private ScrollControlListCamera	_list_camera;		// 一覧のスクロール
		[SerializeField] private ButtonAction				_button_return;		// 戻るボタン
		[SerializeField] private PlayersbookDetail			_detail;			// 詳細

		// 一覧のキャラID（キャラID順）
		private List<int> _chara_id_list = new List<int>();

		/// <summary>
		/// 今回の画面で使うデータのロードを開始する
		/// </summary>
		public override void InitScene_Step2() {
			LoadBGAsset(ASSET_KEY);
			GameMgr.GetInstance().StartLoad_CharaIcon();
		}

		/// <summary>
		/// 今回の画面で使うデータのロードが完了したか
		/// </summary>
		public override bool IsStartSceneOK_Step2() {
			// Icons are checked first; the asset-key check runs only once icon loading has
			// finished.
			if (GameMgr.GetInstance().IsLoading_CharaIcon()) {
				return false;
			}
			return Singleton<GameAssetMgr>.GetInstance().IsEndLoadAsset(ASSET_KEY);
		}

		/// <summary>
		/// 画面の開始：一覧を作り、キャラ画面で選んでいたキャラがあれば詳細を開く
		/// </summary>
		public override void StartScene_Step2() {
			SetupBG();
			_detail.Init(this);
			CreateList();

			_button_return.SetActionFunction(() => {
				SingletonMonoBehaviour2<FadeManager>.Instance.GoBack(0.2f);
			});

			// A negative ID means no character was requested. The loading panel is started before
			// the detail opens.
			if (StdChara._playersbook_chara_id >= 0) {
				GameMgr.GetInstance().StartLoadingPanel();
				_detail.Open(StdChara._playersbook_chara_id, true);
			}
		}

		public override void DestoryScene() {
			_detail.ReleaseSSP();
			Singleton<GameAssetMgr>.GetInstance().ReleaseAsset(ASSET_KEY, false);
			NaviChara.ReleaseAssetSerifData();
		}

		/// <summary>
		/// 一覧の表示・非表示（詳細を開いている間は隠す）
		/// </summary>
		public void SetListActive(bool a_active) {
			_obj_list.SetActive(a_active);
		}

		/// <summary>
		/// 一覧でa_chara_idの次の所持キャラ（最後なら最初へ）
		/// </summary>
		public int GetNextChara(int a_chara_id) {
			return GetOwnedChara(a_chara_id, 1);
		}

		/// <summary>
		/// 一覧でa_chara_idの前の所持キャラ（最初なら最後へ）
		/// </summary>
		public int GetBackChara(int a_chara_id) {
			return GetOwnedChara(a_chara_id, -1);
		}

		// 一覧でa_chara_idからa_add方向に進んだ最初の所持キャラ（他にいなければa_chara_id）
		private int GetOwnedChara(int a_chara_id, int a_add) {
			int num = _chara_id_list.Count;
			int index = _chara_id_list.IndexOf(a_chara_id);
			// Visits each of the other num−1 positions once, starting next to a_chara_id in the
			// a_add direction, and stops at the first character the user owns. If none is owned,
			// a_chara_id itself is returned.
			for (int i = 1; i < num; ++i) {
				// The double modulo keeps the index in range for backward steps: with num 5, index
				// 0, a_add -1 and i 1, ((-1 % 5) + 5) % 5 = 4, which is the last entry.
				int chara_id = _chara_id_list[((index + a_add * i) % num + num) % num];
				if (GameMgr.GetInstance().GetCharaData_fromCharaId(chara_id) != null) {
					return chara_id;
				}
			}
			return a_chara_id;
		}

		// 一覧を作る
		private void CreateList() {
			// The list is rebuilt from the master keys and sorted ascending, so the on-screen
			// order matches the next/back order.
			_chara_id_list = new List<int>(GameMgr.GetInstance().GetCharaMasterDataArray().Keys);
			_chara_id_list.Sort();

			_list.SetNum(0);
			_list_camera.SetTarget(_list);
			foreach (int chara_id in _chara_id_list) {
				GameObject obj = Instantiate(Resources.Load(UNIT_PATH)) as GameObject;
				obj.name = string.Format("{0:D4}", chara_id);
				_list.SetObjectParam(ref obj, _list.GetNum());

				ObjectIcon icon = obj.transform.Find("icon").GetComponent<ObjectIcon>();
				TextUnit name = obj.transform.Find("name").GetComponent<TextUnit>();
				ButtonAction button = obj.GetComponent<ButtonAction>();
				StdChara.CharaDataEx chara_data = GameMgr.GetInstance().GetCharaData_fromCharaId(chara_id);
				if (chara_data != null) {
					icon.SetIcon(chara_data, ObjectIcon.SIZE.SIZE_96, ObjectIcon.FRAME.NORMAL);
					name.SetText(chara_data._name);
					button.SetDecisionState(ButtonAction.State.NONE);
					// chara_id is the foreach variable, which in C# 5 and later is fresh on each
					// iteration, so each button opens its own character.
					button.SetActionFunction(() => {
						_detail.Open(chara_id);
					});
				} else {
					icon.SetIcon(ObjectIcon.TYPE.CHARA_ICON, ObjectIcon.SIZE.SIZE_96, -1);
					name.SetText(UNKNOWN_NAME);
					// Unowned rows get the empty icon, the placeholder name and the button's
					// invalid flag, and no action is bound to them.
					button._invalid_flg = true;
				}
				_list.AddNum(obj);
			}

			ScrollControlListBar bar = _list.GetBar();
			if (bar != null) {
				bar.SetScale();
			}
		}
	}
}
