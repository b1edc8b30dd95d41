namespace Treatment
{
	/// <summary>
	/// 医局画面の共通処理
	/// </summary>
	public class StdTreatment
	{
		// タブが切り替えられたか
		private static bool _treatment_tab_change_flg = false;

		/// <summary>
		/// タブ切り替えフラグを設定
		/// </summary>
		public static void setTreatmentTabChangeFlg(bool a_flg)
		{
			_treatment_tab_change_flg = a_flg;
		}
	}
}
