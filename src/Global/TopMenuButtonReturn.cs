using UnityEngine;

public class TopMenuButtonReturn : ButtonAction
{
	private string	_scene;


	/// <summary>
	/// Awake this instance.
	/// </summary>
	new void Awake(){base.Awake ();}
	
	// Use this for initialization
	new void Start(){base.Start ();}
	
	// Update is called once per frame
	new void Update(){base.Update ();}
	

	/// <summary>
	/// ボタンを押したときに呼ばれる関数
	/// </summary>
	public override void Action ()
	{
		// Ignored while a fade is running, so repeated presses cannot start a second transition.
		if( !FadeManager.isFade() ){
			// A null scene means go back rather than load a named scene.
			if( null == _scene ) {
				SingletonMonoBehaviour2<FadeManager>.Instance.GoBack( 0.2f );
			} else {
				SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel( _scene, 0.2f, -0.2f );
			}

			SetState( State.DECISION, false );
		}
	}


	/// <summary>
	/// 遷移先のシーン名を設定する
	/// </summary>
	/// <param name="scene">Scene.</param>
	public void SetScene(string scene)
	{
		this._scene = scene;
	}
	
	/// <summary>
	/// 遷移先のシーン名を取得する
	/// </summary>
	/// <returns>The scene.</returns>
	public string GetScene()
	{
		return this._scene;
	}
	
	/// <summary>
	/// アクションされた時に呼び出される関数を設定
	/// </summary>
	/// <param name="func">Func.</param>
	public override void SetActionFunction (ButtonAction.DelegateFunc func)
	{
		base.SetActionFunction (func);
	}


	/// <summary>
	/// アクションされた時に呼び出される関数を追加
	/// </summary>
	/// <param name="func">Func.</param>
	public override void AddActionFunction (ButtonAction.DelegateFunc func)
	{
		base.AddActionFunction (func);
	}

	/// <summary>
	/// アクション関数をリセットした後に戻るに変更
	/// </summary>
	/// <param name="scene">Scene.</param>
	public void ResetActionFunction( string scene = null ) {
		base.ResetActionFunction ();

		
		// A null argument keeps the current scene, so this cannot clear it back to going back;
		// SetScene(null) does that.
		if( null != scene ) {
			_scene = scene;
		}
	}
}
