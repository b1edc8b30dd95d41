using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Twitter{
	/// <summary>
	/// Response for access toke.  アクセストークン
	/// JSON -> Instance
	/// </summary>
	public class AccessTokenResponse
	{
		/// <summary>
		/// Gets or sets the token.  トークン
		/// </summary>
		/// <value>The token.</value>
		public string Token { get; set; }
		
		/// <summary>
		/// Gets or sets the token secret.  トークン秘密鍵
		/// </summary>
		/// <value>The token secret.</value>
		public string TokenSecret { get; set; }
		
		/// <summary>
		/// Gets or sets the user identifier.  ユーザーID
		/// </summary>
		/// <value>The user identifier.</value>
		public string UserId { get; set; }
		
		/// <summary>
		/// Gets or sets the name of the screen.  スクリーンネーム
		/// </summary>
		/// <value>The name of the screen.</value>
		public string ScreenName { get; set; }

		/// <summary>
		/// Creates the dictionary.  ユーザーデータへ登録用の変換
		/// </summary>
		/// <returns>The dictionary.</returns>
		public IDictionary<string, object> CreateDictionary()
		{
			// The keys match the ones SetMetaData reads, so the dictionary converts back to the
			// same fields.
			return new Dictionary<string, object>
			{
				{ "Token", this.Token },
				{ "TokenSecret", this.TokenSecret },
				{ "ScreenName", this.ScreenName },
				{ "UserId", this.UserId },
			};
		}

		/// <summary>
		/// Sets the meta data.  ユーザーデータからの変換
		/// </summary>
		/// <param name="meta_obj">Meta object.</param>
		public void SetMetaData( IDictionary<string, object> meta_obj ){

			// An absent key keeps the current value instead of clearing it.
			if( meta_obj.ContainsKey("Token") ){
				this.Token = meta_obj["Token"].ToString();
			}
			if( meta_obj.ContainsKey("TokenSecret") ){
				this.TokenSecret = meta_obj["TokenSecret"].ToString();
			}
			if( meta_obj.ContainsKey("ScreenName") ){
				this.ScreenName = meta_obj["ScreenName"].ToString();
			}
			if( meta_obj.ContainsKey("UserId") ){
				this.UserId = meta_obj["UserId"].ToString();
			}
		}

		/// <summary>
		/// Determines whether this instance is empty.  パラメータが正しいかどうか
		/// </summary>
		/// <returns><c>true</c> if this instance is empty; otherwise, <c>false</c>.</returns>
		public bool IsEmpty(){
			
			// True if any of the four fields is null or empty; all four must be set for the token
			// to count as usable.
			if( string.IsNullOrEmpty( this.Token ) ){
				return true;

			}
			if(string.IsNullOrEmpty( this.TokenSecret))
			{
				return true;
			}
			if(string.IsNullOrEmpty( this.ScreenName ))
			{
				return true;
			}
			if(string.IsNullOrEmpty( this.UserId ))
			{
				return true;
			}
			return false;
		}
	}
}
