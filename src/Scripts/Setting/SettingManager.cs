/*
 * A manager for the settings screen that follows the CommonManager lifecycle. InitScene starts
 * loading the background asset under ASSET_LOAD_KEY, and IsStartSceneOK reports true once that
 * load has ended. StartScene then sets up the background and initializes each volume lever.
 * StartEndScene copies the current AudioManager volumes and mutes into local data and saves them.
 */
using UnityEngine;

namespace Setting
{
	/// <summary>
	/// 「設定」画面を管理します。
	/// </summary>
	public class SettingManager : CommonManager
	{
		private const string ASSET_LOAD_KEY = "SettingManager";

		/// <summary>
		/// 音量調整レバーの配列です。 順番は「BGM」,「SE」,「ボイス」の順です。
		/// </summary>
		[SerializeField]
		private SettingControlIcon[] _control_icon_list;
	
		public override void Init ()
		{
			base.Init();
		}

		public override void InitScene ()
		{
			LoadBGAsset( ASSET_LOAD_KEY );
		}

		public override bool IsStartSceneOK ()
		{
			if (Singleton<GameLib.GameAssetMgr>.GetInstance ().IsEndLoadAsset ( ASSET_LOAD_KEY ) == true) {
				return true;
			}
			return false;
		}

		public override void StartScene ()
		{
			base.StartScene();
			SetupBG();
			foreach (SettingControlIcon sc in this._control_icon_list)
			{
				sc.Init();
			}
		}

		/// <summary> 
		/// 終了処理を行います。
		/// </summary>
		public override void StartEndScene ()
		{
			// The levers write only to AudioManager, so this is where their volume and mute values
			// are copied into local data and saved.
			GameLib.LocalData localData = GameLib.GameMgr.GetInstance ().Loacl_data;
			localData._volume_bgm = AudioManager.GetBGM_Volume ();
			localData._volume_se = AudioManager.GetSE_Volume ();
			localData._volume_voice = AudioManager.GetVOICE_Volume ();

			localData._mute_bgm = AudioManager.GetBGM_Mute ();
			localData._mute_se = AudioManager.GetSE_Mute ();
			localData._mute_voice = AudioManager.GetVOICE_Mute ();
			
			localData.Save ();
		}
	}
}
