/*
 * A tutorial step that ends either on a tap or after a set number of frames, and can dim the
 * screen and show a navigation message. Setup copies the step settings, switches the plane's
 * collider and renderer on or off, and creates the navi object before configuring it.
 */
using UnityEngine;

public class TutorialNormalPlane : TutorialPlane {
	[SerializeField]
	private Vector2 _naviPos = new Vector2();
	[SerializeField]
	private bool _isNaviShow = false;
	[SerializeField]
	private bool _isNaviRight = false;
	[SerializeField]
	private bool _isLongMsgBack = false;
	[SerializeField]
	private string _naviMsg = string.Empty;
	private GameObject _naviMsgObj;
    private int _naviId;

	[SerializeField]
	private int _waitFrame = 0;
	private int _frameCounter;
	private bool _isScreenTap;

	private void Init() {
		if (_naviMsgObj == null) {
			_naviMsgObj = Instantiate(Resources.Load("Prefabs/Tutorial/tutorial_nav")) as GameObject;
			_naviMsgObj.transform.SetParent(transform);
		}
	}

	public void Setup(bool isScreenTap, bool isDark, int waitFrame, Vector2 naviPos, bool isNaviShow, bool isNaviRight, bool isLongMsgBack, string msg, int navi_id) {
		_naviPos = naviPos;
		_isNaviShow = isNaviShow;
		_isNaviRight = isNaviRight;
		_isLongMsgBack = isLongMsgBack;
		_naviMsg = msg;
        _naviId = navi_id;
		_isScreenTap = isScreenTap;

		GameObject plane = Common.GetFindGameObj(gameObject, "plane");
		BoxCollider2D col = plane.GetComponent<BoxCollider2D>();
		// The collider is what lets OnMouseDown fire, so taps end the step only while it is
		// enabled.
		col.enabled = _isScreenTap;
		MeshRenderer mesh = plane.GetComponent<MeshRenderer>();
		mesh.enabled = isDark;
		_waitFrame = waitFrame;

		Setup();
	}

	private void Setup() {
		Init();
		IsEnd = false;
		_frameCounter = 0;

		if (_isNaviShow) {
			_naviMsgObj.SetActive(true);
			_naviMsgObj.GetComponent<TutorialNavi>().Setup(_naviPos, _isNaviRight, _isLongMsgBack, _naviMsg, _naviId);
		} else {
			_naviMsgObj.SetActive(false);
		}
	}

	private void OnMouseDown() {
		if (_isScreenTap) {
			IsEnd = true;
		}
	}

	public override void UpdateTutorial() {
		// Steps that wait for a tap never end by time. Otherwise IsEnd is set once the counter
		// reaches _waitFrame: with 3, the fourth call ends the step, and with 0, the first call
		// does.
		if (_isScreenTap) {
			return;
		}
		if (_frameCounter >= _waitFrame) {
			IsEnd = true;
		}
		++_frameCounter;
	}
}
