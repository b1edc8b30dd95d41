/*
 * Switches between tabs found among direct children named Tab followed by a number, where TabN
 * maps to index N-1. Start gives each such child without a ButtonAction a button that calls
 * ChangeTab. ChangeTab shows each tab's On or Off child and activates only the matching page.
 */
using UnityEngine;

/// <summary>
/// タブの切り替え（子の"Tab1"～の"On"/"Off"を切り替える）
/// </summary>
public class TabControl : MonoBehaviour
{
	private int _tab_index = 0;

	/// <summary>
	/// タブごとに切り替えるページ（インスペクタで設定）
	/// </summary>
	[SerializeField]
	private GameObject[] _page_list = new GameObject[0];

	void Start()
	{
		// ボタンの無い子の"Tab1"～は、押すとそのタブにする
		foreach (Transform tab in transform)
		{
			int no;
			// A name like Tab2 parses to 2 and becomes index 1. A name such as TabA fails TryParse
			// and is left alone.
			if (tab.name.StartsWith("Tab") && int.TryParse(tab.name.Substring(3), out no) && tab.GetComponents<ButtonAction>().Length == 0)
			{
				// Declared inside the loop so each lambda captures its own index rather than the
				// last one.
				int index = no - 1;
				ButtonAction button = tab.gameObject.AddComponent<ButtonAction>();
				button.SetDecisionState(ButtonAction.State.NONE);
				button.SetActionFunction(() => ChangeTab(index));
			}
		}
	}

	/// <summary>
	/// 選択中のタブ番号
	/// </summary>
	public int getTabIndex()
	{
		return _tab_index;
	}

	/// <summary>
	/// タブを切り替える
	/// </summary>
	public void ChangeTab(int a_index)
	{
		_tab_index = a_index;
		foreach (Transform tab in transform)
		{
			int no;
			if (!tab.name.StartsWith("Tab") || !int.TryParse(tab.name.Substring(3), out no))
			{
				continue;
			}
			bool select = (no - 1 == a_index);
			Transform on = tab.Find("On");
			Transform off = tab.Find("Off");
			if (on != null) on.gameObject.SetActive(select);
			if (off != null) off.gameObject.SetActive(!select);
		}
		// Pages are matched by array position, so _page_list[0] goes with Tab1. An index outside
		// the array leaves every page hidden.
		for (int i = 0; i < _page_list.Length; i++)
		{
			_page_list[i].SetActive(i == a_index);
		}
	}
}
