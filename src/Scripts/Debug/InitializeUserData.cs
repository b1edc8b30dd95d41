using UnityEngine;

/// <summary>
/// pushするとユーザー情報をリセットしてそのシーンに遷移するスクリプト
/// </summary>
public class InitializeUserData : MonoBehaviour {

	/// <summary>
	/// ユーザーデータ初期化ボタン
	/// </summary>
	[SerializeField] private ButtonAction _initializeButton;

	// Use this for initialization
	void Start () {

		// ボタンにアクション登録
		_initializeButton.SetActionFunction( delegate() {
			
			// ユーザーデータ削除
			UserData.DeleteUserData();
			
			// タイトル画面に戻る
			SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel( "_common" , 0.2f , -0.2f );
		} );
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
