/*
 * Shows asset download progress from InstallMgr as a stretched gauge and percent text, refreshed
 * every frame once Initialize has set the display type.
 */
using UnityEngine;
using GameLib;

/// <summary>
/// ダウンロードの進捗表示
/// </summary>
public class Progress : MonoBehaviour
{
	/// <summary>
	/// 表示の種類
	/// </summary>
	public enum eType
	{
		GAUGE,		// ゲージと割合
	}

	[SerializeField] private Transform	_gauge;		// ゲージ（横に伸ばす）
	[SerializeField] private TextUnit	_text;		// 割合の文字

	private bool	_is_init	= false;
	private eType	_type;

	/// <summary>
	/// 表示開始
	/// </summary>
	public void Initialize(eType a_type)
	{
		_type = a_type;
		_is_init = true;
		UpdateDisp();
	}

	void Update()
	{
		if (_is_init)
		{
			UpdateDisp();
		}
	}

	// インストールの進み具合を表示
	private void UpdateDisp()
	{
		InstallMgr inst_mgr = SingletonMonoBehaviour2<InstallMgr>.GetInstance();
		float rate = 1f;
		// With no files to download the rate stays 1, so the bar is full and there is no division
		// by zero; 3 of 12 files done gives 0.25, a quarter-width gauge and 25%.
		if (0 < inst_mgr.GetDownloadFileNum)
		{
			rate = Mathf.Clamp01((float)inst_mgr.GetEndDownLoadFileNum / inst_mgr.GetDownloadFileNum);
		}

		switch (_type)
		{
		case eType.GAUGE:
			_gauge.localScale = new Vector3(rate, 1f, 1f);
			_text.SetText("ダウンロード中 " + (int)(rate * 100f) + "%");
			break;
		}
	}
}
