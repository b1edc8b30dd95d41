/*
 * A drag lever for one audio channel, chosen by the name of _myparent ("Bgm", "Se" or "Voice").
 * Init binds the matching AudioManager mute and volume functions into dictionaries keyed by those
 * names. It measures the track ends in screen x from _min and _max, splits the track into 10 equal
 * steps (levels 0 to 10) and places the knob at the current volume. Dragging turns the mouse x
 * into a level, writes mute and volume straight to AudioManager, and updates the bar and the text.
 * On release the knob snaps to the chosen step. The sound on/off icons drive DesableAudioVolume
 * and EnableAudioVolume.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Setting
{
	public class SettingControlIcon: MonoBehaviour
	{
		private delegate void SetAudioMute (bool flag);

		private delegate float GetAudioVolume ();

		private delegate void SetAudioVolume (float volume_level);

		/// <summary>
		/// Screen-x distance of each of the 11 stops from the left end of the track; the index is
		/// the volume level.
		/// </summary>
		private float[] _control_screen_position_x_array = new float[11];

		private Vector3 _default_control_screen_point;

		/// <summary>
		/// A world-space correction added in MoveControlPositionX, so that placing the knob from a
		/// screen point keeps its position relative to that point.
		/// </summary>
		private Vector3 _offset;

		/// <summary>
		/// Half a step. Dragging adds it to the mouse offset so that the level rounds to the
		/// nearest stop instead of down.
		/// </summary>
		private float _halfOffset;

		private float _Control_Screen_Position_X_Min;

		private float _Control_Screen_Position_X_Max;

		[SerializeField]
		private GameObject _parent;

		[SerializeField]
		private TextUnit _volume_level_text;

		[SerializeField]
		private SettingSoundIconOff _sound_icon_off;

		[SerializeField]
		private SettingSoundIconOn _sound_icon_on;

		[SerializeField]
		private GameObject _myparent;

		[SerializeField]
		private GameObject _min;

		[SerializeField]
		private GameObject _max;

		private Dictionary<string,SetAudioMute> SetAudioMute_dic = new Dictionary<string, SetAudioMute>();

		private Dictionary<string,GetAudioVolume> GetAudioVolume_dic = new Dictionary<string, GetAudioVolume>();

		private Dictionary<string,SetAudioVolume> SetAudioVolume_dic = new Dictionary<string, SetAudioVolume>();

		[SerializeField]
		private SpriteUtil.BarSpriteRenderer _barSprite;

		private int _tmp_volume_level;

		public SettingControlIcon ()
		{
		}

		public void Init ()
		{
			SetAudioMute_dic ["Bgm"] = new SetAudioMute (AudioManager.SetBGM_Mute);
			GetAudioVolume_dic ["Bgm"] = new GetAudioVolume (AudioManager.GetBGM_Volume);
			SetAudioVolume_dic ["Bgm"] = new SetAudioVolume (AudioManager.SetBGM_Volume);

			SetAudioMute_dic ["Se"] = new SetAudioMute (AudioManager.SetSE_Mute);
			GetAudioVolume_dic ["Se"] = new GetAudioVolume (AudioManager.GetSE_Volume);
			SetAudioVolume_dic ["Se"] = new SetAudioVolume (AudioManager.SetSE_Volume);

			SetAudioMute_dic ["Voice"] = new SetAudioMute (AudioManager.SetVOICE_Mute);
			GetAudioVolume_dic ["Voice"] = new GetAudioVolume (AudioManager.GetVOICE_Volume);
			SetAudioVolume_dic ["Voice"] = new SetAudioVolume (AudioManager.SetVOICE_Volume);

			_Control_Screen_Position_X_Min = Camera.main.WorldToScreenPoint (new Vector3 (_min.transform.position.x, 0f, 0f)).x;
			_Control_Screen_Position_X_Max = Camera.main.WorldToScreenPoint (new Vector3 (_max.transform.position.x, 0f, 0f)).x;

			// For example, with min 100 and max 600 the step is 50, the stops are 0, 50, …, 500,
			// and _halfOffset is 25.
			float steps = (_Control_Screen_Position_X_Max - _Control_Screen_Position_X_Min) / 10;
			for (int i = 0; i < _control_screen_position_x_array.Length; i++) {
				_control_screen_position_x_array [i] = i * steps;
			}

			_halfOffset = steps / 2f;

			_barSprite.MaxVal = 10f;
			_barSprite.MinVal = 0f;
			_barSprite.UpdateSprite ();

			InitControlPositionX ();

			bool mute = false;
			switch (_myparent.name) {
				
				case "Bgm":
					mute = AudioManager.GetBGM_Mute();
					break;
				
				case "Se":
					mute = AudioManager.GetSE_Mute();
					break;
				
				case "Voice":
					mute = AudioManager.GetVOICE_Mute();
					break;
				
				default:
					break;
			}

			// The 0–1 volume is scaled to 0–10 and truncated, so 0.75 becomes 7.
			int volume_level = (int)(GetAudioVolume_dic [_myparent.name] () * 10);

			// A muted channel is shown at level 0 whatever its stored volume. The on icon is
			// activated only for levels of 1 or more.
			if (mute) {
				volume_level = 0;
				_sound_icon_on.Disable ();
			} 

			SetVolumeLevel (volume_level);

			if (1 <= volume_level) {
				_sound_icon_on.Active ();
			}
			_tmp_volume_level = (int)volume_level;
		}

		private void Update ()
		{
		}

		private void InitControlPositionX ()
		{
			_default_control_screen_point = Camera.main.WorldToScreenPoint (transform.position);
			float cXpos = Camera.main.WorldToScreenPoint (new Vector3 (transform.position.x, _default_control_screen_point.y, _default_control_screen_point.z)).x;
			Vector3 CrtlPosScrToWorld = Camera.main.ScreenToWorldPoint (new Vector3 (cXpos, _default_control_screen_point.y, _default_control_screen_point.z));
			
			_offset = transform.position - CrtlPosScrToWorld;
		}

		private void OnMouseDrag ()
		{
			MovePosision (false, true);
		}

		private void MovePosision (bool isAdjust, bool isHalfOffset)
		{
			float current_mouse_screen_point_x = Input.mousePosition.x;

			// Clamps the mouse to the track, so levels stay within 0–10.
			if (current_mouse_screen_point_x <= _Control_Screen_Position_X_Min) {
				current_mouse_screen_point_x = _Control_Screen_Position_X_Min;
			} 
			if (_Control_Screen_Position_X_Max <= current_mouse_screen_point_x) {
				current_mouse_screen_point_x = _Control_Screen_Position_X_Max;
			} 

			float origin_mouse_screen_point_x = current_mouse_screen_point_x - _Control_Screen_Position_X_Min;

			// Anything left of the first stop (below 50 in the example) mutes the channel;
			// anything else unmutes it.
			if (_control_screen_position_x_array [1] > origin_mouse_screen_point_x) {
				_sound_icon_off.Active ();

				SetAudioMute_dic [_myparent.name] (true);
			} else {
				_sound_icon_on.Active ();

				SetAudioMute_dic [_myparent.name] (false);
			}

			// Stops are ascending, so the last i whose stop lies at or below the mouse offset,
			// plus half a step when asked, wins. The volume setter runs for each qualifying stop
			// and ends with that last one. Example: offset 130 plus 25 gives 155, so stops up to
			// 150 qualify and the level is 3; without the half step it would be 2.
			for (int i = 0; i < _control_screen_position_x_array.Length; i++) {
				int volume_level = i;

				float diff = _control_screen_position_x_array [i] - origin_mouse_screen_point_x;
				if (isHalfOffset) {
					diff = _control_screen_position_x_array [i] - (origin_mouse_screen_point_x + _halfOffset);
				}

				if (diff < 0.001f) {
					_tmp_volume_level = volume_level;
					_volume_level_text._text = volume_level.ToString ();

					SetAudioVolume_dic [_myparent.name] (volume_level / 10f);
				}
			}

			// While dragging, the knob follows the clamped mouse; on release it snaps to the stop
			// of the chosen level.
			if (isAdjust) {
				current_mouse_screen_point_x = _control_screen_position_x_array [_tmp_volume_level] + _Control_Screen_Position_X_Min;
			}

			_barSprite.Val = _tmp_volume_level;
			_barSprite.UpdateSprite ();

			MoveControlPositionX (current_mouse_screen_point_x);
		}

		private void OnMouseUp ()
		{
			MovePosision (true, true);
		}

		private void MoveControlPositionX (float current_mouse_screen_position_x)
		{
			Vector3 curMousePos = new Vector3 (current_mouse_screen_position_x, _default_control_screen_point.y, _default_control_screen_point.z);
			Vector3 CursorPos = Camera.main.ScreenToWorldPoint (curMousePos);
			CursorPos += _offset;
			transform.position = CursorPos;
		}

		/// <summary>
		/// Only moves the knob, bar and text and records the level; it does not touch AudioManager.
		/// volume_level must be 0–10 or the array index throws.
		/// </summary>
		public void SetVolumeLevel (int volume_level)
		{
			float current_mouse_screen_position_x = _control_screen_position_x_array [volume_level] + _Control_Screen_Position_X_Min;
			MoveControlPositionX (current_mouse_screen_position_x);

			_barSprite.Val = volume_level;
			_barSprite.UpdateSprite ();

			_volume_level_text._text = volume_level.ToString ();
			_tmp_volume_level = volume_level;
		}

		/// <summary>
		/// Shows level 0 and mutes the channel. The stored AudioManager volume is left unchanged.
		/// </summary>
		public void DesableAudioVolume ()
		{
			SetVolumeLevel (0);
			_sound_icon_off.Active ();

			SetAudioMute_dic [_myparent.name] (true);
		}

		/// <summary>
		/// Any previous level is ignored; the lever resets to 5, and since 5 &gt; 0 the channel is
		/// unmuted at volume 0.5.
		/// </summary>
		public void EnableAudioVolume ()
		{
			_tmp_volume_level = 5;
			SetVolumeLevel (_tmp_volume_level);

			if (_tmp_volume_level > 0) {
				_sound_icon_on.Active ();

				SetAudioMute_dic [_myparent.name] (false);
				SetAudioVolume_dic [_myparent.name] (_tmp_volume_level / 10f);
			}
		}
	}
}
