/*
 * Defines a menu button component that, once started, sets its tap action to fade into the "menu"
 * scene.
 */
namespace GameLib {
	/// <summary>
	/// メニュー
	/// </summary>
	public static class Menu {
		/// <summary>
		/// メニューボタン（押すとメニュー画面へ移る）
		/// </summary>
		public class ButtonMenu : ButtonAction {
			protected new void Start() {
				base.Start();
				SetActionFunction(() => {
					SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("menu", 0.2f, -0.2f);
				});
			}
		}
	}
}
