/// <summary>
/// 遠征（VIP）レベルごとの基本データ（遠征できる人数、必要な課金額、ショップの更新回数、報酬など）
/// </summary>
public class ExpeditionBaseInfo
{
	public int lv { get; set; }						// 遠征（VIP）レベル
	public int member_num { get; set; }				// 遠征できる人数
	public int boost_param { get; set; }			// 能力の上昇
	public int need_use_charge { get; set; }		// このレベルに必要な累計課金額
	public int goods_update_limit { get; set; }		// ショップの商品更新回数
	public int common_update_limit { get; set; }	// 共通の更新回数
	public int common_reset_use_num { get; set; }	// 共通の更新に使うハート
	public int need_time { get; set; }				// 遠征の時間
	public int reward_exp { get; set; }				// 遠征の報酬経験値
	public string reward_item { get; set; }			// 遠征の報酬アイテム
	public string lv_up_reward_item { get; set; }	// レベルアップの報酬アイテム
}
