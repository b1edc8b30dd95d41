/*
 * Debug panel that shows and changes the numbered server connection kept by DebugConnectionFolder.
 * Start copies the saved number into the input text and caches the folder name built from it.
 * OnGUI draws the label, a display field with that folder name, the editable number field and a
 * "go" button. Pressing go with a parsable number saves it and rebuilds the folder name. With any
 * non-empty text it then deletes the local user data file, the user data, the game cache and the
 * installer's file list, so the next install starts over.
 */
using UnityEngine;
using GameLib;

/// <summary>
/// インストーラでダウンロードするサーバーを切り替える用
/// 切り替えた時は自動でバージョンやファイルリストを削除します
/// </summary>
public class DebugServerConnectChange : DebugInputBase 
{
	//====================================================
	// デバッグ用 固定値
	//====================================================
		
	[SerializeField] protected DebugConstParam[] _constParam;

	/// <summary>
	/// インプットに入力した際に持つデータ
	/// 入力後にenterしないと反映されない
	/// </summary>
	private string _inputText;
	
	/// <summary>
	/// ラベル
	/// </summary>
	[SerializeField] private string _labelText = string.Empty;
	/// <summary>
	/// ラベルの横幅
	/// </summary>
	[SerializeField] private int _labelLabelWidth = 250;
	/// <summary>
	/// 入力欄の横幅
	/// </summary>
	[SerializeField] private int _inputWidth = 200;

	/// <summary>
	/// 現在の接続サーバーのフォルダ名
	/// </summary>
	private string _connect_server = string.Empty;

	//====================================================
	// (Unity制御)
	//====================================================
	void Start()
	{
		DebugConnectionFolder instance = DebugConnectionFolder.GetInstance();
		int ip = instance.GetConnectionNo();	//接続のセットしているサーバー番号
		_inputText = ip.ToString();
		_connect_server = instance.CreateWebFolder();	//接続サーバーのフォルダ名
	}
	
	void Update(){}
	
	//====================================================
	// 基本メソッド
	//====================================================
	
	//毎フレーム処理
	void OnGUI()
	{
		//------------------------------
		//テキスト部分
		//------------------------------
		int size = (int)(40 * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());
		GUIStyle style = new GUIStyle();
		style.fontSize = size;
		style.normal.textColor = Color.white;
		
		// 最初のラベル
		{
			int setX = _x;
			int setY = _y;
			Rect labelRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect( setX , setY + 2 , _labelLabelWidth , 90 );
			
			GUI.Label(labelRect , _labelText , style);
		}

   		//------------------------------
		//入力欄部分
		//------------------------------
		//このインプット下に現在のサーバー情報テキスト
		{
			Rect labelRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect( _x + 50 , _y + 50 , _inputWidth , 60 );

			//みれるだけ
			Rect labelRect2 = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect( _x + 150 + _labelLabelWidth , _y + 50 , _inputWidth , 60 );
			// The returned text is discarded, so typing here never changes _connect_server; the
			// field only shows the folder name for the current number.
			GUI.TextField( labelRect2, _connect_server, 30, style);
			
			// GUIStyle is a class, so style now shares the skin's own textField style rather than
			// a copy. Setting fontSize changes every text field drawn with this skin, while the
			// label above keeps the earlier style.
			style = GUI.skin.textField; //textFieldのstyleを取得
			style.fontSize = (int)(32 * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());	//好きなサイズ
          	_inputText = GUI.TextField(labelRect, _inputText, 30, style);
		}

 		//------------------------------
		//ボタン部分
		//------------------------------
		int buttonX = _x + _labelLabelWidth;
		
		// ボタン
		{
			int buttonWidth = 120;
			Rect buttonRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect( buttonX + 30 , _y , buttonWidth , 120 );
			
			if( GUI.Button( buttonRect , "go") ) 
			{
				if( !string.IsNullOrEmpty( _inputText ) ) 
				{
					Common.Log2( "btn press" , 1 );

					//--------------------------------
					//参照してるサーバ番号を変える処理
					//--------------------------------
					DebugConnectionFolder instance = DebugConnectionFolder.GetInstance();
					int setNo;
					//数値変換できたら
					if( int.TryParse( _inputText, out setNo ) ) 
					{
						instance.SetConnectionNo( setNo );
						instance.Save();
						_connect_server = instance.CreateWebFolder();
					}

					//--------------------------------
					//各バージョン情報関係のファイルを削除して最初から強制DL
					//--------------------------------
					System.IO.File.Delete( Common.GetLocalFilePath( "user_data.dat" )  );
					// Cleanup runs in this order: the file, then the user data, the cache, and
					// last the installer file list, which the installer creates again.
					UserData.DeleteUserData();	//別鯖でも互換性あればデータ引継ぎが怖いので消す

					GameMgr.GetInstance().exeDeleteCache();
					//インストールで外部ファイルを更新しているが
					//キャッシュ削除の対出力がどうか判定できないのでこのファイルだけ削除して
					//インストーラで改めて作成させる
					var install = SingletonMonoBehaviour2<InstallMgr>.GetInstance();
					install.DeleteFileListRemove();
					
				}
				else
				{
					Common.Log2( "need to input text!!!!" , 1 );
				}	
			}
		}
	}
}
