/*
 * Shows a character detail popup with a status page and a skill page, filled from one
 * StdChara.CharaDataEx, and keeps its injury and condition countdowns current. OpenDetailWindow
 * stores the character and fills every widget through SetCharaDetailData. It then runs
 * LoadCoroutine on the caller's behaviour, which loads the character model if needed, picks the
 * page with ChangeDetailInfo and only then activates the window. While the window is active,
 * Update refreshes the injury countdown, or the condition countdown through updateCondition,
 * except in half-time mode, where the condition area stays hidden. Each window keeps a list of
 * loaded character ids and releases the oldest once the list grows past LOADED_CHARA_NUM.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SpriteUtil;
using GameLib;

namespace Team
{
	public class CharaDetailWindow : MonoBehaviour
	{
		/// <summary>
		/// NONE is only the starting value of _now_detail_type; ChangeDetailInfo has no case for
		/// it, so passing NONE leaves both pages as they are.
		/// </summary>
		public enum DETAIL_TYPE
		{
			NONE = -1,
			STATUS = 0,
			SKILL,
		}

		/// <summary>
		/// Assets are loaded and later released under ASSET_KEY + "_" + character id, so a change
		/// made through asset_key while assets are loaded also changes the key used to release
		/// them. The field is static, so the change applies to every window.
		/// </summary>
		private static string ASSET_KEY = "CharaDetailWindow";
		public static string asset_key { get { return ASSET_KEY; } set { ASSET_KEY = value; } }

		/// <summary>
		/// Written only by ChangeDetailInfo, and read only by the switch that follows that write.
		/// </summary>
		private DETAIL_TYPE _now_detail_type = DETAIL_TYPE.NONE;

		// 閉じるボタンを押したときに実行してほしい処理を登録する
		public delegate void DelegateFunc();
		protected DelegateFunc _close_action;

		[SerializeField] private GameObject _charaStatusSet;
		[SerializeField] private RarityEmblem _charaRarity;
		[SerializeField] private PresetName _charaNameSet;
		[SerializeField] private PresetParam _charaParam;
		[SerializeField] private GameObject _charaSkillSet;
		[SerializeField] private GameObject[] _charaSkillList;
		[SerializeField] private NaviChara _naviChara;
		[SerializeField] private GameObject _conditionSet;
		[SerializeField] private TextUnit _conditionTime;
		[SerializeField] private GameObject[] _obj_condition_max;
		[SerializeField] private TextUnit _text_stamina;
		[SerializeField] private SpriteUtil.BarSpriteRenderer _bar_stamina;
		[SerializeField] private TextUnit _text_favor;
		[SerializeField] private GameObject _injuryDetailObj;
		[SerializeField] private TextUnit _text_injury_time;
			
		/// <summary>
		/// Set only by OpenDetailWindow; Update dereferences it every frame, so the window must be
		/// opened through OpenDetailWindow before it becomes active.
		/// </summary>
		private StdChara.CharaDataEx _charaData;

		/// <summary>
		/// Cap for _loaded_chara, which holds ids in load order with the oldest at index 0. Adding
		/// a 31st id releases and removes the one at index 0.
		/// </summary>
		private readonly int LOADED_CHARA_NUM = 30;
		private List<string> _loaded_chara = new List<string>();

		/// <summary>
		/// True makes SetConditionStatus hide the condition area, and makes Update return without
		/// doing anything.
		/// </summary>
		private bool _isHalfTime;
		/// <summary>
		/// Set when the window opens on an injured character. updateCondition clears it on the
		/// first frame the injury is gone, swapping the injury panel back to the condition set.
		/// </summary>
		private bool _injuryFlg;
		/// <summary>
		/// Reset on each OpenDetailWindow; becomes true once condition reaches its maximum, after
		/// which updateCondition stops rewriting the countdown text.
		/// </summary>
		private bool _conditionCureFlg;

		/// <summary>
		/// Fills both pages, starts on the status page and binds every button. Within this window,
		/// the close handler is the only place that uses a_close_action.
		/// </summary>
		private void SetCharaDetailData(DelegateFunc a_close_action = null, bool is_half_time = false, int affiliation_position_index = -1)
		{
			_charaStatusSet.SetActive(true);
			_charaSkillSet.SetActive(false);

			_isHalfTime = is_half_time;

			CommonManager cmn_mgr = GameLib.GameMgr.GetInstance().GetActiveCommonMgr();
			string str = Application.loadedLevelName;

			// In half time the caller's position index is replaced, either by the
			// HarfTimeEditManager lookup (only when the active manager is exactly that type) or by
			// the index stored on the character. Outside half time the argument, default -1, is
			// used as given.
			if (is_half_time)
			{
				if (cmn_mgr.GetType() == typeof(HarfTimeEditManager))
				{
					affiliation_position_index = ((HarfTimeEditManager)cmn_mgr).GetAffiliationPositionIndex(_charaData.GetGlobalManId());
				}
				else
				{
					affiliation_position_index = _charaData._affiliation_position_index;	
				}
			}

			// 属性
			_charaRarity.SetRarity(_charaData);

			// 名前設定
			_charaNameSet.SetParam(_charaData);

			// 各パラメータ
			_charaParam.SetParam(_charaData, false, false, affiliation_position_index);

			// スタミナゲージ
			if (is_half_time)
			{
				int now_stamina = _charaData._stamina;
				// Half-time mode requires CommonManager.Instance to be a HarfTimeEditManager,
				// because this cast throws InvalidCastException otherwise.
				int max_stamina = ((HarfTimeEditManager)CommonManager.Instance).GetMaxStamina(_charaData.GetGlobalManId(), true);
				SetStaminaGauge(now_stamina, max_stamina);
			}

			// 仲良し度
			if (!_charaData.IsRental) {
				// Rental characters show a blank favor. Others read the appearance entry keyed
				// "0000", clamped to its maximum; for example, favor 120 with max 100 shows 100.
				StdChara.AppearanceData app_data = _charaData._appearance_data["0000"];
				int favor = app_data._favor;
				int max_favor = app_data._max_favor;
				favor = Mathf.Min(favor, max_favor);
				_text_favor.SetText(favor.ToString());
			} else {
				_text_favor.SetText(string.Empty);
			}

			// コンディションステータス(メイン出場前)
			SetConditionStatus();

			// 故障状態
			if (_charaData.GetInjury() != 0)
			{
				_injuryFlg = true;
				_conditionSet.SetActive(false);
				_text_injury_time.SetText(Common.GetTimeLeft(0, 1, _charaData.GetInjuryTime()));
				_injuryDetailObj.SetActive(true);
			}
			else
			{
				_injuryDetailObj.SetActive(false);
				// In half time the condition set stays as SetConditionStatus left it, which is
				// hidden.
				if (!_isHalfTime)
				{
					_conditionSet.SetActive(true);
				}
			}

			// スキルを表示するボタン
			GameObject btn_status = Common.GetFindGameObj_formPath(gameObject, "Confirm/StatusAndOwnerInfo(ステータスを表示)/btn_skill");
			ButtonAction btn = btn_status.GetComponent<ButtonAction>();
			if (btn)
			{
				btn.SetActionFunction(() => {
					ChangeDetailInfo(DETAIL_TYPE.SKILL);
				});
			}

			// キャラを表示するボタン
			if (Application.loadedLevelName == "team_edit")
			{
				GameObject btn_status_detail = Common.GetFindGameObj_formPath(gameObject, "Confirm/StatusAndOwnerInfo(ステータスを表示)/btn_chara");
				ButtonAction btn_detail = btn_status_detail.GetComponent<ButtonAction>();
				if (btn_detail)
				{
					btn_detail.SetActionFunction(() => {
						StdChara.LoadLevel(_charaData._man_id, Chara.CharaMenu.MENU.STATUS);
					});
				}
				GameObject btn_skill_detail = Common.GetFindGameObj_formPath(gameObject, "Confirm/SkillListAndCloth(スキルを表示)/btn_skill_set");
				ButtonAction btn_detail_skill = btn_skill_detail.GetComponent<ButtonAction>();
				if (btn_detail_skill)
				{
					btn_detail_skill.SetActionFunction(() => {
						StdChara.LoadLevel(_charaData._man_id, Chara.CharaMenu.MENU.SKILL);
					});
				}
			}

			// マスターデータ取得
			StdChara.AppearanceData appearance_data = GameLib.GameMgr.GetInstance().GetAppearanceData(_charaData._chara_id, _charaData._pose, _charaData._costume);
			// skill_data comes from the current appearance's skill id and is null for a skill not
			// yet learned; appearance_data supplies the costume name.
			SkillData skill_data = GameLib.GameMgr.GetInstance().GetSkillData(_charaData._now_appearance_data._skill_id);

            GameObject skill_and_cloth = Common.GetFindGameObj_formPath(gameObject, "Confirm/StatusAndOwnerInfo(ステータスを表示)/skill_and_cloth");

			// 衣装名	
			TextUnit text_clothname = Common.GetFindGameObj(skill_and_cloth, "_dytext_clothName").GetComponent<TextUnit>();
			text_clothname.SetText(appearance_data._name);

			// スキルデータ
			// 0:シグニチャースキル
			// 1:ビーナススキル
			// 2-7:取得スキル
			for (int i = 0; i < _charaSkillList.Length; i++)
			{
				TextUnit skill_name = Common.GetFindGameObj(_charaSkillList[i], "_dytext_skill_name").GetComponent<TextUnit>();
				TextUnit skill_cost = Common.GetFindGameObj(_charaSkillList[i], "_dytext_skill_cost").GetComponent<TextUnit>();
				SkillRarityEmblem skill_emblem = Common.GetFindGameObj(_charaSkillList[i], "skill_rarity_emblem").GetComponent<SkillRarityEmblem>();

				_charaSkillList[i].SetActive(true);
				switch(i)
				{
				case 0:
					// 未修得スキルの場合、null
					if (skill_data != null)
					{
						// Binds the skill to this character before its emblem, name and cost are
						// read.
						skill_data.SetCharaData(_charaData);
						skill_emblem.gameObject.SetActive(true);
						skill_emblem.SetType(skill_data, true, SkillRarityEmblem.ICON_TYPE.SMALL);
						skill_name.SetText(skill_data._skill_name);
						skill_cost.gameObject.SetActive(false);
						if (skill_data.IsActive)
						{
							skill_cost.gameObject.SetActive(true);
							skill_cost.SetText(skill_data.ActiveData.GetCostStr());
						}
					}
					else
					{
						skill_name.SetText(string.Empty);
						skill_cost.gameObject.SetActive(false);
						skill_emblem.gameObject.SetActive(false);
					}
					break;
				case 1:
					if (_charaData._venus_skill != null)
					{
						_charaData._venus_skill.SetCharaData(_charaData);
						skill_emblem.gameObject.SetActive(true);
						skill_emblem.SetType(_charaData._venus_skill, true, SkillRarityEmblem.ICON_TYPE.SMALL);
						skill_name.SetText(_charaData._venus_skill._skill_name);
						skill_cost.gameObject.SetActive(false);
						if (_charaData._venus_skill.IsActive)
						{
							skill_cost.gameObject.SetActive(true);
							skill_cost.SetText(_charaData._venus_skill.ActiveData.GetCostStr());
						}
					}
					else
					{
						skill_name.SetText(string.Empty);
						skill_cost.gameObject.SetActive(false);
						skill_emblem.gameObject.SetActive(false);
					}
					break;
				case 2: case 3: case 4: case 5: case 6: case 7:

					// This test catches an index past the end of the list. With 3 learned skills,
					// slots 2 to 4 show skills 0 to 2 and slots 5 to 7 are blanked.
					if (i-2 > _charaData._lern_skill.Count -1)
					{
						skill_name.SetText(string.Empty);
						skill_cost.gameObject.SetActive(false);
						skill_emblem.gameObject.SetActive(false);
					}
					else
					{
						SkillData _data = _charaData._lern_skill[i-2];
						_data.SetCharaData(_charaData);
						// A learned entry with skill id -1 is blanked like a missing one.
						if (_data._skill_id == -1)
						{
							skill_name.SetText(string.Empty);
							skill_cost.gameObject.SetActive(false);
							skill_emblem.gameObject.SetActive(false);
						}
						else
						{
							skill_emblem.gameObject.SetActive(true);
							skill_emblem.SetType(_data, true, SkillRarityEmblem.ICON_TYPE.SMALL);
							skill_name.SetText(_data._skill_name);
							skill_cost.gameObject.SetActive(false);
							if (_data.IsActive)
							{
								skill_cost.gameObject.SetActive(true);
								skill_cost.SetText(_data.ActiveData.GetCostStr());
							}
						}
					}
					break;
				}
			}

			// ステータスを表示するボタン
			GameObject btn_detail_status = Common.GetFindGameObj_formPath(gameObject, "Confirm/SkillListAndCloth(スキルを表示)/btn_status");
			ButtonAction btn_status_2 = btn_detail_status.GetComponent<ButtonAction>();
			if (btn_status_2)
			{
				btn_status_2.SetActionFunction(() => {
					ChangeDetailInfo(DETAIL_TYPE.STATUS);
				});
			}

			// ステータスを閉じるボタン
			GameObject btn_close = Common.GetFindGameObj_formPath(gameObject, "Confirm/Close");
			ButtonAction btn_close_status = btn_close.GetComponent<ButtonAction>();
			if (btn_close_status)
			{
				// The caller's callback runs first, and the window is hidden after it.
				btn_close_status.SetActionFunction(() => {
					if (a_close_action != null)
					{
						a_close_action();
					}
					CloseDetailWindow();
				});
			}
		}

		/// <summary>
		/// Either widget may be unassigned. The text shows only the current value, while the bar
		/// gets both value and maximum and is redrawn horizontally.
		/// </summary>
		public void SetStaminaGauge(int a_now, int a_max)
		{
			if (_text_stamina != null)
			{
				_text_stamina.SetText(a_now.ToString());
			}
			if (_bar_stamina != null)
			{
				_bar_stamina.Val = a_now;
				_bar_stamina.MaxVal =  a_max;
				_bar_stamina.Dir = BarSpriteRenderer.DIR.HORIZONTAL;
				_bar_stamina.UpdateSprite();
			}
		}

		/// <summary>
		/// Only toggles the two page roots; the content was filled earlier by SetCharaDetailData.
		/// </summary>
		public void ChangeDetailInfo(DETAIL_TYPE a_detail_type)
		{
			_now_detail_type = a_detail_type;

			switch(_now_detail_type)
			{
			case DETAIL_TYPE.STATUS:
				_charaStatusSet.SetActive(true);
				_charaSkillSet.SetActive(false);
				break;

			case DETAIL_TYPE.SKILL:
				_charaStatusSet.SetActive(false);
				_charaSkillSet.SetActive(true);
				break;
			}
		}

		/// <summary>
		/// コンディションステータス(メイン出場前)
		/// キャラクター詳細ウィンドウのコンディションステータス更新処理。
		/// デフォルトで更新
		/// </summary>
		public void SetConditionStatus()
		{
			// Half time hides the condition set and its background, if found, and returns before
			// any condition is read.
			if(_isHalfTime)
			{
				_conditionSet.SetActive(false);

				GameObject obj_base = Common.GetFindGameObj_formPath(gameObject, "Confirm/StatusAndOwnerInfo(ステータスを表示)/front_condition_back");
				if(obj_base != null)
				{
					obj_base.SetActive(false);
				}

				return;
			}

			// コンディションステータスの設定
			int cur_time	= _charaData.GetCondition();
			int max_time	= int.Parse(GameLib.Def.GetConstData(GameLib.Def.MAX_CHARA_CONDITION_TIME));
			int border_time = int.Parse(GameLib.Def.GetConstData(GameLib.Def.CHARA_CONDITION_BORDER_ZERO));

			// All tier icons are hidden first and then at most one is shown: GOLD uses index 0,
			// down to RED at index 5. A matched tier therefore needs at least six entries in
			// _obj_condition_max, and any other tier shows no icon.
			StdChara.CONDITION condition = StdChara.GetCondition(_charaData.GetCondition());

			// 表示を非表示
			foreach(GameObject obj in _obj_condition_max)
			{
				obj.SetActive(false);
			}

			// スプライト置き換え
			switch(condition)
			{
			case StdChara.CONDITION.RED:
				_obj_condition_max[5].SetActive(true);
				break;
			case StdChara.CONDITION.ORANGE:
				_obj_condition_max[4].SetActive(true);
				break;
			case StdChara.CONDITION.YELLOW:
				_obj_condition_max[3].SetActive(true);
				break;
			case StdChara.CONDITION.NORMAL:
				_obj_condition_max[2].SetActive(true);
				break;
			case StdChara.CONDITION.SILVER:
				_obj_condition_max[1].SetActive(true);
				break;
			case StdChara.CONDITION.GOLD:
				_obj_condition_max[0].SetActive(true);
				break;
			default :
				break;
			}

			// 文字の置き換え
			if (_isHalfTime)
			{
				SetActiveConditionTimeText(false);
			}
		}
		public void SetActiveConditionTimeText(bool active)
		{
			// Toggles the "text_allcuretime" object, when it exists, together with _conditionTime.
			GameObject text_time2 = Common.GetFindGameObj_formPath(gameObject, "Confirm/StatusAndOwnerInfo(ステータスを表示)/condition_status/text_allcuretime");
			if(text_time2 != null)
			{
				text_time2.SetActive(active);
			}
			_conditionTime.gameObject.SetActive(active);
		}
		public void SetActiveCondition(bool a_active)
		{
			_conditionSet.SetActive(a_active);
		}
		public void SetActiveInjury(bool a_active)
		{
			_injuryDetailObj.SetActive(a_active);
		}

		// detail window data
		public void OpenDetailWindow(MonoBehaviour a_mono_behaviour, StdChara.CharaDataEx a_chara_data, DETAIL_TYPE a_detail_type, int affi_pos = -1, DelegateFunc a_close_action = null, bool is_half_time = false)
		{
			_charaData = a_chara_data;
			_conditionCureFlg = false;
			SetActiveConditionTimeText(true);
			SetCharaDetailData(a_close_action, is_half_time, affi_pos);

			a_mono_behaviour.StartCoroutine(LoadCoroutine(a_mono_behaviour, a_detail_type, a_close_action, is_half_time));
		}
		/// <summary>
		/// Only hides the window; loaded character assets stay listed in _loaded_chara for reuse.
		/// </summary>
		public void CloseDetailWindow()
		{
			gameObject.SetActive(false);
		}

		void Update()
		{
			if (_isHalfTime) { return; }

			// An injured character shows its injury countdown; otherwise the condition countdown
			// runs.
			if (_charaData.GetInjury() != 0)
			{
				_text_injury_time.SetText(Common.GetTimeLeft(0, 1, _charaData.GetInjuryTime()));
			}
			else
			{
				updateCondition();
			}
		}
		/// <summary>
		/// The constants are parsed from strings on every call. When max_time - cur_time &lt;= 0
		/// (for example, cur 100 and max 100), the time text is hidden and a fixed word is written
		/// into "text_time" under _objBarCondition once. Otherwise the countdown text is rebuilt
		/// from the condition time and recovery interval.
		/// </summary>
		private void updateCondition()
		{
			int cur_time	= _charaData.GetCondition();
			int max_time	= int.Parse(GameLib.Def.GetConstData(GameLib.Def.MAX_CHARA_CONDITION_TIME));
			int border_time = int.Parse(GameLib.Def.GetConstData(GameLib.Def.CHARA_CONDITION_BORDER_ZERO));
			int recovery	= int.Parse(GameLib.Def.GetConstData(GameLib.Def.REC_CHARA_CONDITION_INTERVAL));

			if (!_conditionCureFlg)
			{
				if(max_time - cur_time <= 0)
				{
					SetActiveConditionTimeText(false);
					_conditionCureFlg = true;
					GameObject text_to_recovery = Common.GetFindGameObj_formPath(_objBarCondition, "text_time");
					if(text_to_recovery)
					{
						TextUnit text = text_to_recovery.GetComponent<TextUnit>();
						text.SetText2("痊癒");
					}
				}
				else
				{
					_conditionTime.SetText(Common.GetTimeLeft(cur_time, max_time, _charaData.GetConditionTime(), recovery, "0:00"));
				}
			}

			// The true branch runs on the first frame after an injury ends, while this window
			// stays open.
			if(_injuryFlg)
			{
				_injuryDetailObj.SetActive(false);
				_conditionSet.SetActive(true);
				_injuryFlg = false;
			}
		}
		/// <summary>
		/// Root searched for the "text_time" child when condition becomes full.
		/// </summary>
		[SerializeField] private GameObject _objBarCondition;
		[SerializeField] private SpriteUtil.BarSpriteRenderer _bar_condition;
		/// <summary>
		/// Starts with the model hidden and the indicator shown for an id not yet loaded. It polls
		/// IsLoading_Chara once per frame, records the id and evicts the oldest id past the cap.
		/// The model and window are shown only after a frame has passed since SetChara, and
		/// ChangeDetailInfo runs before the window is activated.
		/// </summary>
		private IEnumerator LoadCoroutine(MonoBehaviour a_mono_behabiour, DETAIL_TYPE a_detail_type, DelegateFunc a_close_action = null, bool is_half_time = false)
		{
			string id = StdChara.CharaFormat(_charaData._chara_id, _charaData._pose, _charaData._costume);			
			if (!_loaded_chara.Contains(id))
			{
				_naviChara.gameObject.SetActive(false);

				// アセット／キャラデータロード
				GameLib.GameMgr.GetInstance().StartIndicatorPanel();
				Singleton<GameLib.GameAssetMgr>.GetInstance().StartLoadAsset_Chara(a_mono_behabiour, _charaData._chara_id, _charaData._pose, _charaData._costume, ASSET_KEY + "_" + id);
				while (GameLib.GameMgr.GetInstance().IsLoading_Chara())
				{
					yield return 0;
				}

				// 規定数を超えたものを削除
				_loaded_chara.Add(id);
				if(_loaded_chara.Count > LOADED_CHARA_NUM)
				{
					// リストで要素が0のもの
					Singleton<GameLib.GameAssetMgr>.GetInstance().ReleaseAsset(ASSET_KEY+ "_" + _loaded_chara[0], false);
					// Requires the id from StdChara.CharaFormat to be all digits, because
					// int.Parse throws FormatException otherwise.
					GameLib.GameMgr.GetInstance().ReleaseChara(int.Parse(_loaded_chara[0]));
					_loaded_chara.RemoveAt(0);
				}

				_naviChara.SetChara(_charaData);
				yield return 0;

				_naviChara.gameObject.SetActive(true);
				GameLib.GameMgr.GetInstance().EndIndicatorPanel();
			}
			else
			{
				_naviChara.SetChara(_charaData);
				yield return 0;
			}

			ChangeDetailInfo(a_detail_type);
			gameObject.SetActive(true);
		}
	}
}
