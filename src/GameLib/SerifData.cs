/*
 * Parses one character line of dialogue, with its voice and validity period, from a server
 * dictionary. IsEffective asks TimeManager.IsPeriod whether now falls within that period.
 */
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// キャラの台詞（週替わり台詞）1つ分.
	/// [chara/exe_chara_training.php: serif_data{キャラID→{番号→台詞}}]
	/// </summary>
	public class SerifData {
		public int		_chara_id;		//!< キャラID（表情・衣装付きの値もある）.
		public int		_place;			//!< 台詞を出す場所（100以上:救出・リーグなど）.
		public string	_voice;			//!< ボイス番号（"番号" か "番号/番号"、無ければ空）.
		public string	_serif;			//!< 台詞の文.
		public string	_start_time;	//!< 期間の開始日時.
		public string	_end_time;		//!< 期間の終了日時.

		/// <summary>
		/// サーバーの台詞データ1つから作る.
		/// </summary>
		public SerifData(object a_src) {
			// The source must be a Dictionary<string, object> holding every key read below;
			// anything else fails with a null reference or a missing key.
			Dictionary<string, object> data = a_src as Dictionary<string, object>;
			_chara_id	= int.Parse(data["chara_id"].ToString());
			_place		= int.Parse(data["place"].ToString());
			_voice		= data["voice"].ToString();
			_serif		= data["serif"].ToString();
			_start_time	= data["start_time"].ToString();
			_end_time	= data["end_time"].ToString();
		}

		/// <summary>
		/// 今が台詞の期間内か.
		/// </summary>
		public bool IsEffective() {
			return TimeManager.IsPeriod(_start_time, _end_time);
		}
	}
}
