/*
 * One tutorial step that places a circle or plane prefab on a focus point and optionally shows an
 * arrow and a navigator message. It ends when the focused button is pressed or, in screen-tap
 * mode, on any tap. Setup with arguments stores the parameters and rebuilds. The parameterless
 * Setup finds the collider under the focus point through the other cameras and uses its bounds as
 * the hole rect, or else uses _focusPos and _sizeWH. It then sets the CollisionObject child up
 * either as a full-screen tap area or as an OutSideCollider around that rect. _planeCamera is
 * static and shared by all instances, and TutorialMain.SetData must set it before Setup runs.
 * Update repeats the parameterless Setup every fifth frame.
 */
using UnityEngine;

public class TutorialFocusPlane : TutorialPlane {

	private static Camera _planeCamera;
	public static Camera PlaneCamera { set { _planeCamera = value;} }
	
	[SerializeField]
	private Vector2 _focusPos = new Vector2();
	[SerializeField]
	private Vector2 _sizeWH = new Vector2(1f, 1f);
	[SerializeField]
	private bool _isCircle;

	[SerializeField]
	private bool _isScreenTapNext;
	
	[SerializeField]
	private bool _isShowArrow;
	
	[SerializeField]
	private Vector2 _naviPos = new Vector2();
	[SerializeField]
	private bool _isLongMsgBack;
	[SerializeField]
	private bool _isNaviShow;
	[SerializeField]
	private bool _isNaviRight;
	[SerializeField]
	private string _naviMsg = string.Empty;
	private int _naviId;
	
	/// <summary>
	/// Virtual screen in world units centred on the origin: 640/100 = 6.4 high and 1138/100 = 11.38
	/// wide.
	/// </summary>
	private const float VIRTUAL_SCREEN_H = 640 / 100f;
	private const float VIRTUAL_SCREEN_W = 1138 / 100f;

	private GameObject _arrowObj;
	private GameObject _arrowObj2;
	private GameObject _naviMsgObj;
	private GameObject _obj;
	private int _arrowType = -1;

	/// <summary>
	/// A 12 x 7 box on the TutorialSprite layer at z -9.9. Setup with arguments enables it, and
	/// Update disables it at the next refresh.
	/// </summary>
	private BoxCollider2D _block_collider;



	/// <summary>
	/// Frame counter that cycles 0, 1, 2, 3, 4. A refresh happens each time it reaches 4.
	/// </summary>
	private int _cnt;

	//===============================================================
	//===============================================================
	void Awake()
	{
		Init();
	}

	//===============================================================
	//===============================================================
	void Init()
	{
		// Each child object is created only while its field is null, so the calls from Awake and
		// from every Setup create nothing new.
		if(_arrowObj == null)
		{
			_arrowObj = Instantiate(Resources.Load("Prefabs/Tutorial/arrow")) as GameObject;
			_arrowObj.transform.parent = transform;
		}
		if(_arrowObj2 == null)
		{
			_arrowObj2 = Instantiate(Resources.Load("Prefabs/Tutorial/arrow_finger")) as GameObject;
			_arrowObj2.transform.parent = transform;
		}
		
		if(_naviMsgObj == null)
		{
			_naviMsgObj = Instantiate(Resources.Load("Prefabs/Tutorial/tutorial_nav")) as GameObject;
			_naviMsgObj.transform.parent = transform;
		}
		
		if (_block_collider == null){
			GameObject block_obj = new GameObject("block");
			Common.SetLayer(block_obj, "TutorialSprite", null);
			block_obj.transform.parent = gameObject.transform;
			block_obj.transform.position = new Vector3(0f, 0f, -9.9f);
			_block_collider = Common.Add_OR_GetComponent<BoxCollider2D>(block_obj);
			_block_collider.size = new Vector2(12f, 7f);
			_block_collider.offset = Vector2.zero;
			_block_collider.enabled = false;
		}

	}
	
	// Update is called once per frame
	void Update () 
	{
		// Repeats the parameterless Setup once every five frames, so the hole rect, the arrow and
		// the colliders follow the target's current position. It also drops the input block.
		if (_cnt == 4){
			_block_collider.enabled = false;
			Setup();
		}

		_cnt++;
		_cnt = _cnt % 5;
	}
	
	//===============================================================
	//===============================================================
	public void Setup(Vector2 focusPos, Vector2 sizeWH, 
		bool isCircle, bool isScreenTap,  bool isShowArrow, Vector2 naviPos, 
		bool isNaviShow, bool isNaviRight, bool isLongMsgBack, string msg,
		int navi_id, int arrow_type)
	{
		

		_focusPos = focusPos;
		_sizeWH = sizeWH;
		_isCircle = isCircle;
		_isScreenTapNext = isScreenTap;
		_isShowArrow = isShowArrow;
		_naviPos = naviPos;
		_isNaviShow = isNaviShow;
		_isNaviRight = isNaviRight;
		_isLongMsgBack = isLongMsgBack;
		_naviMsg = msg;
		_naviId = navi_id;
		_arrowType = arrow_type;
		Setup();
		// Enabled after the rebuild, so it stays on until Update next reaches a count of 4, at
		// most five frames later.
		_block_collider.enabled = true;
	}

	//===============================================================
	//===============================================================
	void Setup()
	{

		Init();

		float width = _sizeWH.x;
		float height = _sizeWH.y;
		
		Rect rect = new Rect();
		// PrefabīŠÅ╠è█æ­
		if(_obj == null)
		{
			if( _isCircle )
			{
				_obj = Instantiate(Resources.Load ("Prefabs/Tutorial/60div_circle")) as GameObject;
			}
			else
			{
				_obj = Instantiate(Resources.Load("Prefabs/Tutorial/plane")) as GameObject;
			}

			_obj.transform.parent = transform;
			_obj.transform.localScale = new Vector3(width, height, 1f);
			_obj.transform.localPosition = new Vector3(_focusPos.x, _focusPos.y, _obj.transform.position.z);
		}
		
		// ─²Õ─▓├w│ŠīŠŹ├╣éų?²Š
		bool get_collider_flag = false;
		Vector3 position = new Vector3();
		// _focusPos is treated as a world point of the plane camera. It is turned into a screen
		// point and looked up through the other cameras.
		Vector3 screen = _planeCamera.WorldToScreenPoint(_focusPos);
		GameObject col_obj = GetColliderInRect2D(screen, out position);
		if(col_obj != null)
		{
			ButtonAction button = col_obj.GetComponent<ButtonAction>();
			if(button != null)
			{
				// This runs on every refresh, so the button can end up holding several of these
				// callbacks. Each one sets the same flag.
				button.AddActionFunction(()=>{IsEnd = true;});
			}
			
			Collider2D collider = col_obj.GetComponent<Collider2D>();
			if(collider != null)
			{
				Bounds bounds = collider.bounds;
				// The rect is centred on the collider object's position mapped into plane camera
				// space and sized by its bounds. For example, 2 x 1 bounds at (1, 0.5) give x 0 to
				// 2 and y 0 to 1.
				rect.xMin = position.x - bounds.size.x/2;
				rect.xMax = position.x + bounds.size.x/2;
				rect.yMin = position.y - bounds.size.y/2;
				rect.yMax = position.y + bounds.size.y/2;
					
				get_collider_flag = true;
			}
		}



		// ─²Õ─▓é¬éóéĄé╚éóé╠é┼│ŠéĄé▄é╣é±
		if(!get_collider_flag)
		{
			// Fallback rect from the serialized focus values. For example, focus (0, 0) with size
			// (1, 1) gives -0.5 to 0.5 on both axes.
			rect.xMin = _focusPos.x - width/2;
			rect.xMax = _focusPos.x + width/2;
			rect.yMin = _focusPos.y - height/2;
			rect.yMax = _focusPos.y + height/2;
		}
		
		// Focusē» │ŠéĄé╚éóĢöĢż"block"é­Įņö
		GameObject colObj = Common.GetFindGameObj(gameObject, "CollisionObject");
		colObj.GetComponent<TutorialPlaneColliderBehaviour>().Setup(this);
		
		// In screen-tap mode one box covers the whole virtual screen, and a tap ends the step
		// through OnMouseDownCallback. Otherwise four colliders cover everything except the rect.
		if (_isScreenTapNext)
		{
			BoxCollider2D collider = Common.Add_OR_GetComponent<BoxCollider2D>(colObj);
			collider.size = new Vector2(VIRTUAL_SCREEN_W, VIRTUAL_SCREEN_H);
		}
		else
		{
			OutSideCollider collider = Common.Add_OR_GetComponent<OutSideCollider>(colObj);
			collider.SetupWithRect(rect);
		}
		
		// Type 0 shows the plain arrow and type 1 shows the finger. Any other type with
		// _isShowArrow true leaves both arrows as they were.
		if(_isShowArrow && _arrowType != -1)
		{
			if(_arrowType == 0)
			{
				_arrowObj.SetActive(true);
				_arrowObj2.SetActive(false);
				TutorialArrow arrow = _arrowObj.GetComponent<TutorialArrow>();
				arrow.SetupWithRect(rect);
			}
			else if(_arrowType == 1)
			{
				_arrowObj.SetActive(false);
				_arrowObj2.SetActive(true);
				TutorialArrowFinger arrow = _arrowObj2.GetComponent<TutorialArrowFinger>();
				arrow.SetupWithRect(rect);
			}
		}
		else
		{
			_arrowObj.SetActive(false);
			_arrowObj2.SetActive(false);
		}
				
		// navi
		if(_isNaviShow)
		{
			_naviMsgObj.SetActive(true);
			TutorialNavi navi = _naviMsgObj.GetComponent<TutorialNavi>();
			navi.Setup(_naviPos, _isNaviRight, _isLongMsgBack, _naviMsg, _naviId);
		}
		else
		{
			_naviMsgObj.SetActive(false);
		}				
	}

	//===============================================================
	//===============================================================
	public void OnMouseDownCallback()
	{
		// Only screen-tap mode ends the step from here. In the other mode the step ends through
		// the button callback added in Setup.
		if(_isScreenTapNext)
		{
			IsEnd = true;
		}
		
		Common.Log2("OnMouseDownCallback", 1);
	}
	//===============================================================
	//===============================================================
	private GameObject GetColliderInRect2D(Vector3 holeCender, out Vector3 outScreenPoint)
	{
		GameObject ret = null;
		float closest_distance = 999.9f;
		float highest_depth = -999f;
		outScreenPoint = new Vector3();
		
		foreach (Camera camera in Camera.allCameras)
		{
			// plane camera é ūŹÅ£é╔é╚éķé┼ÅŹ£
			if(camera == _planeCamera){
				continue;
			}

			Vector3 world = camera.ScreenToWorldPoint(holeCender);
			RaycastHit2D hit = Physics2D.Raycast(world, Vector2.zero, 100f, camera.cullingMask);
			if (!hit) {
				continue;
			}
			
			if( camera.depth > highest_depth || 
			  ( camera.depth == highest_depth && hit.distance < closest_distance ) )
			{
				ret = hit.collider.gameObject;
				
				closest_distance = hit.distance;
				highest_depth = camera.depth;
				
				Common.Log2( "hit Collider:" + ret.name, 1 );
				
				Vector3 worldPoint = camera.WorldToScreenPoint(ret.transform.position);
				outScreenPoint = _planeCamera.ScreenToWorldPoint(worldPoint);
			}
		}

		return ret;
	}
}
