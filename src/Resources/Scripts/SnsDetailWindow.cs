/*
 * Friend-invite dialog that fills its texts from Friend.StdFriend data and shares an invite link
 * through LINE or FB.ShareLink. Init must run first: it shows the invite count, shows or hides the
 * share buttons against the number of reward tiers, writes one row per tier with a check mark for
 * tiers already reached, builds the reward and deadline texts, and wires the buttons. Init then
 * starts LoadCoroutine, which loads and shows the character chosen while filling the tiers. Each
 * post method rebuilds _url with id, param and code query parts. OnResult opens a browser share
 * page when the app is unavailable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using SWorker;
using GameLib;

public class SnsDetailWindow : ConfirmBase {

	/// <summary>
	/// 共通リソース
	/// </summary>
	readonly string ASSET_KEY = "SnsDetailWindow";
    private static readonly string ExtensionImage = ".png";


	/// <summary>
	/// Replaced by the button handlers before each post; OnResult reads it again to build the
	/// browser fallback text.
	/// </summary>
	string _sendMessage			= "文字";//初期文
	string _url					= string.Empty;
	string _userCode			= string.Empty;
	/// <summary>
	/// Set by a button handler before posting, so OnResult knows which fallback page to open.
	/// </summary>
	SNS_TYPE _snsType			= SNS_TYPE.TWITTER;
	
	public enum SNS_TYPE {
		TWITTER,
		LINE
	}

	[SerializeField] ButtonAction	_btnLine;
	[SerializeField] ButtonAction	_btnTwitter;
	[SerializeField] NaviChara _navi_chara;

	static GameObject _objManager;
	
	int _invite_num = 0;

	/// <summary>
	/// Character keys already loaded by this window; a later Init for the same key only refreshes
	/// the portrait instead of loading again.
	/// </summary>
	List <string> _loaded_chara = new List<string>();

	/// <summary>
	/// Set by the last category-1 reward met while filling the tiers; stays 0 when no tier holds a
	/// character.
	/// </summary>
	int _reward_chara_id = 0;

	public void Init( MonoBehaviour a_mono_behaviour ){

		// The invite count decides both whether the buttons show and how many tier rows get a
		// check mark.
		_invite_num = Friend.StdFriend.GetUserInviteNum();

		GameObject objInvite_num = null;

		objInvite_num = Common.GetFindGameObj_formPath( this.gameObject, "Dialog/invite_count/_dytext_invite_count" );
		
		if(objInvite_num){
		
			TextUnit txInvite_num = objInvite_num.GetComponent<TextUnit>();
			
			txInvite_num.SetText2( _invite_num.ToString(), 0, false );

		}


		//特典情報
		Dictionary <int,Dictionary <int, string>> data = Friend.StdFriend.GetInviteRewardData();


		Dictionary <int, string> RewardData = new Dictionary <int, string>();
		// Only the first value of the outer dictionary is used. When data is empty, RewardData
		// stays empty and r_count is 0, so any non-negative invite count hides the buttons.
		foreach( KeyValuePair<int, Dictionary <int, string>> kvp in data ){ RewardData = kvp.Value; break ; }

		//キャラデータ
		Dictionary <int,Dictionary <string, string>> CharaData = Friend.StdFriend.GetRewardCharaData();

		GameObject objCondition = Common.GetFindGameObj_formPath( this.gameObject, "Dialog/text_limitd_over" );
		GameObject objButtons = Common.GetFindGameObj_formPath( this.gameObject, "Dialog/SNS_buttons" );

		int r_count = RewardData.Count;

		// With 3 tiers and 3 invites the limit text shows and the buttons hide; with 2 invites the
		// buttons stay.
		if( _invite_num >= r_count ){
		
			if(objCondition){objCondition.SetActive(true);}
			if(objButtons){objButtons.SetActive(false);}
			
		}else{

			if(objCondition){objCondition.SetActive(false);}
			if(objButtons){objButtons.SetActive(true);}
			
		}

		// Row index: tier n writes into the UI object unit_n.
		int i = 0;

		//特典地をリストに表示

		foreach( KeyValuePair<int, string> kvp in RewardData ){

			string _item_csv = string.Copy( kvp.Value );

			// A tier value is a "|"-separated list of items, each written as "category,id,count";
			// int.Parse throws if a field is not a number.
			List <string> _reward_list = Common.SplitText( _item_csv, "|" );
			
			
			// Only the first item of each tier is displayed, because the loop breaks after one
			// pass.
			foreach( string _item_string in _reward_list ){
				List <string> _item_list = Common.SplitText( _item_string, "," );

				//特典のアイテム1つ
				
				//アイテム種類
				int _item_category = int.Parse( _item_list[0] );
				
				//アイテム番号
				int _item_id = int.Parse( _item_list[1] );
				
				//アイテム数
				int _item_num = int.Parse( _item_list[2] );
				
				//アイテム名
				string _item_name = string.Empty;
				
				////キャラならキャラ名に変更
				if( _item_category == 1 ){
					// The first four digits of the item id give the character id, so an id such as
					// 10230101 becomes 1023. An id with fewer than four digits makes Substring
					// throw.
					string _chara_id = _item_id.ToString();
					_chara_id = _chara_id.Substring( 0, 4 );
					int _chara_id_num = int.Parse( _chara_id );
					
					if( CharaData[_chara_id_num] != null ){
						_item_name = CharaData[_chara_id_num]["name"];
					}
					
					// A character reward is always shown as count 1, and its id becomes the
					// portrait loaded by LoadCoroutine.
					_reward_chara_id	= _chara_id_num;
					_item_num = 1;
					
				//スキルならスキル名
				}else if( _item_category == 2 ){
				
					// Category 2 shows the item's name; any other category leaves the name empty
					// and shows only the count.
					ItemManager.ItemData _item = ItemManager.GetItemData( _item_id );
					
					_item_name = _item._item_name;
				
				}
				
				//表示
				GameObject objRewardRow = Common.GetFindGameObj_formPath( this.gameObject, "Dialog/RewardList/unit_" + i.ToString() + "/_dytext_item_name" );

				if(objRewardRow){

					TextUnit txItemName = objRewardRow.GetComponent<TextUnit>();

					txItemName.SetText2( _item_name + "× " + _item_num.ToString(), 0, false );

				}


				//チェックマーク
				GameObject objCheckMark = Common.GetFindGameObj_formPath( this.gameObject, "Dialog/RewardList/unit_" + i.ToString() + "/_if_get" );

				if(objCheckMark){

					objCheckMark.SetActive( false );

					// Tier i is checked when more than i invites exist, so 2 invites check unit_0
					// and unit_1.
					if( _invite_num > i ){
					
						objCheckMark.SetActive( true );
					
					}

				}

				break;
			}

			i ++;
		}

		Dictionary < string, object> InviteData = Friend.StdFriend.GetInviteCodeData();

		if( InviteData != null ){

			if( InviteData.ContainsKey("reward") ){

				// The reward line is built as this prefix, then the joined item names, then the
				// closing text in _a.
				string _reward		= "贈送#YELLOW#";
				string _item_name	= string.Empty;

				string _a				= "#COLOR#給邀請的朋友!";

				string v = InviteData["reward"].ToString();

				List <string> _reward_list = Common.SplitText( v, "|" );

				int row_count = 0;
				foreach( string _item_string in _reward_list ){
					List <string> _item_list = Common.SplitText( _item_string, "," );
					
					//特典のアイテム1つ
					
					//アイテム種類
					int _item_category = int.Parse( _item_list[0] );
					
					//アイテム番号
					int _item_id = int.Parse( _item_list[1] );
					
					//アイテム数
					int _item_num = int.Parse( _item_list[2] );

					
					//アイテム名
					string _i_n = string.Empty;
					
					// Items after the first are separated by "、", and counts use "#,0", so 1500
					// prints as "1,500".
					if( row_count >= 1 ){
						_item_name += "、";
					}
					
					
					ItemManager.ItemData _item = ItemManager.GetItemData( _item_id );
					
					_i_n = _item._item_name;
					
					_item_name = _item_name + _i_n + "×" + _item_num.ToString("#,0");

					row_count ++;
				}

				GameObject objInviteReward = Common.GetFindGameObj_formPath( this.gameObject, "Dialog/Explain/_dytext_friend_reward" );

				if(objInviteReward){

					TextUnit txInviteReward = objInviteReward.GetComponent<TextUnit>();

					// With more than one reward item, the closing text is replaced by a shorter
					// one.
					if( row_count > 1 ){
						_a = "#COLOR#＠贈送!";
					}
				
					string _message = _reward + _item_name + _a;
				
					txInviteReward.SetText2( _message, 0, false );

				}


			}

			if( InviteData.ContainsKey("end_time") ){

				string end_time = InviteData["end_time"].ToString();

				// The server time string is parsed by TimeManager, then written as year/month/day
				// hour:minute with two-digit padding plus a suffix.
				DateTime dt=TimeManager.String2DateTime( end_time ); 

				end_time  = dt.Year.ToString().PadLeft( 2,'0' ) + "/" ;
				end_time += dt.Month.ToString().PadLeft( 2,'0' ) + "/" ;
				end_time += dt.Day.ToString().PadLeft( 2,'0' ) + " " ;
				end_time += dt.Hour.ToString().PadLeft( 2,'0' ) + ":" ;
				end_time += dt.Minute.ToString().PadLeft( 2,'0' );
				end_time += "為止";

				GameObject objInviteReward = Common.GetFindGameObj_formPath( this.gameObject, "Dialog/TimeLimit/_dytext_limitdate" );

				if(objInviteReward){
					
					TextUnit txInviteTime = objInviteReward.GetComponent<TextUnit>();
							
					txInviteTime.SetText2( end_time, 0, false );

				}
			}
		}

		int p = ( InviteData != null ) ? InviteData.Count : 0;//招待コード設定前なら0が返却される
		
		_userCode = Friend.StdFriend.getUserFriendCode();
		
		// Both values are overwritten before use: the button handlers replace the message and the
		// post methods rebuild the url.
		_sendMessage = "馬上開始玩練愛球園VENUS吧！安裝遊戲";
		
		_url = 		"http://invite.example/page/php/web/code/invite.php";//正式
		
		if(_btnLine != null)
		{
			// The handler sets _snsType and fetches the posting text before calling the post
			// method, so OnResult sees the matching type.
			_btnLine.SetActionFunction(() =>
			{
				_snsType = SNS_TYPE.LINE;
				_sendMessage = Friend.StdFriend.GetSnsPostsText(_snsType);
				OnPostLine( _sendMessage );
			} );
		}
	
		if(_btnTwitter != null)
		{
			_btnTwitter.SetActionFunction(() =>
			{
				_snsType = SNS_TYPE.TWITTER;
				_sendMessage = Friend.StdFriend.GetSnsPostsText(_snsType);
				OnPostTwitter( _sendMessage );
			} );
		}

		// Runs on the caller's MonoBehaviour and must start after the tier loop, because it reads
		// _reward_chara_id.
		a_mono_behaviour.StartCoroutine( LoadCoroutine( a_mono_behaviour ) );
	}

	IEnumerator LoadCoroutine( MonoBehaviour a_mono_behaviour ){

		int pose			= 0;
		int costume			= 0;
		
		Dictionary <int,Dictionary <string, int>> chara_setting_data
			= Friend.StdFriend.GetRewardCharaSettingData();
		
		// A missing entry, or a missing pose or costume key, leaves that value at 0.
		if( chara_setting_data.ContainsKey( _reward_chara_id) ){
			
			if( chara_setting_data[_reward_chara_id].ContainsKey("pose") ){
				pose = chara_setting_data[_reward_chara_id]["pose"];
			}
			
			if( chara_setting_data[_reward_chara_id].ContainsKey("costume") ){
				costume = chara_setting_data[_reward_chara_id]["costume"];
			}

		}

		string key = StdChara.CharaFormat( _reward_chara_id, pose, costume );


		// On first load the portrait is hidden and the indicator shown. The asset load is polled
		// each frame until IsLoading_Chara is false, and then the key is recorded and the portrait
		// set and shown.
		if( _loaded_chara.Contains( key ) == false ){
			
			_navi_chara.gameObject.SetActive( false );
			
			GameMgr.GetInstance().StartIndicatorPanel( 0.0f );
			
			Singleton< GameAssetMgr >.GetInstance().StartLoadAsset_Chara( a_mono_behaviour, _reward_chara_id, pose, costume, ASSET_KEY + "_" + key );
			while( GameMgr.GetInstance().IsLoading_Chara() )
			{
				yield return( 0 );
			}
			_loaded_chara.Add( key );
			
			// The sprite cache is cleared before SetChara in both branches.
			_navi_chara._chara.ClearSpriteCache();
			_navi_chara.SetChara( _reward_chara_id, pose, costume, StdChara.FACE.BASIC, false, false );
			_navi_chara.gameObject.SetActive( true );
			
			GameMgr.GetInstance().EndIndicatorPanel();
			
		}else{

			_navi_chara._chara.ClearSpriteCache();
			_navi_chara.SetChara( _reward_chara_id, pose, costume, StdChara.FACE.BASIC, false, false );

		}
	}
	
	public void OnPostTwitter(string message )
	{

			// The url is rebuilt from the base each time, so repeated posts do not stack
			// parameters.
			_url = Friend.StdFriend.GetWebPageUrl();
		
			int _event_id = Friend.StdFriend.twitter_event_id;
			int _param	= 0;
			
			_param = 1;
			
			if( _url.IndexOf("?") != -1 ){	_url = _url + "&id=" + _event_id.ToString();
			}else{							_url = _url + "?id=" + _event_id.ToString();
			}
			
			if( _url.IndexOf("?") != -1 ){	_url = _url + "&param=" + _param.ToString();
			}else{							_url = _url + "?param=" + _param.ToString();
			}
			
			if( _url.IndexOf("?") != -1 ){	_url = _url + "&code=" + _userCode;
			}else{							_url = _url + "?code=" + _userCode;
			}
		
		string ImageFileName	= string.Empty;
		// No result callback is passed here, so OnResult is not called for this path and _url is
		// not added to the message.
		Facebook.Unity.FB.ShareLink(
				new System.Uri( _url ),
				"練愛球園",
				message,
				null,
				null
			);

	}
	

	public void OnPostLine(string message )
	{
		_url = Friend.StdFriend.GetWebPageUrl();
		
		int _event_id = Friend.StdFriend.line_event_id;
		int _param	= 0;
		
		_param = 1;
		
		if( _url.IndexOf("?") != -1 ){	_url = _url + "&id=" + _event_id.ToString();
		}else{							_url = _url + "?id=" + _event_id.ToString();
		}
		
		if( _url.IndexOf("?") != -1 ){	_url = _url + "&param=" + _param.ToString();
		}else{							_url = _url + "?param=" + _param.ToString();
		}
		
		if( _url.IndexOf("?") != -1 ){	_url = _url + "&code=" + _userCode;
		}else{							_url = _url + "?code=" + _userCode;
		}
		

		string ImageFileName	= string.Empty;

		// The message is sent with the url appended and an empty image name; the outcome arrives
		// in OnResult.
		SocialWorker.PostLine( message + _url, ImageFileName, OnResult );
	}
	
	//----------------------
	// 書き込みイベント
	//----------------------
	public void OnResult(SocialWorkerResult res)
	{
		string LogString = "";
		
		switch (res)
		{
		case SocialWorkerResult.Success:
			
			LogString = "Result : Success";
			
			break;

		case SocialWorkerResult.NotAvailable:
			
			LogString = "Result : NotAvailable";
			
			// SNAアプリが無ければブラウザ経由で書く
			if( _snsType == SnsDetailWindow.SNS_TYPE.LINE ){
				
				// The LINE fallback escapes message plus url as UTF-8 into the line.me text link.
				Application.OpenURL("http://line.me/R/msg/text/?" + WWW.EscapeURL(_sendMessage + _url, System.Text.Encoding.UTF8) );
				
			}else if( _snsType == SnsDetailWindow.SNS_TYPE.TWITTER ){
				
				Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(_sendMessage + _url) );

			}
			
			break;
			
		case SocialWorkerResult.Error:
			
			LogString = "Result : Error";
			
			break;
			
		}
		
		// Every result, including one not matched above, is logged with the current SNS type.
		Common.Log2(LogString + " sns_type : " + _snsType.ToString(), 1);
	}
}
