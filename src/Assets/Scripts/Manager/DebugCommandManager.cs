/*
 * Builds a paged debug menu. Numbered page entries switch which DebugPage is active, and previous
 * and next buttons step through the pages with wraparound. Two more buttons fade to the title or
 * debug_chara scenes. The current page index is static, so it survives leaving and re-entering
 * this scene.
 */
using UnityEngine;
using DebugCom;

namespace DebugCom {
	// 何かのテスト用のコマンドを実行できる画面
public class DebugCommandManager : CommonManager {

	public static int		_now_page_index = 0;

	[SerializeField]
	DebugPage[]				_debugPageAry;

	[SerializeField]
	DebugInputButton		_back_btn;
		
	[SerializeField]
	DebugInputButton		_chara_debug_btn;
		
	[SerializeField]
	DebugInputButton[]		_page_btn;

	void Update()
	{
		base.Update();

		// The shared GUIScaler is re-initialised every frame after the base update.
		SingletonMonoBehaviour<GUIScaler>.Instance.Init(1138,640,false);
	}

	// use this for initialization
	public override void InitScene()  {
		
		int x = 640;
		int y = 480;

		SingletonMonoBehaviour<GUIScaler>.Instance.Init(1138,640,false);

		for (int i = 0; i < _debugPageAry.Length; i++) {
			DebugPage p = _debugPageAry[i];
			// The local names are crossed here: y feeds setX, so page entries run rightward from
			// 480 in steps of 120 at a fixed y of 640.
			p.setX(y);
			p.setY(x);
			string labelText = string.Format("{0:D2}",(i+1));
			p.SetLabel(labelText);
			p.Init();
			y += 120;

			if (i == _now_page_index ){
				_debugPageAry[i].SetPageActive(true);
			} else {
				_debugPageAry[i].SetPageActive(false);
			}

			_debugPageAry[i].SetAction((btn)=>{
				for (int j = 0; j < _debugPageAry.Length; j++) {
					// Buttons pass themselves to the action, so the clicked page is found by
					// reference.
					if (btn == _debugPageAry[j]) {
						_now_page_index = j;
						_debugPageAry[j].SetPageActive(true);
					} else {
						_debugPageAry[j].SetPageActive(false);
					}
				}
			});
		}

		_back_btn.setX(0);
		_back_btn.setY(530);
		_back_btn.SetAction((btn)=>{
			SingletonMonoBehaviour2<FadeManager>.GetInstance().LoadLevel("title",0.2f,-0.2f);
		});

		_chara_debug_btn.setX(550);
		_chara_debug_btn.setY(530);
		_chara_debug_btn.SetAction((btn)=>{
			SingletonMonoBehaviour2<FadeManager>.GetInstance().LoadLevel("debug_chara",0.2f,-0.2f);
		});

		_page_btn[0].setX(300);
		_page_btn[0].setY(530);
		_page_btn[0].SetAction((btn)=>{
			// With three pages, previous from index 0 wraps to 2.
			_now_page_index = _now_page_index <= 0 ? _debugPageAry.Length - 1 : _now_page_index - 1;
			for (int j = 0; j < _debugPageAry.Length; j++) {
				if (_now_page_index == j) {
					_debugPageAry[j].gameObject.SetActive(true);
				}
				_debugPageAry[j].SetPageActive(_now_page_index == j);
			}
		});

		_page_btn[1].setX(440);
		_page_btn[1].setY(530);
		_page_btn[1].SetAction((btn)=>{
			// Next from the last index wraps to 0.
			_now_page_index = _now_page_index >= _debugPageAry.Length - 1 ? 0 : _now_page_index + 1;
			for (int j = 0; j < _debugPageAry.Length; j++) {
				if (_now_page_index == j) {
					_debugPageAry[j].gameObject.SetActive(true);
				}
				_debugPageAry[j].SetPageActive(_now_page_index == j);
			}
		});
    }
}

} // DebugCom
