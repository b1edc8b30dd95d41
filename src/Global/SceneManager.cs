/// <summary>
/// シーンをまたいで渡す値（スカウトで最初に見せるセット、白鳥スカウトのセットと回数）
/// </summary>
public class SceneManager
{
	public int _scout_init_id = -1;						// スカウト画面で最初に見せるセットID（-1:前回のセット）
	public Gacha.GachaData _shiratori_scout_data;		// 白鳥スカウトのセット
	public int _shiratori_scout_count;					// 白鳥スカウトを引いた回数
}
