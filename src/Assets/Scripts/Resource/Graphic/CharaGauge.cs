/*
 * Per-chara name and stamina gauge. CreateCharaGaugeObj instantiates the prefab, adds this
 * component and calls Startup. Startup finds the child objects, seeds the bar from the chara,
 * shows one position marker and sets the name. Update then moves the displayed bar value toward
 * _target_val, which SetGaugeVal_fromChara refreshes, and does nothing until Startup has finished.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LeagueGame2 {
public class CharaGauge : MonoBehaviour {

	// スタートアップ済み？
	bool _is_startup = false;
	
	// menuから来る
	protected LeagueGame2 _league;
	
	// 処理対象 = Name
	protected TextUnit _text;
	
	// 処理対象 = Stamina
	protected  SpriteUtil.BarSpriteRenderer _bar_sprite;
	
	/// <summary>
	/// _target_val is where the bar heads; Update moves _bar_sprite.Val toward it.
	/// </summary>
	protected int _target_val = 0;
	protected int _now_val = 0;

	// ポジションリスト
	protected Dictionary<POSITION_CATEGORY, GameObject> _pos_obj_map;

		
	/*==============================================================================================
	 * CharaGaugeを生成
	 *--------------------------------------------------
	 * @param
	 * @return CharaGaugeにアクセスするためのコンポーネント
	==============================================================================================*/
	public static GameObject CreateCharaGaugeObj(LeagueGame2 league, Chara chara, Sprite icon_sprite)
	{
		// Loads the prefab from a Resources folder path.
		GameObject obj_resource = Resources.Load ("League/PlayerNameStamina") as GameObject;
		GameObject chara_gauge_obj = GameObject.Instantiate (obj_resource) as GameObject;
		// The component is added at runtime, so Startup must run before Update does anything.
		CharaGauge cg = chara_gauge_obj.AddComponent<CharaGauge>();
		cg.Startup(league, chara, icon_sprite);
		return chara_gauge_obj;
	}
	
	/*==============================================================================================
	 * CharaGauge初期化
	 *--------------------------------------------------
	 * @param
	 * @return 
	==============================================================================================*/
	public void Startup(LeagueGame2 league, Chara chara, Sprite icon_sprite = null)
	{
		_league = league;
		
		_text = Common.GetFindGameObj_formPath(gameObject, "text_name").GetComponent<TextUnit>();
		GameObject sga = Common.GetFindGameObj_formPath(gameObject, "Staminagauge");
		if (sga != null) {
			// Reuses an existing BarSpriteRenderer or adds one.
			_bar_sprite = sga.GetComponent<SpriteUtil.BarSpriteRenderer>();
			if (_bar_sprite == null) {
				_bar_sprite = sga.AddComponent<SpriteUtil.BarSpriteRenderer>();
			}
		}
		if (chara != null) {
			// The bar starts at the chara's current stamina with no animation, and _target_val
			// matches it.
			_bar_sprite.MaxVal = chara.GetStaminaMax();
			_bar_sprite.Val = chara.GetStamina();
			_bar_sprite.UpdateSprite();
			_target_val = chara.GetStamina();
		}
		// Each position category maps to its marker child; all markers are hidden below, and then
		// SetPosition shows the one for this chara.
		_pos_obj_map = new Dictionary<POSITION_CATEGORY, GameObject>();
		_pos_obj_map.Add(POSITION_CATEGORY.FW, Common.GetFindGameObj_formPath(gameObject, "position/posi_fw"));
		_pos_obj_map.Add(POSITION_CATEGORY.MF, Common.GetFindGameObj_formPath(gameObject, "position/posi_mf"));
		_pos_obj_map.Add(POSITION_CATEGORY.DF, Common.GetFindGameObj_formPath(gameObject, "position/posi_df"));
		_pos_obj_map.Add(POSITION_CATEGORY.GK, Common.GetFindGameObj_formPath(gameObject, "position/posi_gk"));

		// Without an icon sprite, the face object is hidden instead.
		if (icon_sprite != null) {
			GameObject icon_obj = Common.GetFindGameObj_formPath(gameObject, "PlayerFace/Player_00");
			if (icon_obj != null) {
				SpriteRenderer sr = icon_obj.GetComponent<SpriteRenderer>();
				sr.sprite = icon_sprite;
			}
		} else {
			GameObject icon_obj = Common.GetFindGameObj_formPath(gameObject, "PlayerFace/Player_00");
			if (icon_obj != null) {
				icon_obj.SetActive(false);
			}
		}
		foreach (KeyValuePair<POSITION_CATEGORY, GameObject> kv in _pos_obj_map) {
			kv.Value.SetActive(false);
		}
		SetPosition(chara.GetPositionCategory());
		_text.SetText(chara.GetName());
		// Set last so Update skips frames until setup is complete.
		_is_startup = true;
	}

	// 値を更新
	public void SetGaugeVal_fromChara(Chara chara)
	{
		// Sets only the max and the target; Val itself changes in Update.
		_bar_sprite.MaxVal = chara.GetStaminaMax();
		_target_val = chara.GetStamina();
		_bar_sprite.UpdateSprite();
	}
	
	public void Update()
	{
		// 初期化されてなけりゃなんもないよ
		if (_is_startup == false) {
			return;
		}

		// 値更新
		if (_bar_sprite.Val < _target_val) {
			// Rises by one per frame but drops to the target at once: Val 40 with target 43 takes
			// three frames, while target 30 takes one.
			_bar_sprite.Val ++;
		} else if (_bar_sprite.Val > _target_val) {
			_bar_sprite.Val = _target_val;
		}
	}

	protected void SetPosition(POSITION_CATEGORY position_category)
	{
		GameObject tmp_pos_obj = null;
		// A category missing from the map shows no marker.
		if (_pos_obj_map.ContainsKey(position_category)) {
			tmp_pos_obj = _pos_obj_map[position_category];
		}
		if (tmp_pos_obj != null) {
			tmp_pos_obj.SetActive(true);
		}
	}

	public void SetActive(bool enable)
	{
		gameObject.SetActive(enable);
	}
}

}
