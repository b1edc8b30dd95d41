using UnityEngine;

/// <summary>
/// pushするとユーザー情報をリセットしてそのシーンに遷移するスクリプト
/// </summary>
public class InitializeAdvUserData : ButtonAction {

	/// <summary>
	/// ActionFunctionで同じシーンに飛ばす
	/// </summary>
	public override void Action()
	{
		// This class clears nothing itself; after the base action it only reloads the current
		// scene with a 0.2 fade.
		base.Action();

		//実行中のシーンに遷移しなおしでユーザー情報は初期化済み
		SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel( Application.loadedLevelName , 0.2f , -0.2f );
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
