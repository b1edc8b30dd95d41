/*
 * Configures one icon prefab for a character, item, gold, crystal or training menu entry and
 * toggles its overlays: frame, background, rarity, condition, injury, expedition, parameters and
 * count. Every SetIcon overload funnels into the base SetIcon, which picks the sprite by type,
 * hides the icon when none is found, hides the count and resets the frame; overloads then add
 * rarity, injury, expedition or count afterwards, so the order of those calls matters. Create
 * instantiates the prefab under a parent, and the layer methods set layer and sorting for the
 * whole object tree, with InitLayer restoring stored defaults.
 */
using UnityEngine;
using GameLib;

/// <summary>
/// キャラ・アイテム・お金などのアイコン（枠・背景・レアリティ・調子などの表示付き）
/// </summary>
public class ObjectIcon : MonoBehaviour
{
	/// <summary>アイコンの種類（キャラ・アイテム・お金・クリスタルはオブジェクトの種類と同じ値）</summary>
	public enum TYPE
	{
		/// <summary>
		/// The CHARA, ITEM, G and VC values match ObjectManager.OBJ_TYPE, which lets the object
		/// overload cast an object type straight to TYPE.
		/// </summary>
		CHARA = 1,
		ITEM = 2,
		G = 3,
		VC = 5,
		CHARA_ICON = 11,
		ITEM_ICON,
		CROWN_ICON,
		GOLDEN_CROWN_ICON,
	}

	/// <summary>アイコンの大きさ</summary>
	public enum SIZE
	{
		SIZE_76,
		SIZE_96,
		SIZE_120,
	}

	/// <summary>枠</summary>
	public enum FRAME
	{
		NONE,
		NORMAL,
		CAPTAIN,
		TOUCH,
		NOT_TOUCH,
	}

	/// <summary>デッキで表示するパラメータ</summary>
	public enum DECK_PARAM
	{
		NONE,
		RARITY,
		SHOOT,
		DRIBBLE,
		PASS,
		TECHNIC,
	}

	/// <summary>表示するパラメータ</summary>
	public enum PARAM
	{
		NONE,
	}

	/// <summary>王冠の種類</summary>
	public enum CROWN_TYPE
	{
		CROWN = 1,
	}

	/// <summary>お金のアイコンのアイテムID</summary>
	private const int ITEM_ID_G = 4;
	/// <summary>クリスタルのアイコンのアイテムID</summary>
	private const int ITEM_ID_VC = 1;

	[SerializeField] private SpriteRenderer _icon;			// アイコン画像
	[SerializeField] private SpriteRenderer _frame;			// 枠
	[SerializeField] private GameObject _back;				// 背景
	[SerializeField] private SpriteRenderer _rarity;		// レアリティ
	[SerializeField] private GameObject _condition;			// 調子
	[SerializeField] private GameObject _injury;			// 怪我
	[SerializeField] private GameObject _expedition;		// 遠征中
	[SerializeField] private GameObject _deck_param;		// デッキのパラメータ
	[SerializeField] private TextMesh _deck_param_text;		// デッキのパラメータの値
	[SerializeField] private GameObject _param;				// パラメータ
	[SerializeField] private TextMesh _num_text;			// 個数

	private TYPE _type;
	private SIZE _size;
	private int _id;
	private int _param1;
	private int _param2;
	private FRAME _frame_type;

	private string _init_layer = "Default";
	private string _init_sorting_layer = "Default";
	private int _init_base_sorting_order = 0;

	/* アイコン */

	/// <summary>
	/// アイコンを設定（キャラはa_param1:ポーズ a_param2:衣装、a_id=-1で空）
	/// </summary>
	public void SetIcon(TYPE a_type, SIZE a_size, int a_id = 0, int a_param1 = 0, int a_param2 = 0, FRAME a_frame = FRAME.NOT_TOUCH)
	{
		_type = a_type;
		_size = a_size;
		_id = a_id;
		_param1 = a_param1;
		_param2 = a_param2;

		Sprite sprite = null;
		switch (a_type)
		{
		case TYPE.CHARA:
		case TYPE.CHARA_ICON:
			// An id of -1 leaves the sprite null, so the icon image is hidden and only the frame
			// and other overlays remain.
			if (a_id != -1)
			{
				sprite = GameAssetMgr.GetInstance().Load2_chara_icon<Sprite>(a_id, a_param1, a_param2);
			}
			break;
		case TYPE.G:
			sprite = SpriteManager.SetSprite(Resource.GetPath(Resource.Type.Item, Resource.Kind.Icon, ITEM_ID_G));
			break;
		case TYPE.VC:
			sprite = SpriteManager.SetSprite(Resource.GetPath(Resource.Type.Item, Resource.Kind.Icon, ITEM_ID_VC));
			break;
		default:
			// ITEM, ITEM_ICON and the crown types all use a_id directly as the item icon id,
			// unlike G and VC, which use fixed ids.
			sprite = SpriteManager.SetSprite(Resource.GetPath(Resource.Type.Item, Resource.Kind.Icon, a_id));
			break;
		}
		_icon.sprite = sprite;
		_icon.gameObject.SetActive(sprite != null);
		// The count is always hidden here; only the object overload shows it again through SetNum
		// after this call.
		_num_text.gameObject.SetActive(false);
		SetFrame(a_frame, 0, 0);
	}

	/// <summary>
	/// 所持キャラのアイコン（a_rarity:レアリティも表示する）
	/// </summary>
	public void SetIcon(StdChara.CharaDataEx a_data, SIZE a_size, FRAME a_frame, bool a_rarity = false)
	{
		SetIcon(TYPE.CHARA_ICON, a_size, a_data._chara_id, a_data._pose, a_data._costume, a_frame);
		if (a_rarity)
		{
			// Rarity is shown only on request, while injury and expedition are always refreshed
			// from the character data.
			SetRarity(a_data._rarity, a_data._rank);
		}
		SetInjury(a_data.IsInjury());
		SetExpeditionActive(a_data._expedition_join != 0);
	}

	/// <summary>
	/// アイテムのアイコン
	/// </summary>
	public void SetIcon(ItemManager.ItemData a_data, SIZE a_size, FRAME a_frame)
	{
		SetIcon(TYPE.ITEM, a_size, a_data._item_id, 0, 0, a_frame);
	}

	/// <summary>
	/// オブジェクト（キャラ・アイテム・お金・クリスタル）のアイコン、個数も表示する
	/// </summary>
	public void SetIcon(ObjectManager.ObjectData a_data, SIZE a_size, FRAME a_frame)
	{
		if ((ObjectManager.OBJ_TYPE)a_data._type == ObjectManager.OBJ_TYPE.CHARA)
		{
			// A character object's id is split by StdChara.CharaFormat into chara id, pose and
			// costume; _extra, when not -1, is shown as rarity.
			var chara = StdChara.CharaFormat(a_data._id);
			SetIcon(TYPE.CHARA_ICON, a_size, chara["chara_id"], chara["pose"], chara["costume"], a_frame);
			if (a_data._extra != -1)
			{
				SetRarity(a_data._extra);
			}
		}
		else
		{
			SetIcon((TYPE)a_data._type, a_size, a_data._id, 0, 0, a_frame);
		}
		SetNum(a_data._num);
	}

	/// <summary>
	/// 特訓メニューのアイコン
	/// </summary>
	public void SetIconTraining(int a_menu, SIZE a_size, FRAME a_frame)
	{
		SetIcon(TYPE.ITEM_ICON, a_size, a_menu, 0, 0, a_frame);
	}

	/// <summary>
	/// 個数の表示
	/// </summary>
	private void SetNum(int a_num)
	{
		// The "#,0" format groups thousands, so 1500 shows as ×1,500; counts of 1 or less hide the
		// text.
		_num_text.text = "×" + a_num.ToString("#,0");
		_num_text.gameObject.SetActive(a_num > 1);
	}

	/* 枠・背景 */

	public void SetFrame(FRAME a_frame, int a_param1, int a_param2)
	{
		_frame_type = a_frame;
		_frame.gameObject.SetActive(a_frame != FRAME.NONE);
	}

	/// <summary>
	/// 背景（a_captain:キャプテン用）
	/// </summary>
	public void SetBack(bool a_captain, int a_chara_id)
	{
		// The background shows for the captain or for any slot holding a character id other than
		// -1.
		_back.SetActive(a_captain || a_chara_id != -1);
	}

	public void SetBackActive(bool a_active)
	{
		_back.SetActive(a_active);
	}

	/* レアリティ */

	/// <summary>
	/// レアリティ（-1で非表示）
	/// </summary>
	public void SetRarity(int a_rarity, int a_rank = 1)
	{
		if (a_rarity == -1)
		{
			HideRarity();
			return;
		}
		string[] path = Resource.GetPath(Resource.Type.CharaRarity, Resource.Kind.Small, (StdChara.RARITY)a_rarity, a_rank);
		_rarity.sprite = SpriteManager.SetSprite(path[0], path[1]);
		_rarity.gameObject.SetActive(true);
	}

	public void HideRarity()
	{
		_rarity.gameObject.SetActive(false);
	}

	/* 状態 */

	/// <summary>
	/// 調子の表示
	/// </summary>
	public void SetCondition(StdChara.CharaDataEx a_data)
	{
		_condition.SetActive(true);
		SetInjury(a_data.IsInjury());
	}

	public void HideCondition()
	{
		_condition.SetActive(false);
	}

	public void SetInjury(bool a_injury)
	{
		_injury.SetActive(a_injury);
	}

	public void SetExpeditionActive(bool a_active)
	{
		_expedition.SetActive(a_active);
	}

	/* パラメータ */

	public void SetDeckParamActive(bool a_active)
	{
		_deck_param.SetActive(a_active);
	}

	/// <summary>
	/// デッキのパラメータ（シュート～テクニック）の値を表示
	/// </summary>
	public void SetDeckParam(DECK_PARAM a_param, StdChara.CharaDataEx a_data)
	{
		// Maps DECK_PARAM onto StdChara's parameter indices by offset from SHOOT: SHOOT reads
		// PARAM_SHOOT, DRIBBLE the next index, PASS the one two after.
		int param_type = (int)StdChara.PARAM_TYPE.PARAM_SHOOT + (a_param - DECK_PARAM.SHOOT);
		_deck_param_text.text = a_data._param[param_type].ToString();
	}

	public void SetParamActive(bool a_active)
	{
		_param.SetActive(a_active);
	}

	public void SetParam(PARAM a_param, StdChara.CharaDataEx a_data)
	{
		_param.SetActive(a_param != PARAM.NONE);
	}

	/// <summary>
	/// アイコンのプレハブを a_parent の下に作る（レイヤーとソーティング順を設定）
	/// </summary>
	public static ObjectIcon Create(GameObject a_parent, string a_layer, int a_order)
	{
		// Loads Prefabs/Common/Icon from Resources, then resets local position and scale after
		// parenting so the icon sits at the parent's origin at unit scale.
		GameObject load_prefab = Instantiate(Resources.Load("Prefabs/Common/Icon")) as GameObject;
		load_prefab.transform.parent = a_parent.transform;
		load_prefab.transform.localPosition = Vector3.zero;
		load_prefab.transform.localScale = Vector3.one;
		ObjectIcon icon = load_prefab.GetComponent<ObjectIcon>();
		// New icons always use the "middle" sorting layer; the layer and order come from the
		// caller.
		icon.SetLayer(a_layer, "middle", a_order);
		return icon;
	}

	/* レイヤー */

	/// <summary>
	/// レイヤー・ソーティングレイヤー・ソーティング順を設定（子も含む）
	/// </summary>
	public void SetLayer(string a_layer, string a_sorting_layer, int a_order)
	{
		Common.SetLayer(gameObject, a_layer);
		SpriteManager.SetSortingLayer(gameObject, a_sorting_layer);
		SpriteManager.SetSortingOrder(gameObject, a_order);
	}

	public void SetInitLayer(string a_layer)
	{
		_init_layer = a_layer;
	}

	public void SetInitSortingLayer(string a_sorting_layer)
	{
		_init_sorting_layer = a_sorting_layer;
	}

	public void SetInitBaseSortingOrder(int a_order)
	{
		_init_base_sorting_order = a_order;
	}

	/// <summary>
	/// 初期レイヤーにする
	/// </summary>
	public void InitLayer()
	{
		// Falls back to "Default", "Default" and 0 unless the SetInit methods were called first.
		SetLayer(_init_layer, _init_sorting_layer, _init_base_sorting_order);
	}
}
