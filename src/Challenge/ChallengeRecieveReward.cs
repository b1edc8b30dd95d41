/*
 * A reward pop-up created from a prefab on first use. StartAnime fills in its icon and name and
 * opens it.
 */
using UnityEngine;

namespace Challenge
{
	/// <summary>
	/// 報酬を受け取った時の演出（報酬を出して開き、閉じるボタンで閉じる）
	/// </summary>
	public class ChallengeRecieveReward : ConfirmBase
	{
		/// <summary>
		/// 受け取った報酬
		/// </summary>
		public class RecieveRewardData
		{
			public int _icon_type;
			public int _icon_id;
			public string _icon_name;
			public string _icon_num;
			public int _icon_pose;
			public int _icon_costume;
			public int _icon_extra_data;	// キャラのレア度
		}

		[SerializeField] private ObjectIcon _icon;
		[SerializeField] private TextUnit _name;

		private static ChallengeRecieveReward _instance = null;

		/// <summary>
		/// シーンの演出（無ければプレハブから作る）
		/// </summary>
		public static ChallengeRecieveReward Instance {
			get {
				if (_instance == null) {
					// Built hidden; StartAnime's On makes it visible.
					_instance = ((GameObject)Instantiate(Resources.Load("Prefabs/Challenge/ChallengeRecieveReward"))).GetComponent<ChallengeRecieveReward>();
					_instance.gameObject.SetActive(false);
				}
				return _instance;
			}
		}

		/// <summary>
		/// 報酬を出して開く
		/// </summary>
		public void StartAnime(RecieveRewardData a_data)
		{
			_icon.SetIcon((ObjectIcon.TYPE)a_data._icon_type, ObjectIcon.SIZE.SIZE_120, a_data._icon_id, a_data._icon_pose, a_data._icon_costume, ObjectIcon.FRAME.NOT_TOUCH);
			// Rarity is shown only for character photos, using _icon_extra_data.
			if (a_data._icon_type == ChallengeRow.ICON_TYPE.CHARA_PHOTO) {
				_icon.SetRarity(a_data._icon_extra_data, 1);
			}
			// Name and count are joined by "×", for example "Gold×100".
			_name.SetText(a_data._icon_name + "×" + a_data._icon_num);
			On();
		}
	}
}
