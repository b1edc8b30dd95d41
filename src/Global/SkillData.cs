/*
 * Holds one skill row from master data, built from a string-keyed dictionary on top of the
 * SkillDataActive fields that the base constructor fills. The category number decides which view
 * applies: active, passive or sub-passive. A sub-passive skill also builds a SkillDataSubPassive
 * from its skill id. A character can be attached afterwards to check whether the skill's rarity
 * allows its use.
 */
using System.Collections.Generic;
using LeagueGame2;
using GameLib;

/// <summary>
/// スキルデータ(アクティブ・パッシブ・サブパッシブ)
/// </summary>
public class SkillData : SkillDataActive {
	/// <summary>
	/// スキル分類
	/// </summary>
	public enum CATEGORY {
		ACTIVE = 0,
		PASSIVE,
		SUB_PASSIVE,
	};

	public int _skill_category;					// CATEGORY
	public int _item_id;						// スキルアイテムID
	public int _skill_rarity;
	public int _skill_lv = 1;
	public string _skill_text = string.Empty;
	/// <summary>
	/// Keys are positions in PARAM_KEY (0 shoot, 1 dribble, 2 pass, 3 technic), not the names
	/// themselves.
	/// </summary>
	public Dictionary<int, int> _param = new Dictionary<int, int>();	// パッシブで上がるパラメータ
	public int _man_id = -1;					// 習得スキルID
	public int _lern_rarity = -1;				// 習得枠が開くレアリティ
	public StdChara.CharaDataEx _chara_data;	// 表示するキャラ
	protected SkillDataSubPassive _sub_passive_data;

	static readonly string[] PARAM_KEY = {"shoot", "dribble", "pass", "technic"};

	public SkillData() {
	}

	public SkillData(Dictionary<string, object> a_src) : base(a_src) {
		// Each key is optional, and a missing one keeps the field default, such as level 1 or
		// empty text. A present value that is not an integer makes int.Parse throw.
		if(a_src.ContainsKey("skill_category")) _skill_category = int.Parse(a_src["skill_category"].ToString());
		if(a_src.ContainsKey("item_id")) _item_id = int.Parse(a_src["item_id"].ToString());
		if(a_src.ContainsKey("skill_rarity")) _skill_rarity = int.Parse(a_src["skill_rarity"].ToString());
		if(a_src.ContainsKey("skill_lv")) _skill_lv = int.Parse(a_src["skill_lv"].ToString());
		if(a_src.ContainsKey("skill_text")) _skill_text = a_src["skill_text"].ToString();
		for(int i = 0; i < PARAM_KEY.Length; ++i) {
			// Each of the four parameters gets an entry, 0 when absent, so GetParamSum adds four
			// values for a row built this way.
			_param[i] = a_src.ContainsKey(PARAM_KEY[i]) ? int.Parse(a_src[PARAM_KEY[i]].ToString()) : 0;
		}
		// Must run after _skill_category is read, because IsSubPassive depends on it. Other
		// categories leave SubPassiveData null.
		if(IsSubPassive) {
			_sub_passive_data = new SkillDataSubPassive(_skill_id);
		}
	}

	/// <summary>
	/// マスタの1行から
	/// </summary>
	public static SkillData CreateSkillData(Dictionary<string, object> a_src) {
		return new SkillData(a_src);
	}

	public bool IsActive		{ get { return _skill_category == (int)CATEGORY.ACTIVE; } }
	public bool IsPassive		{ get { return _skill_category == (int)CATEGORY.PASSIVE; } }
	public bool IsSubPassive	{ get { return _skill_category == (int)CATEGORY.SUB_PASSIVE; } }

	/// <summary>
	/// The active and passive views both return this same object; only the sub-passive view is a
	/// separate object.
	/// </summary>
	public SkillDataActive ActiveData		{ get { return this; } }
	public SkillData PassiveData			{ get { return this; } }
	public SkillDataSubPassive SubPassiveData	{ get { return _sub_passive_data; } }

	/// <summary>
	/// キャラが使えるか(キャラのレアリティ以下)
	/// </summary>
	public bool IsUse {
		// With no character set, every skill counts as usable. Otherwise a skill of rarity 3 is
		// usable only by a character of rarity 3 or more.
		get { return _chara_data == null || _skill_rarity <= _chara_data._rarity; }
	}

	public void SetCharaData(StdChara.CharaDataEx a_chara_data) {
		_chara_data = a_chara_data;
	}

	/// <summary>
	/// パッシブで上がるパラメータの合計
	/// </summary>
	public int GetParamSum() {
		int sum = 0;
		foreach(int val in _param.Values) {
			sum += val;
		}
		return sum;
	}

	public SkillData Clone() {
		// Makes a shallow copy, so the clone shares the _param dictionary, the character data and
		// the sub-passive data with the original.
		return (SkillData)MemberwiseClone();
	}
}
