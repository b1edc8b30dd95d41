/*
 * Holds one character's vote (character id, ticket id, ticket count), all zero when constructed;
 * GetWebData renders it as "|id,ticket,count|", e.g. "|12,3,5|".
 */
using UnityEngine;

namespace RankingVote
{
	class VoteCharaData{
		public int chara_id;
		public int ticket_id;
		public int ticket_num;
		
		public VoteCharaData(){
			chara_id = 0;
			ticket_id = 0;
			ticket_num = 0;
		}

		public string GetWebData()
		{
			string ret = "|";
	
			ret += chara_id.ToString()+",";
			ret += ticket_id.ToString()+",";
			ret += ticket_num.ToString();

			ret += "|";

			return ret;
		}
		
	}

}
