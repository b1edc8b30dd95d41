/*
 * Orders a player's mixer skills for display and returns their item ids in the chosen order.
 * SortData keeps only entries whose item id resolves through ItemManager to a CHARA_SKILL item,
 * and records each kept entry by item id so the comparers can reach its type, parameter sum and
 * count. It sorts the resolved item data with one comparer per SORT mode. It then copies the
 * sorted item ids into an array. SORT_NAME supplies a display label for each mode, NONE included.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SkillMixer
{
	// スキルの並べ方
	public static class SkillMixerSort
	{
		/// <summary>
		/// Each ascending mode has an even value and its descending partner is that value plus one;
		/// NONE is -1 and sorts by effect only.
		/// </summary>
		public enum SORT
		{
			NONE		= -1,
			TYPE_ASC  	= 0,
			TYPE_DESC 	= 1,

			VAL_ASC		= 2,
			VAL_DESC	= 3,

			NAME_ASC	= 4,
			NAME_DESC	= 5,

			NUM_ASC		= 6,
			NUM_DESC 	= 7,
		}

		// 並べ方選択用string
		public static Dictionary<SkillMixerSort.SORT, string> SORT_NAME = new Dictionary<SkillMixerSort.SORT, string>
		{
			{SORT.NONE, 	"無"	},
			{SORT.TYPE_ASC, "種類[▲]"},
			{SORT.TYPE_DESC,"種類[▼]"},
			{SORT.VAL_ASC,  "威力[▲]"},
			{SORT.VAL_DESC, "威力[▼]"},
			{SORT.NAME_ASC, "名字[▲]"},
			{SORT.NAME_DESC,"名字[▼]"},
			{SORT.NUM_ASC,  "所持數[▲]"},
			{SORT.NUM_DESC, "所持數[▼]"},
		};

		/// <summary>
		/// Returns item ids in display order, or an empty array when no entry survives filtering; a
		/// SORT value with no matching case leaves the list in filtered input order.
		/// </summary>
		public static int[] SortData( SkillMixerSort.SORT a_sort, List<MixerSkillData> a_mixer_skill_data_list )
		{
			List<ItemManager.ItemData> l_data = new List<ItemManager.ItemData>();

			// Lets the comparers look up the mixer entry for an item id, since the sorted list
			// holds item data rather than mixer entries.
			Dictionary<int, MixerSkillData> mixer_skill_data = new Dictionary<int, MixerSkillData>();

			for( int i = 0; i < a_mixer_skill_data_list.Count; i++ )
			{
				MixerSkillData l_skill_date = a_mixer_skill_data_list[i];
				
				ItemManager.ItemData l_item_data = ItemManager.GetItemData( l_skill_date._skill_data._item_id );

				// Entries whose item id is unknown or not a character skill are dropped from the
				// result entirely.
				if( l_item_data == null )
				{
					continue;
				}

				if( l_item_data._item_category != ItemManager.CATEGORY.CHARA_SKILL )
				{
					continue;
				}

				// Dictionary.Add throws if two kept entries share an item id, so the input must
				// hold each skill once.
				mixer_skill_data.Add( l_skill_date._skill_data._item_id, l_skill_date );

				l_data.Add( l_item_data );
			}

			// With nothing kept, control skips the sort and falls through to the empty array.
			if( l_data.Count > 0 )
			{
				switch ( a_sort )
				{
					case SORT.NONE:
						// Every mode's tie-break is this same ascending _effect difference, even
						// in the descending modes.
						l_data.Sort( delegate(ItemManager.ItemData a, ItemManager.ItemData b) { return ( a._effect - b._effect ); } );
						break;

					case SORT.NAME_ASC:
						l_data.Sort( delegate(ItemManager.ItemData a, ItemManager.ItemData b) 
						            {
							 			// string.Compare here is culture-sensitive; equal names
							 			// fall back to _effect.
							 			int flag = string.Compare( a._item_name, b._item_name );

											if( flag != 0 )
											{
												return flag;
											}

											return ( a._effect - b._effect );
						            } );
						break;

					case SORT.NAME_DESC:
						l_data.Sort( delegate(ItemManager.ItemData a, ItemManager.ItemData b) 
					            {
									// Swapping the arguments reverses name order, while ties still
									// use ascending _effect.
									int flag = string.Compare( b._item_name, a._item_name );
											
									if( flag != 0 )
									{
										return flag;
									}

									return ( a._effect - b._effect );
					            } );
						break;

					case SORT.TYPE_ASC:
						l_data.Sort( delegate(ItemManager.ItemData a, ItemManager.ItemData b) 
					            {
									int val_a = (int)mixer_skill_data[a._item_id]._skill_data.PassiveData._skill_type;
									int val_b = (int)mixer_skill_data[b._item_id]._skill_data.PassiveData._skill_type;
								
									int tVal = val_a - val_b;

									// Comparing the sign of the difference orders lower skill
									// types first.
									if( tVal > 0 )	
									{
										 return 1;
									}
									else if( tVal < 0 )
									{
										return -1;
									}
								
									return ( a._effect - b._effect );
					            } );
						break;
					
					case SORT.TYPE_DESC:
						l_data.Sort( delegate(ItemManager.ItemData a, ItemManager.ItemData b) 
					            {
									int val_a = (int)mixer_skill_data[a._item_id]._skill_data.PassiveData._skill_type;
									int val_b = (int)mixer_skill_data[b._item_id]._skill_data.PassiveData._skill_type;
											
									int tVal = val_a - val_b;
											
									// Signs are flipped so higher skill types come first.
									if( tVal > 0 )	
									{
										return -1;
									}
									else if( tVal < 0 )
									{
										return 1;
									}
											
									return ( a._effect - b._effect );
					            } );
						break;

					case SORT.VAL_ASC:
						l_data.Sort( delegate(ItemManager.ItemData a, ItemManager.ItemData b) 
					            {
									// Power is the passive data's parameter sum cast to int.
									int val_a = (int)mixer_skill_data[a._item_id]._skill_data.PassiveData.GetParamSum();
									int val_b = (int)mixer_skill_data[b._item_id]._skill_data.PassiveData.GetParamSum();
								
									int tVal = val_a - val_b;
								
									if( tVal > 0 )	
									{
										 return 1;
									}
									else if( tVal < 0 )
									{
										return -1;
									}
								
									return ( a._effect - b._effect );
					            } );
						break;
					
					case SORT.VAL_DESC:
						l_data.Sort( delegate(ItemManager.ItemData a, ItemManager.ItemData b) 
					            {
									int val_a = (int)mixer_skill_data[a._item_id]._skill_data.PassiveData.GetParamSum();
									int val_b = (int)mixer_skill_data[b._item_id]._skill_data.PassiveData.GetParamSum();
											
									int tVal = val_a - val_b;
											
									if( tVal > 0 )	
									{
										return -1;
									}
									else if( tVal < 0 )
									{
										return 1;
									}
											
									return ( a._effect - b._effect );
					            } );
						break;

					case SORT.NUM_ASC:
						l_data.Sort( delegate(ItemManager.ItemData a, ItemManager.ItemData b) 
					            {
									int val_a = (int)mixer_skill_data[a._item_id]._num;
									int val_b = (int)mixer_skill_data[b._item_id]._num;
								
									// The difference is reversed and so are the returned signs,
									// which nets to ascending: counts 3 and 5 give tVal 2,
									// returning -1, so 3 comes first.
									int tVal = val_b - val_a;
								
									if( tVal > 0 )	
									{
										return -1;
									}
									else if( tVal < 0 )
									{
										return 1;
									}
								
									return ( a._effect - b._effect );
					            } );
						break;
						
					case SORT.NUM_DESC:
						l_data.Sort( delegate(ItemManager.ItemData a, ItemManager.ItemData b) 
					            {
									int val_a = (int)mixer_skill_data[a._item_id]._num;
									int val_b = (int)mixer_skill_data[b._item_id]._num;
											
									int tVal = val_a - val_b;
											
									// A larger count returns -1, putting it first.
									if( tVal > 0 )	
									{
										return -1;
									}
									else if( tVal < 0 )
									{
										return 1;
									}
											
									return ( a._effect - b._effect );
					            } );
						break;
				}

				// Only item ids leave the method; callers map them back to entries themselves.
				int[] l_ret = new int[l_data.Count];

				for( int i = 0; i < l_ret.Length; i++ )
				{
					l_ret[i] = l_data[i]._item_id;
				}

				return l_ret;
			}

			return new int[0];
		}
	}
}
