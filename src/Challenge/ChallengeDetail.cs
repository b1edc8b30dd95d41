/*
 * A detail dialog for one challenge. It is created from a prefab on first use, then SetData fills
 * in its texts and icon and opens it.
 */
using UnityEngine;

namespace Challenge
{
	/// <summary>
	/// チャレンジの詳細ダイアログ（内容・説明・報酬・期限）
	/// </summary>
	public class ChallengeDetail : ConfirmBase
	{
		/// <summary>
		/// 詳細に出す内容
		/// </summary>
		public class DetailData
		{
			public int challenge_id;
			public string challenge_text;
			public string detail_text;
			public string name;			// 報酬の名前と数
			public string end_date;		// 期限（無ければ空）
			public int icon_type;
			public int icon_id;
			public int icon_pose;
			public int icon_costume;
		}

		[SerializeField] private TextUnit _challenge_text;
		[SerializeField] private TextUnit _detail_text;
		[SerializeField] private TextUnit _name;
		[SerializeField] private TextUnit _end_date;
		[SerializeField] private ObjectIcon _icon;

		/// <summary>
		/// Shared by every caller through Instance.
		/// </summary>
		private static ChallengeDetail _instance = null;

		/// <summary>
		/// シーンのダイアログ（無ければプレハブから作る）
		/// </summary>
		public static ChallengeDetail Instance {
			get {
				// Unity's null check is also true once the object has been destroyed, so a new
				// hidden dialog is built from the prefab.
				if (_instance == null) {
					_instance = ((GameObject)Instantiate(Resources.Load("Prefabs/Challenge/ChallengeDetail"))).GetComponent<ChallengeDetail>();
					_instance.gameObject.SetActive(false);
				}
				return _instance;
			}
		}

		/// <summary>
		/// 内容を出して開く
		/// </summary>
		public void SetData(DetailData a_data)
		{
			_challenge_text.SetText(a_data.challenge_text);
			_detail_text.SetText(a_data.detail_text);
			_name.SetText(a_data.name);
			_end_date.SetText(a_data.end_date);
			// The int icon_type is cast to ObjectIcon.TYPE. The icon is fixed at SIZE_96 with a
			// frame that does not respond to taps.
			_icon.SetIcon((ObjectIcon.TYPE)a_data.icon_type, ObjectIcon.SIZE.SIZE_96, a_data.icon_id, a_data.icon_pose, a_data.icon_costume, ObjectIcon.FRAME.NOT_TOUCH);
			On();
		}
	}
}
