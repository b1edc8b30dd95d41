/*
 * Drives one row of a challenge list: SetData takes a ChallengeRowData, draws its number, name,
 * progress, reward icon and time limit, and keeps a copy in _row_data that the later handlers
 * read. When less than a day is left, Update redraws an hours:minutes:seconds countdown every
 * frame until it reaches zero. Once the progress value reaches the clear value, the receive button
 * replaces the detail button. Pressing it posts the challenge id to the web server. On success,
 * the row reports the matching Google Play Games achievement, starts the reward animation and
 * tells ChallengeSceneManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;

namespace Challenge {
	public class ChallengeRow : MonoBehaviour {
		[SerializeField]GameObject _progress;
		[SerializeField]GameObject _icon;
		/// <summary>
		/// Icon size passed to every ObjectIcon.SetIcon call in SetData.
		/// </summary>
		[SerializeField]ObjectIcon.SIZE _icon_size = ObjectIcon.SIZE.SIZE_96;
		[SerializeField]GameObject _no;
		[SerializeField]GameObject _name;
		[SerializeField]GameObject _item_name;
		[SerializeField]GameObject _value;
		[SerializeField]GameObject _complete;
		[SerializeField]GameObject _uncomplete;
		[SerializeField]TextUnit	_end_time;
		[SerializeField]GameObject _draw_time_obj;
		[SerializeField]ButtonAction _detail_btn;
		[SerializeField]ButtonAction _recieve_btn;
		[SerializeField]GameObject _new_obj;

		/// <summary>
		/// When set in the inspector, SetData draws the row as cleared, with the value shown equal
		/// to the clear value, whatever data is passed.
		/// </summary>
		[SerializeField]bool _complete_draw_flg = false;

		private ChallengeRowData _row_data;
		/// <summary>
		/// True only while the row shows a live countdown. SetData sets it when the end time is
		/// under a day away, and Update clears it when the time runs out.
		/// </summary>
		private bool _count_down_flg = false;


		/// <summary>
		/// Values for one row. _value and _clear_value are decimal integer strings, since SetData
		/// and the receive path parse them with int.Parse, which throws on other text.
		/// </summary>
		public struct ChallengeRowData {
			public int _challenge_type;
			public string _challenge_id;
			public string _obj_id;
			public string _challenge_name;
			public string _item_name;
			public string _value;
			public string _clear_value;
			public string _value_unit;
			public int	_clear_chk;
			public string _icon_path;
			public string _icon_num;
			public int _icon_type;
			public int _icon_id;
			public int _icon_pose;
			public int _icon_costume;
			public int _icon_extra_data;
			public string _chara_position;
			public bool _haveEndTime;
			public DateTime _end_time;
			public string _detail_message;
			public bool _new_flg;
		}

		/// <summary>
		/// 報酬の種類 (reward_expand の type)
		/// </summary>
		public static class ICON_TYPE {
			public const int CHARA_PHOTO = 1;
		}

		//---------------------------------------------
		// 初期化
		//---------------------------------------------
		private void OnValidate()
		{
			// _row_data is only filled by SetData, so inspector edits redraw the row only once a
			// row has been set.
			if (this._row_data._challenge_id != null)
			{
				this.SetData(this._row_data);
			}
		}

		//---------------------------------------------
		// 更新
		//---------------------------------------------
		private void Update() {
			if(this._count_down_flg) {
				// Hours, minutes and seconds are each padded to two digits, so 5400 seconds left
				// reads "01:30:00". Days are not shown, which fits because the countdown only runs
				// for under a day.
				TimeSpan time_span = TimeManager.DiffTime(_row_data._end_time);
				// Once the end time has passed, the text freezes at "00:00:00", the detail button
				// is hidden and the per-frame redraw stops.
				if(time_span.TotalSeconds < 0) {
					time_span = TimeSpan.Zero;
					_detail_btn.gameObject.SetActive(false);
					this._count_down_flg = false;
				}
				var time_text = time_span.Hours.ToString().PadLeft(2,'0') + ":";
				time_text    += time_span.Minutes.ToString().PadLeft(2,'0') + ":";
				time_text    += time_span.Seconds.ToString().PadLeft(2,'0');
				_end_time.SetText(time_text);
			}
		}


		//---------------------------------
		// データセット
		//---------------------------------
		public void SetData( ChallengeRowData in_data ) {
			if(this._recieve_btn != null) {
				this._recieve_btn.SetActionFunction( PushReceiveBtn );
			}
			this._row_data = in_data;

			if( true == this._complete_draw_flg ) {
				// Acts on the local copy, so the drawing below takes the cleared branch with value
				// equal to clear value.
				this.CompleteON(ref in_data);
			}


			_no.GetComponent<TextUnit>().SetText(in_data._challenge_id);
			_name.GetComponent<TextUnit>().SetText(in_data._challenge_name);

			if( in_data._clear_chk > 0 ) {
				_complete.SetActive(true);
				_uncomplete.SetActive(false);
				_progress.GetComponent<ChallengeProgress>().SetPer(100);
				_value.GetComponent<TextUnit>().SetText(in_data._value + "/" + in_data._clear_value);
			} else {
				_complete.SetActive(false);
				_uncomplete.SetActive(true);
				// Progress has reached the goal but is not yet claimed, so the receive button is
				// shown instead of the detail button.
				if(int.Parse(in_data._value) >= int.Parse(in_data._clear_value)) {
					_recieve_btn.gameObject.SetActive(true);
					_detail_btn.gameObject.SetActive(false);
				} else {
					_recieve_btn.gameObject.SetActive(false);
					_detail_btn.gameObject.SetActive(true);
				}

				// Example: value "3" and clear value "10" give 30 percent, passed to the progress
				// bar as an int.
				float per = float.Parse(in_data._value) / float.Parse(in_data._clear_value) * 100.0f;
				int sub_val = int.Parse(in_data._clear_value) -int.Parse(in_data._value);
				_value.GetComponent<TextUnit>().SetText(in_data._value + "/" + in_data._clear_value );
				_progress.GetComponent<ChallengeProgress>().SetPer((int)per);
			}

			ObjectIcon icon = _icon.GetComponent<ObjectIcon>();
			// GetHashCode on an int-based enum returns its underlying value, which is how the
			// stored int is matched against the enum.
			if(in_data._icon_type == ObjectIcon.TYPE.CHARA_ICON.GetHashCode()) { // キャラの場合
				icon.SetIcon(ObjectIcon.TYPE.CHARA_ICON,this._icon_size, in_data._icon_id, in_data._icon_pose, in_data._icon_costume, ObjectIcon.FRAME.NOT_TOUCH);
				icon.SetRarity(in_data._icon_extra_data, 1);
				_item_name.GetComponent<TextUnit>().SetText(in_data._item_name);
			} 
			else if (in_data._icon_type == ObjectIcon.TYPE.CROWN_ICON.GetHashCode()) {
				// The crown case is drawn as the golden crown icon. _row_data is rewritten as
				// well, so the detail dialog and reward animation, which read _row_data, show the
				// same icon.
				in_data._icon_id = (int)ObjectIcon.CROWN_TYPE.CROWN;
				_row_data._icon_id = (int)ObjectIcon.CROWN_TYPE.CROWN;
				_row_data._icon_type = ObjectIcon.TYPE.GOLDEN_CROWN_ICON.GetHashCode();
				icon.SetIcon((ObjectIcon.TYPE)_row_data._icon_type, this._icon_size, in_data._icon_id, 0, 0, ObjectIcon.FRAME.NOT_TOUCH);
				_item_name.GetComponent<TextUnit>().SetText(in_data._item_name + "×" + in_data._icon_num);
			} else {
				// Any other type is treated as a plain item icon, and _row_data keeps that type
				// for the later dialogs.
				_row_data._icon_type = ObjectIcon.TYPE.ITEM_ICON.GetHashCode();
				icon.SetIcon((ObjectIcon.TYPE)_row_data._icon_type, this._icon_size, in_data._icon_id, 0, 0, ObjectIcon.FRAME.NOT_TOUCH);
				_item_name.GetComponent<TextUnit>().SetText(in_data._item_name + "×" + in_data._icon_num);
			}

			_detail_btn.SetActionFunction( OpenDetailDialog );

			if(in_data._haveEndTime) {
				TimeSpan time_span = TimeManager.DiffTime(in_data._end_time);
				// With a day or more left, the row shows a fixed date with year, month and day
				// suffixes and a trailing "until" word, instead of a countdown. It hides the child
				// named "text_time_limit" and moves the label one unit left in world space.
				if(time_span.Days > 0) {
					//指定日以降は、日付だけ表示する
					GameObject time_obj = Common.GetFindGameObj_formPath(_draw_time_obj, "text_time_limit");
					time_obj.SetActive(false);
					DateTime time =  in_data._end_time;
					var time_text = time.Year.ToString().PadLeft(2,'0') + "年";
					time_text    += time.Month.ToString().PadLeft(2,'0') + "月";
					time_text    += time.Day.ToString().PadLeft(2,'0') + "日";
					time_text += "為止";
					this._end_time.transform.position = this._end_time.transform.position  + new Vector3(-1.0f,0.0f,0.0f);
					_end_time.SetText(time_text);
					this._count_down_flg = false;
				} else {
					//指定日以内は、残り時間を表示する
					this._count_down_flg = true;
					TimeSpan time_span2 = TimeManager.DiffTime(_row_data._end_time);
					if(time_span2.TotalSeconds < 0) {
						time_span2 = TimeSpan.Zero;
						_detail_btn.gameObject.SetActive(false);
						this._count_down_flg = false;
					}
					var time_text2 = time_span2.Hours.ToString().PadLeft(2,'0') + ":";
					time_text2    += time_span2.Minutes.ToString().PadLeft(2,'0') + ":";
					time_text2    += time_span2.Seconds.ToString().PadLeft(2,'0');
					_end_time.SetText(time_text2);
					_end_time.SetColor(new Color(255.0f/255.0f, 255.0f/255.0f, 0.0f,1));
				}
			} else {
				_end_time.SetText(string.Empty);
				this._count_down_flg = false;
				// Rows without an end time hide the whole time display.
				this._draw_time_obj.SetActive(false);
			}


			this._new_obj.SetActive(in_data._new_flg);
		}

		/// <summary>
		/// Recursively sets the layer on obj and every descendant.
		/// </summary>
		private void SetLayerForObject(GameObject obj, int layer)
		{
			obj.layer = layer;
			foreach (Transform child in obj.transform)
				SetLayerForObject(child.gameObject, layer);
		}

		/// <summary>
		/// Marks the given data as cleared by setting the clear check and copying the clear value
		/// into the current value.
		/// </summary>
		private void CompleteON(ref ChallengeRowData out_data) {
			out_data._clear_chk = 1;
			out_data._value = out_data._clear_value;
		}

		/// <summary>
		/// Fills the shared ChallengeDetail dialog from _row_data. The end date is formatted as
		/// month, day, hour and minute with unit suffixes, for example 03月05日09時07分, or left empty
		/// when the row has no end time.
		/// </summary>
		private void OpenDetailDialog() {

			ChallengeDetail.DetailData out_data = new ChallengeDetail.DetailData();
			out_data.icon_id = this._row_data._icon_id;
			out_data.icon_type = this._row_data._icon_type;
			out_data.name = ""+this._row_data._item_name + "×" + this._row_data._icon_num;
			out_data.challenge_id = int.Parse(this._row_data._challenge_id);
			out_data.challenge_text = this._row_data._challenge_name;
			out_data.icon_costume = _row_data._icon_costume;
			out_data.icon_pose = _row_data._icon_pose;
			if(_row_data._haveEndTime) {
				DateTime time =  this._row_data._end_time;
				var time_text = time.Month.ToString().PadLeft(2,'0') + "月";
				time_text    += time.Day.ToString().PadLeft(2,'0') + "日";
				time_text    += time.Hour.ToString().PadLeft(2,'0') + "時";
				time_text    += time.Minute.ToString().PadLeft(2,'0') + "分";
				out_data.end_date = time_text;
			}else {
				out_data.end_date = string.Empty;
			}

			out_data.detail_text = _row_data._detail_message;
			ChallengeDetail.Instance.SetData(out_data);
		}


		//----------------------------------------------------
		// 報酬受け取りボタン
		//----------------------------------------------------
		private void PushReceiveBtn() {
			// Hides the button and swaps its action for a no-op, so repeated taps before the reply
			// do not send a second request.
			_recieve_btn.SetActive(false);
			_recieve_btn.SetActionFunction( () => { return; });
			Recieve();
		}


		/// <summary>
		/// Flags the challenge as new in the scene manager, then posts its numeric id under
		/// "challenge_id" and calls SuccessRecieve when the request completes.
		/// </summary>
		private void Recieve() {
			ChallengeSceneManager.ClassInstance.SetDrawNewFlg(int.Parse (_row_data._challenge_id),true);
			HttpLoader loader = new HttpLoader();
			string url = Common.GetWebServerURL("web/challenge/exe_present_challenge.php");
			Dictionary<string,object> post = new Dictionary<string, object>();
			//クリアしたチャレンジのID
			post.Add("challenge_id",int.Parse(_row_data._challenge_id));
			loader.Startup();
			loader.AddRequest( "ChallengeRecieve", url, post, HttpRequest2.SIMPLE_MODE.NONE, true );
			loader.SetCmpCallback(SuccessRecieve);
			loader.StartRequest();
		}


		private void SuccessRecieve(HttpLoader http_loader) {
			Common.Log2("Success to amz TW server.", (int)CommonColorDefine.eCOLOR_DEFINE.BLUE);

			//GPGS実績登録
			var gpgs = typeof(GPGS);
			var ach_array = gpgs.GetFields();

			foreach(var ach in ach_array) {
				if( ach.Name.Substring(17) == _row_data._challenge_id ) {
					string id = ach.GetValue(ach).ToString();
					// If the user is not signed in, the code authenticates first and reports 100
					// percent progress only when sign-in succeeds. Otherwise it reports straight
					// away.
					if( !Social.localUser.authenticated ) {
						Social.localUser.Authenticate ((bool result) => {
							if (result) {
								GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(id, 100.0, (bool value) => {
									Common.Log2("GPGS ACHIVE "+value, (int)CommonColorDefine.eCOLOR_DEFINE.BLUE);
								});
							}
						});
					} else {
						Common.Log2("configure Achivement list.", (int)CommonColorDefine.eCOLOR_DEFINE.BLUE);

						GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(id, 100.0, (bool value) => {
							Common.Log2("GPGS ACHIVE "+value, (int)CommonColorDefine.eCOLOR_DEFINE.BLUE);
						});
					}
					break;
				}
			}

			// The reward animation is built from _row_data, so the icon type rewritten in SetData
			// is the one shown.
			ChallengeRecieveReward.RecieveRewardData in_data;
			in_data = new ChallengeRecieveReward.RecieveRewardData();
			in_data._icon_type = _row_data._icon_type;
			in_data._icon_id = _row_data._icon_id;
			in_data._icon_name = "" + _row_data._item_name;
			in_data._icon_num = _row_data._icon_num;
			in_data._icon_pose = _row_data._icon_pose;
			in_data._icon_costume = _row_data._icon_costume;
			in_data._icon_extra_data = _row_data._icon_extra_data;
			ChallengeRecieveReward.Instance.StartAnime(in_data);
			ChallengeSceneManager.ClassInstance.AfterRecieve( _row_data._challenge_type, _row_data._challenge_id );
			this._new_obj.SetActive(true);
		}
				

		/// <summary>
		/// Redraws the row as cleared from the stored clear value alone, and drops any time text
		/// and countdown.
		/// </summary>
		public void ChangeComplete() {
			_complete.SetActive(true);
			_uncomplete.SetActive(false);
			_progress.GetComponent<ChallengeProgress>().SetPer(100);
			_value.GetComponent<TextUnit>().SetText(_row_data._clear_value + "/" + _row_data._clear_value);
			this._end_time.SetText(string.Empty);
			this._count_down_flg = false;
		}

		public void SetRecordId(int id) {

		}
	}
}
