/*
 * Fills one user ranking row from a parsed dictionary holding fan_point, ranking_no and
 * owner_name.
 */
using UnityEngine;
using System.Collections.Generic;
using Ranking ;

namespace Ranking
{
	public class UserRankingRow : MonoBehaviour
	{
		[SerializeField]
		private GameObject _name ;
		[SerializeField]
		private GameObject _fan_point ;
		[SerializeField]
		private GameObject _ranking_no ;

		void Start () {
		
		}
		
		void Update () {
		
		}
	
		/// <summary>
		/// A missing key throws from the dictionary indexer, and a null fan_point or ranking_no
		/// throws on ToString.
		/// </summary>
		public void SetData( Dictionary<string,object> row_data )
		{
			string fan_point = row_data["fan_point"].ToString() ;
			string ranking_no = row_data["ranking_no"].ToString();
			string name = "-";
			// A null owner name shows as "-".
			if (row_data["owner_name"] !=null) {
				name = row_data["owner_name"].ToString() ;
			}
			
			// A rank of "0" means no rank and shows as "-"; other values must parse as long before
			// formatting.
			if (ranking_no == "0") {
				ranking_no = "-";
			} else {
				ranking_no = Common.GetValueCommaStr( long.Parse(ranking_no) );
			}
			fan_point = Common.GetValueCommaStr( long.Parse(fan_point) );
			
			_name.GetComponent<TextUnit>().SetText( name,0,false);
			_fan_point.GetComponent<TextUnit>().SetText( fan_point ,0,false);
			_ranking_no.GetComponent<TextUnit>().SetText( ranking_no,0,false);
		}
	}
}
