/*
 * A button that opens a help page in a new WebView object with a close button under it. Closing
 * hides and destroys that object, clears the field and calls the optional close callback. Pressing
 * again while a page is open, or with no URL, does nothing.
 */
using UnityEngine;

namespace help
{
	/// <summary>
	/// ヘルプボタン（押すとヘルプのページをWebViewで開く）
	/// </summary>
	public class HelpButtonAction : ButtonAction
	{
		[SerializeField] private string	_help_url	= string.Empty;		// ヘルプのURL

		private System.Action	_close_func	= null;		// ヘルプを閉じた時
		private GameObject		_web_obj	= null;		// 開いているWebView

		new void Awake()
		{
			// new hides ButtonAction's Awake, so base.Awake() has to be called before the press
			// action is set.
			base.Awake();
			SetDecisionState(State.NONE);
			SetActionFunction(ActionScene);
		}

		/// <summary>
		/// ヘルプのURLを設定
		/// </summary>
		public void SetHelpUrl(string a_url)
		{
			_help_url = a_url;
		}

		/// <summary>
		/// ヘルプを閉じた時に呼ぶ関数を設定
		/// </summary>
		public void SetCloseFunc(System.Action a_func)
		{
			_close_func = a_func;
		}

		/// <summary>
		/// ヘルプのページを開く
		/// </summary>
		public void ActionScene()
		{
			if (_web_obj != null || string.IsNullOrEmpty(_help_url))
			{
				return;
			}
			// A URL starting with "http" (https too) is used as given. Any other value is a path
			// that Common.GetWebPageServerURL turns into a full address.
			string url = _help_url.StartsWith("http") ? _help_url : Common.GetWebPageServerURL(_help_url);

			_web_obj = new GameObject("HelpWebView");
			WebViewObject web_view = _web_obj.AddComponent<WebViewObject>();
			web_view.Init(null);
			web_view.LoadURL(url);
			web_view.SetVisibility(true);

			// 閉じるボタン
			GameObject close_obj = new GameObject("btn_close");
			close_obj.transform.SetParent(_web_obj.transform, false);
			ButtonAction close_btn = close_obj.AddComponent<ButtonAction>();
			close_btn.SetPlaySe("se_0002");
			close_btn.SetActionFunction(() =>
			{
				web_view.SetVisibility(false);
				Destroy(_web_obj);
				_web_obj = null;
				if (_close_func != null)
				{
					_close_func();
				}
			});
		}
	}
}
