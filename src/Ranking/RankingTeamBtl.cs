/*
 * Asks the server for the team battle ranking when InitStart is called. On success it builds one
 * row per team in the scroll list and shows the player's team and points. isCompleteLoad becomes
 * true only at the end of Success, so callers poll it to know the screen is filled.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ranking
{
	/// <summary>
	/// チーム対抗戦のランキング（チームごとの順位と得点、自分のチームと得点）
	/// </summary>
	public class RankingTeamBtl : SingletonMonoBehaviour<RankingTeamBtl>
	{
		[SerializeField] private ScrollControlList _scroll_list;	// チームのリスト
		[SerializeField] private GameObject _parent;				// 行の親
		[SerializeField] private TextUnit _my_team_name;			// 自分のチーム
		[SerializeField] private TextUnit _my_team_point;			// 自分が稼いだ得点

		private HttpLoader _http_loader = new HttpLoader();
		private bool _complete_load_flg = false;

		public void InitStart()
		{
			// Cleared on every start, so a repeated load is waited for again.
			_complete_load_flg = false;
			_http_loader.Startup();
			_http_loader.AddRequest("get_ranking_team_btl", Common.GetWebServerURL("web/ranking_team_btl/get_ranking_team_btl.php"), new Dictionary<string, object>(), HttpRequest2.SIMPLE_MODE.NONE, true);
			_http_loader.SetCmpCallback(Success);
			_http_loader.StartRequest();
		}

		public bool isCompleteLoad()
		{
			return _complete_load_flg;
		}

		/// <summary>
		/// チームの行と自分のチームを出す
		/// </summary>
		private void Success(HttpLoader a_http_loader)
		{
			Dictionary<string, object> res_dict = a_http_loader.GetResponceData("get_ranking_team_btl");
			Dictionary<string, object> team_ranking_data = (Dictionary<string, object>)res_dict["team_ranking_data"];
			// Teams are read by the keys "0" up to Count-1, so the server dictionary must use
			// consecutive string indices.
			for (int i = 0; i < team_ranking_data.Count; i++) {
				Dictionary<string, object> team = (Dictionary<string, object>)team_ranking_data[i.ToString()];
				GameObject obj = Instantiate(Resources.Load("Prefabs/Ranking/TeamBtlRankingRow")) as GameObject;
				// The row is set up using the current count as its index before AddNum adds it.
				_scroll_list.SetObjectParam(ref obj, _scroll_list.GetNum());
				_scroll_list.AddNum(obj);
				obj.transform.parent = _parent.transform;
				Common.SetFindTextVal(obj, "_dytext_ranking_no", team["ranking_no"].ToString());
				Common.SetFindTextVal(obj, "_dytext_team_name", team["team_name"].ToString());
				Common.SetFindTextVal(obj, "_dytext_team_point", Common.GetValueCommaStr(long.Parse(team["team_point"].ToString())));
			}
			Dictionary<string, object> my_data = (Dictionary<string, object>)res_dict["my_data"];
			_my_team_name.SetText(my_data["team_name"].ToString());
			_my_team_point.SetText(Common.GetValueCommaStr(long.Parse(my_data["team_point"].ToString())));
			_complete_load_flg = true;
		}
	}
}
