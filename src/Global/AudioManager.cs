/*
 * Keeps sound state without playing any audio. The BGM name, volumes, mute flags and looping SEs
 * live in static fields shared by every caller. setupAfterInstall copies the saved volumes and
 * mutes from local data, so it needs that data to exist; the setters change only the in-memory
 * values. SE loads, SEs and voices finish at once by calling their callback synchronously, so
 * callers continue within the same call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// サウンド管理（BGM・SE・ボイス）
/// この端末では音は鳴らないので、要求された内容と設定だけを持つ
/// </summary>
public class AudioManager : SingletonMonoBehaviour2<AudioManager>
{
	private static string	_bgm_name		= string.Empty;		// 再生中のBGM
	private static float	_bgm_volume		= 1.0f;
	private static float	_se_volume		= 1.0f;
	private static float	_voice_volume	= 1.0f;
	private static bool		_bgm_mute		= false;
	private static bool		_se_mute		= false;
	private static bool		_voice_mute		= false;
	private static bool		_loop_se_suspend	= false;
	/// <summary>
	/// Maps each looping SE name to its group, or to null when no group was given. PlaySe with
	/// a_loop adds or overwrites an entry, and UnloadSe or StopSe removes it.
	/// </summary>
	private static Dictionary<string, string>	_loop_se	= new Dictionary<string, string>();	// 再生中のループSE（SE名→グループ）

	/// <summary>
	/// インストール後の設定（保存されている音量を反映）
	/// </summary>
	public void setupAfterInstall()
	{
		// The saved values are copied in, so later changes to local data do not reach here until
		// this runs again.
		GameLib.LocalData local_data = GameLib.GameMgr.GetInstance().Loacl_data;
		_bgm_volume		= local_data._volume_bgm;
		_se_volume		= local_data._volume_se;
		_voice_volume	= local_data._volume_voice;
		_bgm_mute		= local_data._mute_bgm;
		_se_mute		= local_data._mute_se;
		_voice_mute		= local_data._mute_voice;
	}

	/// <summary>
	/// サウンドのロードが終わったか（ロードはすぐ終わる）
	/// </summary>
	public bool IsLoadingEnd()
	{
		return true;
	}

	public static string GetAudioFileExtension()
	{
		return ".ogg";
	}

	//---------------------------------------------------------------------
	// BGM
	//---------------------------------------------------------------------
	public static void PlayBgm(string a_name, float a_fade_time = 0f, bool a_loop = true)
	{
		// The fade time and loop flag are ignored; only the name is kept, and GetPlayBgm returns
		// it until StopBgm clears it to an empty string.
		_bgm_name = a_name;
	}

	public static void StopBgm()
	{
		_bgm_name = string.Empty;
	}

	public static string GetPlayBgm()
	{
		return _bgm_name;
	}

	/// <summary>
	/// BGMを一時停止（アプリ中断時）
	/// </summary>
	public void StopSoundBgm(float a_fade_time)
	{
		// 鳴っている音はない
	}

	/// <summary>
	/// 一時停止したBGMを再開
	/// </summary>
	public void RestartSoundBgm()
	{
		// 鳴らす音はない
	}

	//---------------------------------------------------------------------
	// SE
	//---------------------------------------------------------------------
	/// <summary>
	/// SEをロード（音源は空なのですぐ終わる）
	/// </summary>
	public static void LoadSe(string a_name, System.Action a_callback = null)
	{
		if (a_callback != null)
		{
			a_callback();
		}
	}

	public static void UnloadSe(string a_name)
	{
		_loop_se.Remove(a_name);
	}

	/// <summary>
	/// SEを鳴らす（ループ以外はすぐ終わる）
	/// </summary>
	public static void PlaySe(string a_name, string a_group = null, bool a_loop = false, System.Action a_callback = null)
	{
		if (a_loop)
		{
			// Only looping SEs are recorded. Playing the same name again replaces its group, and a
			// null group stays null, so StopSe(null) would match that entry by group.
			_loop_se[a_name] = a_group;
		}
		if (a_callback != null)
		{
			a_callback();
		}
	}

	/// <summary>
	/// SEを止める（SE名かグループ名）
	/// </summary>
	public static void StopSe(string a_name)
	{
		// Keys are gathered first and removed afterwards because a Dictionary throws when it is
		// changed during enumeration. A name can match either an SE or a group, e.g. entries a→g
		// and b→g are both removed by StopSe("g").
		List<string> stop_list = new List<string>();
		foreach (KeyValuePair<string, string> pair in _loop_se)
		{
			if (pair.Key == a_name || pair.Value == a_name)
			{
				stop_list.Add(pair.Key);
			}
		}
		foreach (string name in stop_list)
		{
			_loop_se.Remove(name);
		}
	}

	public static bool IsPlaySe(string a_name)
	{
		// While suspended, every loop SE reads as not playing, but the entries stay and read as
		// playing again after ResumeLoopSe.
		return !_loop_se_suspend && _loop_se.ContainsKey(a_name);
	}

	public static void SuspendLoopSe()
	{
		_loop_se_suspend = true;
	}

	public static void ResumeLoopSe()
	{
		_loop_se_suspend = false;
	}

	//---------------------------------------------------------------------
	// ボイス
	//---------------------------------------------------------------------
	/// <summary>
	/// キャラボイスを鳴らす（すぐ終わる）
	/// </summary>
	public static void PlayVoice(int a_chara_id, int a_voice_no, string a_group = null, bool a_overwrite = true, System.Action a_callback = null, int a_costume_id = 0)
	{
		if (a_callback != null)
		{
			a_callback();
		}
	}

	//---------------------------------------------------------------------
	// 音量・ミュート
	//---------------------------------------------------------------------
	public static float GetBGM_Volume()		{ return _bgm_volume; }
	public static float GetSE_Volume()		{ return _se_volume; }
	public static float GetVOICE_Volume()	{ return _voice_volume; }
	public static bool GetBGM_Mute()		{ return _bgm_mute; }
	public static bool GetSE_Mute()			{ return _se_mute; }
	public static bool GetVOICE_Mute()		{ return _voice_mute; }
	public static void SetBGM_Volume(float a_volume)	{ _bgm_volume = a_volume; }
	public static void SetSE_Volume(float a_volume)		{ _se_volume = a_volume; }
	public static void SetVOICE_Volume(float a_volume)	{ _voice_volume = a_volume; }
	public static void SetBGM_Mute(bool a_mute)		{ _bgm_mute = a_mute; }
	public static void SetSE_Mute(bool a_mute)		{ _se_mute = a_mute; }
	public static void SetVOICE_Mute(bool a_mute)	{ _voice_mute = a_mute; }
}
