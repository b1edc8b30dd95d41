/*
 * Fills one character ranking row from a server dictionary with rank, icon, name, comma-formatted
 * fan points and the button's character id. Every key must be present and each numeric value
 * parseable, or SetData throws.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ranking
{
	/// <summary>
	/// キャラの球迷數排行榜の1行（順位・キャラ・名前・球迷數、押すとそのキャラを応援したオーナーの一覧へ）
	/// </summary>
	public class RankingCharaRow : MonoBehaviour
	{
		[SerializeField] private RankingCharaRank _rank;	// 順位
		[SerializeField] private ObjectIcon _icon;			// キャラアイコン
		[SerializeField] private TextUnit _name;			// キャラ名
		[SerializeField] private TextUnit _fan_point;		// 球迷數
		[SerializeField] private RankingCharaBtn _button;	// オーナーの一覧へ

		public void SetData(Dictionary<string, object> a_row_data)
		{
			int chara_id = int.Parse(a_row_data["chara_id"].ToString());
			_rank.SetRank(int.Parse(a_row_data["ranking_no"].ToString()));
			_icon.SetIcon(ObjectIcon.TYPE.CHARA_ICON, ObjectIcon.SIZE.SIZE_96, chara_id, 0, 0, ObjectIcon.FRAME.NOT_TOUCH);
			_name.SetText(a_row_data["name"].ToString());
			// Parsed as long so large totals fit before formatting.
			_fan_point.SetText(Common.GetValueCommaStr(long.Parse(a_row_data["fan_point"].ToString())));
			_button.SetCharaId(chara_id);
		}
	}
}
