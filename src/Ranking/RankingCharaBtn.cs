/*
 * Turns the GameObject it sits on into a character button. Awake adds a ButtonAction that plays a
 * sound effect and calls PushButton when pressed. PushButton writes the id given through
 * SetCharaId into the shared RankingSaveData singleton, keeps that singleton alive across the
 * scene change, and fades to the "ranking_user" scene.
 */
using UnityEngine;

namespace Ranking
{
	public class RankingCharaBtn : MonoBehaviour
	{
		//--------------------------------------------------------------
		//	Fields.
		//--------------------------------------------------------------
		//	Member.
		//--------------------------------------------------------------
		private ButtonAction _button;
		/// <summary>
		/// Character id handed over to the next screen; it stays 0 until SetCharaId is called.
		/// </summary>
		int _chara_id;

		//--------------------------------------------------------------
		//	Accessor.
		//--------------------------------------------------------------
		//	Member.
		//--------------------------------------------------------------
		//--------------------------------------------------------------
		//	Methods.
		//--------------------------------------------------------------
		//	Unity.
		//--------------------------------------------------------------
		void Awake ()
		{
			// ボタンアクション設定.
			_button = this.gameObject.AddComponent< ButtonAction >();
			_button.SetPlaySe( "se_0001" );
			_button.SetActionFunction(()=>
			{
				PushButton();
			});
		}

		void Update()
		{
		}

		//--------------------------------------------------------------
		//	Member.
		//--------------------------------------------------------------
		/// <summary>
		/// ボタン押下
		/// </summary>
		private void PushButton()
		{
			// キャラクター情報を保存.
			SingletonMonoBehaviour< RankingSaveData >.Instance._chara_id = _chara_id;

			// 破棄防止.
			UnityEngine.Object.DontDestroyOnLoad( SingletonMonoBehaviour< RankingSaveData >.Instance );

			// オーナー名表示画面へ.
			SingletonMonoBehaviour2< FadeManager >.Instance.LoadLevel( "ranking_user", 0.2f, -0.2f );
		}

		//--------------------------------------------------------------
		//	Global Method.
		//--------------------------------------------------------------
		public void SetCharaId( int chara_id )
		{
			// The value is copied into RankingSaveData only when the button is pushed, so it has
			// to be set before any press.
			_chara_id = chara_id;
		}
	}
}
