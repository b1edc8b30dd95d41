using UnityEngine;

/// <summary>
/// ボタンでシナリオを始めるやつ
/// </summary>
public class DebugScenarioContent : ButtonAction {

	/// <summary>
	/// シナリオ名
	/// </summary>
	[SerializeField] private TextUnit _text;

	/// <summary>
	/// シナリオ開始用ID
	/// </summary>
	private string _adv_id = string.Empty;

	/// <summary>
	/// ドラッグで横スクロールするために
	/// </summary>
	private ScrollControlListCamera _camera;

	/// <summary>
	/// 初期化関数
	/// </summary>
	/// <param name="a_id">IDのstring</param>
	/// <param name="a_name">表示する名前</param>
	public void Init( string a_id , string a_name , ScrollControlListCamera a_camera )
	{
		// 初期化
		_adv_id = a_id;
		_text.SetText( a_name , 0 , false );
		_camera = a_camera;
	}

	/// <summary>
	/// 押した時
	/// </summary>
	public override void Action()
	{
		base.Action();
		// An empty id, which is the value before Init, makes a press do nothing beyond the base
		// action.
		if( !string.IsNullOrEmpty( _adv_id ) )
		{
			Adv.StdAdv._adv_id = _adv_id;
			//自分だと戻れないので再生システム用のデバッグを挿入
			Adv.StdAdv._next_scene = "_db_scenario";
			// Both static values are set before LoadLevel so the adv_scenario scene finds them
			// when it starts.
			SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel( "adv_scenario" , 0.2f , -0.2f );
		}
	}
	
	/// <summary>
	/// マウスや指を押したとき
	/// </summary>
	public override void OnMouseDown()
	{
		base.OnMouseDown();
		// _camera stays unset if Init was never called, so every handler checks it first.
		if( _camera ){ _camera.DragStart(); }
	}
	
	/// <summary>
	/// マウスや指を離したとき
	/// </summary>
	public override void OnMouseUp()
	{
		base.OnMouseUp();
		if( _camera ){ _camera.DragRelease(); }
	}
	
	/// <summary>
	/// マウス・指が動いた時
	/// </summary>
	public override void OnMouseDrag()
	{
		base.OnMouseDrag();
		// Once the drag leaves the IsButtonOutY(0.1f) range, the button is put back to NONE. The
		// camera keeps dragging either way.
		if( _camera ){ if( GetState() != ButtonAction.State.NONE && _camera.IsButtonOutY( 0.1f ) ){ SetState( ButtonAction.State.NONE , false ); } _camera.Drag(); }
	}
	
	/// <summary>
	/// 起動時呼び出し
	/// </summary>
	private void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// 最初のUpdate直前の呼び出し
	/// </summary>
	private void Start()
	{
		base.Start();
	}

	/// <summary>
	/// 毎フレーム処理
	/// </summary>
	private void Update()
	{
		base.Update();
	}
}
