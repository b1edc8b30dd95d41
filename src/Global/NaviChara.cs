/*
 * Drives a navigator character on screen: an image, a speech bubble, effect objects and a list of
 * lines shown one at a time with an optional voice. The image and bubble come from the inspector
 * or are created lazily as children on first access through _chara and _msg. Lines come from a
 * supplied list or from GameMgr for a place id, then are picked by index or at random, each pick
 * writing the bubble text and playing the voice on the "navi" key. LoadSerifData fills GameMgr's
 * line data from the installed master file.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameLib;

/// <summary>
/// ナビキャラ（立ち絵・吹き出し・台詞・演出）
/// </summary>
public class NaviChara : MonoBehaviour
{
	/// <summary>
	/// 演出の種類
	/// </summary>
	public enum EFFECT
	{
		EXP_UP,			// 経験値アップ
		FAVOR_UP,		// 好感度アップ
		RARITY_UP,		// レアリティアップ
		OTHER,			// その他
	}

	/// <summary>
	/// 台詞を出す場所
	/// </summary>
	public static class PLACE_ID
	{
		public const int OWNER_ROOM	= 101;		// オーナールーム
		public const int SHOP		= 102;		// ショップ
		public const int CHALLENGE	= 104;		// チャレンジ
		public const int FRIEND		= 105;		// フレンド
	}

	/// <summary>
	/// 立ち絵
	/// </summary>
	public class CharaImage : MonoBehaviour
	{
		private string		_face	= string.Empty;
		private TransUnit2D	_trans_unit	= null;

		/// <summary>
		/// 移動用
		/// </summary>
		public TransUnit2D _trans
		{
			get
			{
				if (_trans_unit == null)
				{
					_trans_unit = Common.Add_OR_GetComponent<TransUnit2D>(gameObject);
				}
				return _trans_unit;
			}
		}

		/// <summary>
		/// 表情を設定
		/// </summary>
		public void InitFace(string a_face)
		{
			_face = a_face;
		}

		/// <summary>
		/// 画像のキャッシュを消す
		/// </summary>
		public void ClearSpriteCache()
		{
			GetComponent<SpriteRenderer>().sprite = null;
		}

		/// <summary>
		/// 画像の中心からのずれ
		/// </summary>
		public Vector2 GetPivotOffset()
		{
			Sprite sprite = GetComponent<SpriteRenderer>().sprite;
			if (sprite == null || sprite.rect.width <= 0f)
			{
				return Vector2.zero;
			}
			Vector2 size = sprite.bounds.size;
			// Returns how far the sprite's center sits from its pivot in world units: for a
			// 200-pixel-wide sprite with pivot.x 50, the x part is bounds width × (0.5 − 0.25), a
			// quarter of the width to the right.
			return new Vector2(size.x * (0.5f - sprite.pivot.x / sprite.rect.width), size.y * (0.5f - sprite.pivot.y / sprite.rect.height));
		}

		/// <summary>
		/// 画像を画面（a_width x a_height ピクセル）に収める倍率
		/// </summary>
		public float GetScaleRate(float a_width, float a_height)
		{
			Sprite sprite = GetComponent<SpriteRenderer>().sprite;
			if (sprite == null || sprite.rect.width <= 0f || sprite.rect.height <= 0f)
			{
				return 1f;
			}
			// Takes the smaller ratio so both sides fit: a 400×800 sprite in a 640×1136 area gives
			// min(1.6, 1.42) = 1.42. A missing or zero-sized sprite gives 1.
			return Mathf.Min(a_width / sprite.rect.width, a_height / sprite.rect.height);
		}

		/// <summary>
		/// 跳ねる（a_pow の高さを a_time 秒で a_num 回）
		/// </summary>
		public void Jump(float a_pow, float a_time, int a_num)
		{
			StartCoroutine(JumpCoroutine(a_pow, a_time, a_num));
		}

		private IEnumerator JumpCoroutine(float a_pow, float a_time, int a_num)
		{
			// Each bounce follows a half sine from the start position, reaching a_pow at half of
			// a_time and falling back; the final reset to base_pos drops the small remainder left
			// by the last frame.
			Vector3 base_pos = transform.localPosition;
			for (int i = 0; i < a_num; ++i)
			{
				float time = 0f;
				while (time < a_time)
				{
					transform.localPosition = base_pos + new Vector3(0f, a_pow * Mathf.Sin(Mathf.PI * time / a_time), 0f);
					yield return null;
					time += Time.deltaTime;
				}
			}
			transform.localPosition = base_pos;
		}
	}

	/// <summary>
	/// 吹き出し
	/// </summary>
	public class Message : MonoBehaviour
	{
		public void SetMessage(string a_message)
		{
			TextUnit text = Common.Add_OR_GetComponent<TextUnit>(gameObject);
			text.SetText(a_message);
		}
	}

	public bool			is_tap	= true;		// タップで台詞を変えるか

	[SerializeField] private CharaImage		_chara_image	= null;		// 立ち絵
	[SerializeField] private Message		_message		= null;		// 吹き出し

	[SerializeField] private GameObject[]	_effect_obj	= null;		// 演出（EFFECTの順）

	private int					_chara_id		= -1;
	private int					_pose			= 0;
	private int					_costume		= 0;
	private List<SerifData>		_serif_list		= new List<SerifData>();
	private int					_serif_index	= 0;

	/// <summary>
	/// 立ち絵（無ければ子供に作る）
	/// </summary>
	public CharaImage _chara
	{
		get
		{
			if (_chara_image == null)
			{
				// Runs only when no image was assigned in the inspector; the created child is kept
				// in the serialized field so later reads reuse it.
				_chara_image = CreateChild<CharaImage>("chara");
			}
			return _chara_image;
		}
	}

	/// <summary>
	/// 吹き出し（無ければ子供に作る）
	/// </summary>
	public Message _msg
	{
		get
		{
			if (_message == null)
			{
				_message = CreateChild<Message>("message");
			}
			return _message;
		}
	}

	private T CreateChild<T>(string a_name) where T : Component
	{
		GameObject obj = new GameObject(a_name);
		obj.transform.SetParent(transform, false);
		return obj.AddComponent<T>();
	}

	//---------------------------------------------------------------------
	// キャラ
	//---------------------------------------------------------------------
	/// <summary>
	/// キャラを設定
	/// </summary>
	public void SetChara(int a_chara_id, int a_pose = 0, int a_costume = 0, StdChara.FACE a_face = StdChara.FACE.BASIC, bool a_dere = false, bool a_silhouette = false)
	{
		_chara_id = a_chara_id;
		_pose = a_pose;
		_costume = a_costume;
		_chara.InitFace(((int)a_face).ToString());
		ShowChara();
	}

	/// <summary>
	/// 所持キャラで設定（今の衣装）
	/// </summary>
	public void SetChara(StdChara.CharaData a_data, StdChara.FACE a_face = StdChara.FACE.BASIC, bool a_dere = false)
	{
		SetChara(a_data._chara_id, a_data._pose, a_data._costume, a_face, a_dere, false);
	}

	public int GetPose()
	{
		return _pose;
	}

	public int GetCostume()
	{
		return _costume;
	}

	public void ShowChara()
	{
		_chara.gameObject.SetActive(true);
	}

	public void HideChara()
	{
		_chara.gameObject.SetActive(false);
	}

	public void ShowWindow()
	{
		_msg.gameObject.SetActive(true);
	}

	public void HideWindow()
	{
		_msg.gameObject.SetActive(false);
	}

	//---------------------------------------------------------------------
	// 演出
	//---------------------------------------------------------------------
	/// <summary>
	/// 演出の表示・非表示
	/// </summary>
	public void SetEffect(EFFECT a_effect, bool a_active)
	{
		// Effects are indexed by the EFFECT value, so _effect_obj must be ordered like the enum;
		// an effect past the array's end is ignored.
		if (_effect_obj != null && (int)a_effect < _effect_obj.Length)
		{
			_effect_obj[(int)a_effect].SetActive(a_active);
		}
	}

	/// <summary>
	/// 全ての演出を止める
	/// </summary>
	public void StopEffectAll(bool a_active)
	{
		if (_effect_obj == null)
		{
			return;
		}
		foreach (GameObject obj in _effect_obj)
		{
			obj.SetActive(a_active);
		}
	}

	//---------------------------------------------------------------------
	// 台詞
	//---------------------------------------------------------------------
	/// <summary>
	/// 台詞の一覧を設定（a_chara_id が -1 ならナビの台詞、a_serif_list があればそれを使う）
	/// </summary>
	public void SetSerifForList(int a_place, int a_chara_id, List<SerifData> a_serif_list = null)
	{
		_serif_list.Clear();
		// The index goes back to zero on every call, and a supplied list is copied into
		// _serif_list, so later changes to the caller's list do not affect what is shown.
		_serif_index = 0;
		if (a_serif_list != null)
		{
			_serif_list.AddRange(a_serif_list);
			return;
		}
		// With no list given, lines come from GameMgr for the character and place; a null result
		// leaves the list empty, which makes UpdateComment do nothing.
		SerifData[] serif_ary = GameMgr.GetInstance().GetSerifData(a_chara_id, a_place, true);
		if (serif_ary != null)
		{
			_serif_list.AddRange(serif_ary);
		}
	}

	/// <summary>
	/// 台詞を進める（a_index が -1 なら無作為に選ぶ）
	/// </summary>
	public void UpdateComment(int a_index = -1)
	{
		if (_serif_list.Count <= 0)
		{
			return;
		}
		// Random.Range with int arguments excludes the upper bound, so the pick is a valid index;
		// a given index wraps, e.g. 7 with 5 lines picks 2.
		_serif_index = (a_index < 0) ? Random.Range(0, _serif_list.Count) : a_index % _serif_list.Count;
		SetCommentReaction(_serif_list[_serif_index]);
	}

	/// <summary>
	/// 台詞を吹き出しに出してボイスを鳴らす
	/// </summary>
	public void SetCommentReaction(SerifData a_serif)
	{
		if (a_serif == null)
		{
			return;
		}
		_msg.SetMessage(a_serif._serif);
		int voice_no;
		// The voice plays only when _voice parses as an integer, otherwise just the text is shown;
		// it uses the "navi" key that StopNaviVoice stops.
		if (int.TryParse(a_serif._voice, out voice_no))
		{
			AudioManager.PlayVoice(a_serif._chara_id, voice_no, "navi", true, null, _costume);
		}
	}

	/// <summary>
	/// ナビのボイスを止める
	/// </summary>
	public void StopNaviVoice()
	{
		AudioManager.StopSe("navi");
	}

	/// <summary>
	/// 台詞を出せるか（期間内か）。a_money_flg は課金条件の台詞か
	/// </summary>
	public static bool IsSerifCondition(SerifData a_serif, StdChara.CharaDataEx a_chara, ref bool a_money_flg)
	{
		a_money_flg = false;
		return a_serif.IsEffective();
	}

	/// <summary>
	/// 台詞データの読み込み（インストールした台詞マスタからキャラの台詞を GameMgr へ。ボイスは鳴らないので読む物はない）
	/// </summary>
	public static void LoadSerifData(MonoBehaviour a_mono, List<int> a_chara_id_list, int a_place = -1, bool a_load_voice = true)
	{
		int error_id;
		// The master file is read through TextUtil's decrypting loader; any nonzero error_id
		// returns without touching GameMgr's line data.
		string text = TextUtil.LoadTextFile_Cryptography(Common.GetLocalInstallFilePath("db/serif_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id);
		if (error_id != 0)
		{
			return;
		}
		Dictionary<string, object> serif_data = new Dictionary<string, object>();
		foreach (int chara_id in a_chara_id_list)
		{
			serif_data[chara_id.ToString()] = new Dictionary<string, object>();
		}
		foreach (KeyValuePair<string, object> row in Common.JsonData2DictionaryEx(LitJson.JsonMapper.ToObject(text)))
		{
			Dictionary<string, object> data = (Dictionary<string, object>)row.Value;
			string chara_id = data["chara_id"].ToString();
			// Rows are kept only for requested characters and, when a_place is not -1, only where
			// the place field's text equals a_place; each kept row is stored under its own key
			// inside its character's dictionary, and requested characters with no rows keep an
			// empty one.
			if (serif_data.ContainsKey(chara_id) && (a_place == -1 || data["place"].ToString() == a_place.ToString()))
			{
				((Dictionary<string, object>)serif_data[chara_id])[row.Key] = data;
			}
		}
		GameMgr.GetInstance().SetSerifData(serif_data);
	}

	public static bool IsLoadingSerifData()
	{
		return false;
	}

	/// <summary>
	/// 読み込んだ台詞のアセットを解放
	/// </summary>
	public static void ReleaseAssetSerifData()
	{
	}

	// タップで台詞を進める
	void OnMouseUpAsButton()
	{
		// Unity calls OnMouseUpAsButton when a press and release land on this object's collider;
		// with is_tap set, each tap shows a random line.
		if (is_tap)
		{
			UpdateComment(-1);
		}
	}
}
