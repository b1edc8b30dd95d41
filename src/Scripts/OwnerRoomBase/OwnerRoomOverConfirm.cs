/*
 * A confirm window with text, an item icon and character details. Init must run once before use:
 * it calls the base Awake itself, makes the close button hide the window, and starts the window
 * hidden. Callers then fill the texts, icons, level, rarity and parameters with the setters and
 * show the window with ShowWindow. Setters that take an index write into the serialized arrays
 * directly, so the index must be inside the array.
 */
using UnityEngine;

namespace OwnerRoom {
	public class OwnerRoomOverConfirm : ConfirmBase
	{
		[SerializeField] private TextUnit[] _words;
		
		[SerializeField] private SpriteRenderer _item_icon;
		
		[SerializeField] private SpriteRenderer _chara_icon;
		[SerializeField] private CharaLv _lv;
		[SerializeField] private SpriteRenderer _rarity;
		[SerializeField] private TextUnit _chara_name;
		[SerializeField] private GameObject[] _player_param_icon;
		[SerializeField] private GameObject[] _staff_param_icon;
		[SerializeField] private TextUnit[] _chara_param;
		
		[SerializeField] private ButtonAction _btn_close;
		
		//---------------------------------------------------------------------
		// 開始処理
		//---------------------------------------------------------------------
		private void Start(){
			// Unity calls this private Start; forwarding keeps the base start logic running.
			base.Start();
		}
		
		//---------------------------------------------------------------------
		// 更新処理
		//---------------------------------------------------------------------
		private void Update(){
			base.Update();
		}

		public void Init() {
			// The base Awake is called here rather than by Unity, so the window is not ready until
			// Init runs.
			base.Awake();

			_btn_close.SetDecisionState(ButtonAction.State.NONE);

			_btn_close.AddActionFunction(() => {
				HideWindow();
			});

			// The window starts hidden; ShowWindow is needed to display it.
			base.Off();
		}

		//---------------------------------------------------------------------
		// ウィンドウの表示
		//---------------------------------------------------------------------
		public void ShowWindow() {
			base.On();
		}
		
		//---------------------------------------------------------------------
		// ウィンドウの非表示
		//---------------------------------------------------------------------
		public void HideWindow() {
			base.Off();
		}
		
		//---------------------------------------------------------------------
		// 文字列の設定
		//---------------------------------------------------------------------
		public void SetWords( int index ,string text ){
			// index must be within _words; an index out of range throws.
			_words[index]._text = text;
		}
		//---------------------------------------------------------------------
		// アイテムアイコンの設定
		//---------------------------------------------------------------------
		public void SetItemIcon( long object_id ){		
			// The long id is cast to int for the path lookup, so ids above int.MaxValue do not
			// survive the cast.
			string file_path = Resource.GetPath( Resource.Type.Item , Resource.Kind.Middle , ( int)object_id,0,0);
			Sprite sprite =  SpriteManager.SetSprite( file_path , 0);
			_item_icon.sprite = sprite;
		}
		//---------------------------------------------------------------------
		// キャラアイコンの設定
		//---------------------------------------------------------------------
		public void SetCharaIcon( long object_id ){		
			// Same lookup as SetItemIcon, but in the character resource type.
			string file_path = Resource.GetPath( Resource.Type.Chara , Resource.Kind.Middle , ( int)object_id,0,0);
			Sprite sprite =  SpriteManager.SetSprite( file_path , 0);
			_chara_icon.sprite = sprite;
		}
		//---------------------------------------------------------------------
		// レベルの設定
		//---------------------------------------------------------------------
		public void SetCharaLevel( int num ){		
			// Puts the level on the front layer at order 8 before setting the value.
			_lv.SetLayerName( "front" );
			_lv.SetOrder( 8 );
			_lv.SetLv( num );
		}
		//---------------------------------------------------------------------
		// レアリティの設定
		//---------------------------------------------------------------------
		public void SetRarity( StdChara.RARITY rarity , int rank ){		
			// This overload returns a pair: element 0 is the file path, and element 1 is passed as
			// SpriteManager's second argument.
			string[] file_path = Resource.GetPath( Resource.Type.CharaRarity , Resource.Kind.Small , rarity,rank );
			Sprite sprite =  SpriteManager.SetSprite( file_path[0] , file_path[1] );
			_rarity.sprite = sprite;
		}
		//---------------------------------------------------------------------
		// キャラ名称の設定
		//---------------------------------------------------------------------
		public void SetCharaName( string chara_name ){		
			_chara_name._text = chara_name;
		}
		//---------------------------------------------------------------------
		// キャラパラメータの設定
		//---------------------------------------------------------------------
		public void SetCharaParam( int index , string param_num ){		
			// index must be within _chara_param; an index out of range throws.
			_chara_param[index]._text = param_num;
		}

		//---------------------------------------------------------------------
		// プレイヤーパラメータアイコンの許可
		//---------------------------------------------------------------------
		public void ActivePlayerParamIcon(){		
			// Only turns icons on; nothing here turns them off again.
			foreach( GameObject obj in _player_param_icon ){
				obj.SetActive( true );
			}
		}
		
		//---------------------------------------------------------------------
		// スタッフパラメータアイコンの許可
		//---------------------------------------------------------------------
		public void ActiveStaffParamIcon(){		
			foreach( GameObject obj in _staff_param_icon ){
				obj.SetActive( true );
			}
		}
	}
}
