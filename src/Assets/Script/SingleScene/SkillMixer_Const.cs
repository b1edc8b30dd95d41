/*
 * Holds the skill mixer's data types. ExeMixData does the mix itself: callers add the skills to
 * consume with AddUseSkillId, then Mix sums their four passive parameters and sets the result
 * level to one above the highest input level. It then looks up master passive skills whose pattern
 * of positive parameters matches the strongest one or two parameter slots at that level. Reset
 * clears inputs and results between mixes, while GetResponseData and MixResultData carry the
 * values shown before and after a mix.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameData;
using GameLib;

namespace SkillMixer
{
	/// <summary>
	/// ミックス内部利用
	/// </summary>
	public class MixerSkillData
	{
		public int			_num;
		public SkillData	_skill_data = new SkillData();
	}

	/// <summary>
	/// ミックス取得情報
	/// </summary>
	class GetResponseData
	{
		public Int32 							_use_heart_num; 	//合成に必要なハート数
		public Int32 							_free_num; 	//無料残り回数
		public Dictionary<int, MixerSkillData>	_mixer_skill_dic;		// 表示スキルデータ
		public Dictionary<int, int>				_success_rate_dic;	// 成功獲得数表示率
		public Int32 							_success_rate_base; // ベース成功率

		/// <summary>
		/// The dictionaries start empty rather than null, so readers can enumerate them before
		/// anything is filled in.
		/// </summary>
		public GetResponseData() {
			_use_heart_num = 0;
			_free_num = 0;
			_mixer_skill_dic = new Dictionary<int, MixerSkillData>();
			_success_rate_dic = new Dictionary<int, int>();
			_success_rate_base = 0;
		}
	}

	/// <summary>
	/// ミックス処理内部情報
	/// </summary>
	class ExeMixData
	{
		public List<SkillData> 			_use_skill_data_list = new List<SkillData>();	// スキルデータ
		public List<SkillData> 			_get_skill_data_list = new List<SkillData>();
		public int						_get_skill_lv;									// 獲得スキルレベル
		public int						_success_rate;									// 成功確率

		/// <summary>
		/// 使用するスキルを追加する (外部から)
		/// </summary>
		/// <param name="skill_data">Skill data.</param>
		public void AddUseSkillId(SkillData skill_data)
		{
			_use_skill_data_list.Add(skill_data);
		}
		
		public void Reset()
		{
			// Only the lists are cleared here. _get_skill_lv and _success_rate keep their last
			// values until the next Mix.
			_use_skill_data_list.Clear();
			_get_skill_data_list.Clear();
		}
		
		
		/// <summary>
		/// スキル合成
		/// </summary>
		public void Mix()
		{
			// パラメータ計算
			int[] mix_skill_param = CalcTotalParam();

			// 結果の設定
			_get_skill_lv = CalcSkillLevel();
			// The order of these steps matters: the lookup inside CalcSkillData reads
			// _get_skill_lv, so the level has to be set first.
			_get_skill_data_list = CalcSkillData(mix_skill_param);
		}

		/// <summary>
		/// スキルの総レベル
		/// </summary>
		/// <returns>The total skill level.</returns>
		public int GetTotalSkillLevel()
		{
			int total_lv = 0;
			for(int i = 0 ; i < _use_skill_data_list.Count ; i++)
			{
				// Adds up the input levels: inputs at levels 2 and 3 give 5, and an empty list
				// gives 0.
				total_lv += _use_skill_data_list[i].PassiveData._skill_lv;
			}
			return total_lv;
		}
		
		/// <summary>
		/// スキルパラメータを計算する
		/// </summary>
		/// <returns>The total parameter.</returns>
		int[] CalcTotalParam()
		{
			// Each slot is that slot summed over all inputs; for example, {1,0,2,0} and {3,0,0,1}
			// give {4,0,2,1}.
			int[] mix_skill_param = new int[4];
			
			// 使用しているスキルを足す
			for(int i = 0 ; i < _use_skill_data_list.Count ; i++)
			{
				mix_skill_param[0] += _use_skill_data_list[i].PassiveData._param[0];
				mix_skill_param[1] += _use_skill_data_list[i].PassiveData._param[1];
				mix_skill_param[2] += _use_skill_data_list[i].PassiveData._param[2];
				mix_skill_param[3] += _use_skill_data_list[i].PassiveData._param[3];
			}
			return mix_skill_param;
		}
		
		/// <summary>
		/// 合成後のスキルレベルを計算する
		/// </summary>
		/// <returns>The skill level.</returns>
		int CalcSkillLevel()
		{
			int get_skill_lv = 0;
			
			for(int i = 0 ; i < _use_skill_data_list.Count ; i++)
			{
				// The result level is the highest input level plus one, so levels 2 and 3 give 4.
				// An empty list leaves the result at 0.
				if(get_skill_lv < _use_skill_data_list[i].PassiveData._skill_lv + 1)
				{
					get_skill_lv = _use_skill_data_list[i].PassiveData._skill_lv + 1;
				}
			}
			return get_skill_lv;
		}
		
		/// <summary>
		/// 獲得スキルデータを取得する
		/// </summary>
		/// <returns>The skill data.</returns>
		/// <param name="mix_skill_param">Mix skill parameter.</param>
		List<SkillData> CalcSkillData(int[] mix_skill_param)
		{
			// スキルの総取得出来るスキル
			List<SkillData> get_skill_data_list = new List<SkillData>();
			
			// 1位2位を探す
			int ax_param = 0;
			int bx_param = 0;
			// Finds the largest and second-largest positive totals. A tie for first puts that
			// value in both: {4,4,1,0} gives 4 and 4, while {5,3,3,0} gives 5 and 3. Totals of 0
			// or below are never picked, because both values start at 0.
			for(int i = 0 ; i < mix_skill_param.Length ; i++)
			{
				if(mix_skill_param[i] > ax_param)
				{
					bx_param = ax_param;
					ax_param = mix_skill_param[i];
				}
				else if(mix_skill_param[i] > bx_param)
				{
					bx_param = mix_skill_param[i];
				}
			}
			
			// 1位2位を獲得した要素
			List<int> ax_param_list = new List<int>();
			List<int> bx_param_list = new List<int>();

			// Collects every slot index holding each value. A value of zero collects no slots.
			for(int i = 0 ; i < mix_skill_param.Length ; i++)
			{
				if(ax_param != 0 && mix_skill_param[i] == ax_param)
				{
					ax_param_list.Add(i);
				}
				if(bx_param != 0 && mix_skill_param[i] == bx_param)
				{
					bx_param_list.Add(i);
				}
			}
			
			// もし値が同じだったら、片方は空にする
			if(ax_param_list.Count > 1){
				bx_param_list.Clear();
			}
			
			// There are three shapes of lookup. Tied leaders give every pair, so {2,2,2,0} looks
			// up slots 0+1, 0+2 and 1+2. A single leader with runners-up is paired with each of
			// them, so {5,3,3,0} gives 0+1 and 0+2. A lone positive slot is looked up alone.
			// Lookups that find nothing are skipped, so the result can be empty.
			for(int i = 0 ; i < ax_param_list.Count ; i++)
			{
				int ax_param_type = ax_param_list[i];
				if( ax_param_list.Count > 1 ){
					for(int j = i+1; j < ax_param_list.Count; j++){
						int bx_param_type = ax_param_list[j];
						bool[] is_set_param = new bool[]{false, false, false, false};
						is_set_param[ax_param_type] = true;
						is_set_param[bx_param_type] = true;
						SkillData skill_data = findSkillByParam(is_set_param, _get_skill_lv);
						if(skill_data == null)
						{
							continue;
						}
						get_skill_data_list.Add(skill_data);
					}
				}else if(bx_param_list.Count > 0){
					for(int j = 0; j < bx_param_list.Count; j++)
					{
						int bx_param_type = bx_param_list[j];
						bool[] is_set_param = new bool[]{false, false, false, false};
						is_set_param[ax_param_type] = true;
						is_set_param[bx_param_type] = true;
						SkillData skill_data = findSkillByParam(is_set_param, _get_skill_lv);
						if(skill_data == null)
						{
							continue;
						}
						get_skill_data_list.Add(skill_data);
					}
				}else{
					bool[] is_set_param = new bool[]{false, false, false, false};
					is_set_param[ax_param_type] = true;
					SkillData skill_data = findSkillByParam(is_set_param, _get_skill_lv);
					if(skill_data == null)
					{
						continue;
					}
					get_skill_data_list.Add(skill_data);
				}
			}

			return get_skill_data_list;
		}
		
		/// <summary>
		/// スキル情報からパラメータを探す
		/// </summary>
		/// <returns>The skill by parameter.</returns>
		SkillData findSkillByParam(bool[] is_set_param, int skill_lv)
		{
			// Returns the first passive master skill, in dictionary enumeration order, whose
			// positive parameters are exactly the flagged slots and whose level equals skill_lv. A
			// skill with an extra positive slot does not match. Returns null when no skill
			// matches.
			Dictionary<int, SkillData> master_skill_data_dic = GameMgr.GetInstance().GetSkillDataArray();
			foreach(var skill_master_data in master_skill_data_dic.Values)
			{
				if(!skill_master_data.IsPassive)
				{
					continue;
				}
				if((skill_master_data.PassiveData._param[0] > 0) == is_set_param[0] && 
				   (skill_master_data.PassiveData._param[1] > 0) == is_set_param[1] && 
				   (skill_master_data.PassiveData._param[2] > 0) == is_set_param[2] && 
				   (skill_master_data.PassiveData._param[3] > 0) == is_set_param[3] &&
				   skill_master_data.PassiveData._skill_lv == skill_lv)
				{
					return skill_master_data;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// ミックス結果情報
	/// </summary>
	class MixResultData
	{
		public SkillMixerDialogResult.SuccessState 		_success_state;
		public SkillData 								_skill_data;
		public int										_omake_item_id;		// おまけアイテムのID、無い場合は0
		public int										_omake_item_num;	// おまけアイテム数、無い場合は0
	}
}
