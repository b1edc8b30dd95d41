/*
 * Shows a warning dialog when the present count reaches PRESENT_MAX. Create instantiates the
 * dialog prefab, writes the count and opens it. The dialog's button closes it and fades to the
 * present scene.
 */
using UnityEngine;

namespace GameLib {
	/// <summary>
	/// プレゼントBOXがいっぱいの時の警告ダイアログ
	/// </summary>
	public class PresentBoxOverConfirm : ConfirmBase {
		// 警告を出すプレゼントの件数
		private const int PRESENT_MAX = 1000;

		[SerializeField] private TextUnit _num_text;		// 件数
		[SerializeField] private ButtonAction _button_goto;	// プレゼントBOXへ

		void Awake() {
			base.Awake();

			_button_goto.SetActionFunction(() => {
				Off();
				SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("present", 0.2f, -0.2f);
			});
		}

		/// <summary>
		/// プレゼントがいっぱいなら警告を出す
		/// </summary>
		public static void Create(int a_num) {
			// A count of 999 shows nothing; 1000 or more shows the dialog.
			if(a_num < PRESENT_MAX) {
				return;
			}
			GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Common/DialogPresentOver"));
			PresentBoxOverConfirm confirm = obj.GetComponent<PresentBoxOverConfirm>();
			confirm._num_text.SetText(a_num.ToString());
			confirm.On();
		}
	}
}
