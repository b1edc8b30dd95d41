/*
 * Keeps one vote entry per character id, so calling Set again for the same id overwrites that
 * entry's ticket id and count instead of adding a second one; GetWebData joins every entry's
 * string into one request value.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RankingVote
{
	class MultiVoteCharaData{
		private Dictionary< int, VoteCharaData > vote_chara_list;

		public MultiVoteCharaData(){
			vote_chara_list = new Dictionary< int, VoteCharaData >();
		}

		public void Set(int in_chara_id = 0, int in_ticket_id = 0, int in_ticket_num = 0 ){
			if(!vote_chara_list.ContainsKey(in_chara_id))
				vote_chara_list.Add(in_chara_id, new VoteCharaData());

			vote_chara_list[in_chara_id].chara_id	= in_chara_id;
			vote_chara_list[in_chara_id].ticket_id	= in_ticket_id;
			vote_chara_list[in_chara_id].ticket_num	= in_ticket_num;
		}



		public string GetWebData()
		{
			string ret = string.Empty;
			
			// Entries are joined in dictionary enumeration order with no separator, so (5,2,3) and
			// (7,2,1) give "|5,2,3||7,2,1|", and an empty list gives an empty string.
			foreach(VoteCharaData box in vote_chara_list.Values)
			{
				ret += box.GetWebData();
			}
			
			return ret;
		}

		public Dictionary<int, VoteCharaData> GetData(){
			return vote_chara_list;
		}

		public void Reset(){
			vote_chara_list.Clear();
		}
	}
}
