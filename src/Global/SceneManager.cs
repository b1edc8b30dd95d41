/// <summary>
/// シーンをまたいで渡す値（スカウトで最初に見せるセット、白鳥スカウトのセットと回数、掲示板のキャラ）
/// </summary>
public class SceneManager
{
	public int _scout_init_id = -1;						// スカウト画面で最初に見せるセットID（-1:前回のセット）
	public Gacha.GachaData _shiratori_scout_data;		// 白鳥スカウトのセット
	public int _shiratori_scout_count;					// 白鳥スカウトを引いた回数
	public int _vividboard_chara_id = -1;				// 掲示板で見せるキャラID
	public int _vividboard_index;						// 掲示板の最初の書き込み

	/// <summary>
	/// Sets the character and the starting post together; until this is called,
	/// _vividboard_chara_id stays -1 and _vividboard_index 0.
	/// </summary>
	public void SetCharaVividBoardId(int a_chara_id, int a_index)
	{
		_vividboard_chara_id = a_chara_id;
		_vividboard_index = a_index;
	}
}
