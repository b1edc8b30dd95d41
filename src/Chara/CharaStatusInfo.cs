/*
 * Fills a character status panel with the name, rarity label, level as "lv/max", next-level
 * experience, parameters, learned skills in slot order, and the visible info page. The uniform
 * figure is built on demand. LoadResource starts loading the uniform assets under a key, and each
 * SetParam call tries CreateSSP, which builds the figure only after that key has finished loading
 * and only if no figure exists yet. ReleaseSSP deletes the figure so that a later SetParam can
 * build it again.
 */
using UnityEngine;
using GameLib;

namespace Chara
{
	/// <summary>
	/// キャラステータスの情報欄（名前・レアリティ・レベル・経験値・パラメータ、ユニフォーム姿のSSP）
	/// </summary>
	public class CharaStatusInfo : MonoBehaviour
	{
		[SerializeField] private TextUnit _name_text;			// 名前
		[SerializeField] private TextUnit _rarity_text;			// レアリティ
		[SerializeField] private TextUnit _lv_text;				// レベル
		[SerializeField] private GameObject _obj_exp;			// 経験値欄（自分のキャラだけ）
		[SerializeField] private TextUnit _next_exp_text;		// 次のレベルまでの経験値
		[SerializeField] private TextUnit[] _param_text;		// パラメータ（StdChara.PARAM_TYPE順）
		[SerializeField] private GameObject[] _page;			// 情報のページ
		[SerializeField] private GameObject _ssp_view;			// SSPの表示先
		[SerializeField] private CharaStatusInfoSkillUnit[] _skill_slot;	// スキル枠（習得スキル順）

		public CharaStatusInfoSkillUnit[] skill_slot { get { return _skill_slot; } }

		private int _chara_id = -1;
		private int _uniform_id = -1;
		private string _asset_key;
		private SSPUnit _ssp = null;

		// ユニフォームのSSP（リソース）
		private const string SSP_PATH = "Prefabs/Chara/CharaStatusSSP";

		/// <summary>
		/// 初期化（a_is_mine:所持キャラとして経験値も出す）
		/// </summary>
		public void Init(int a_chara_id, string a_target_chara, bool a_is_mine)
		{
			_chara_id = a_chara_id;
			_obj_exp.SetActive(a_is_mine);
		}

		/// <summary>
		/// 表示の設定（a_index:表示するページ）
		/// </summary>
		public void SetParam(StdChara.CharaDataEx a_data, int a_index)
		{
			_name_text.SetText(a_data._name);
			StdChara.RARITY rarity = (StdChara.RARITY)a_data._rarity;
			// A rarity missing from RARITY_NAME shows as an empty string.
			_rarity_text.SetText(StdChara.RARITY_NAME.ContainsKey(rarity) ? StdChara.RARITY_NAME[rarity] : string.Empty);
			_lv_text.SetText(a_data._lv.ToString() + "/" + a_data._max_lv.ToString());
			_next_exp_text.SetText(StdChara.GetNextExp(a_data).ToString());
			// Stops at whichever is shorter, the text array or PARAM_MAX, so a short array simply
			// shows fewer parameters.
			for (int i = 0; i < _param_text.Length && i < (int)StdChara.PARAM_TYPE.PARAM_MAX; i++)
			{
				_param_text[i].SetText(a_data._param[i].ToString());
			}
			for (int i = 0; i < _page.Length; i++)
			{
				// Only the page at a_index is shown; an index outside the array hides every page.
				_page[i].SetActive(i == a_index);
			}
			for (int i = 0; i < _skill_slot.Length; i++)
			{
				// Slots beyond the number of learned skills are cleared with null; for example, 2
				// learned skills and 4 slots leave slots 2 and 3 empty.
				_skill_slot[i].SetParam(i < a_data._lern_skill.Count ? a_data._lern_skill[i] : null);
			}
			CreateSSP();
		}

		/// <summary>
		/// 習得スキルIDのスキル枠（無ければnull）
		/// </summary>
		public CharaStatusInfoSkillUnit GetSkillUnit_fromManId(int a_skill_man_id)
		{
			foreach (CharaStatusInfoSkillUnit unit in _skill_slot)
			{
				// A request for -1 never matches, so empty slots, which also hold -1, are never
				// returned.
				if (a_skill_man_id != -1 && unit.skill_man_id == a_skill_man_id) return unit;
			}
			return null;
		}

		/// <summary>
		/// ユニフォームのリソース読み込み開始
		/// </summary>
		public void LoadResource(int a_chara_id, int a_uniform_id, MonoBehaviour a_mono_behaviour, string a_ctrl_key)
		{
			_chara_id = a_chara_id;
			_uniform_id = a_uniform_id;
			_asset_key = a_ctrl_key;
			Singleton<GameAssetMgr>.GetInstance().StartLoadAsset_CharaUniform2(a_mono_behaviour, a_uniform_id, a_ctrl_key);
		}

		/// <summary>
		/// SSPの解放
		/// </summary>
		public void ReleaseSSP()
		{
			if (_ssp != null)
			{
				_ssp.Delete();
				_ssp = null;
			}
		}

		// ユニフォーム姿のSSPを作る（読み込み済みの時）
		private void CreateSSP()
		{
			GameAssetMgr asset_mgr = Singleton<GameAssetMgr>.GetInstance();
			// Does nothing while a figure already exists, when no uniform was set, or while the
			// assets under the key are still loading.
			if (_ssp != null || _uniform_id < 0 || !asset_mgr.IsEndLoadAsset(_asset_key))
			{
				return;
			}
			_ssp = new SSPUnit();
			_ssp.LoadFile_fromResourceObj(Resources.Load(SSP_PATH), true, _ssp_view);
			// Two textures are applied: uniform_00 goes to player_uf_00_00 and uniform_01 goes to
			// player_uf_00_01.
			for (int i = 0; i < 2; i++)
			{
				_ssp.SetTexture(string.Format("player_uf_{0:D2}_{1:D2}", 0, i), asset_mgr.Load2_chara_uniform2<Texture2D>(_uniform_id, string.Format("uniform_{0:D2}", i)));
			}
			_ssp.AnimationPlay(0, 0);
		}
	}
}
