using UnityEngine;

/// <summary>
/// フッターバー（戻るボタンとメニューボタン）
/// </summary>
public class FooterBar : MonoBehaviour
{
	[SerializeField] protected ButtonAction	_button_return	= null;		// 戻るボタン
	[SerializeField] protected ButtonAction	_button_menu	= null;		// メニューボタン
}
