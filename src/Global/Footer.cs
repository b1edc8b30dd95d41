/*
 * Footer that binds its return button to a fade transition and shows the help button only when
 * help_url is set. Return goes to the scene set by SetReturnScene, or back one entry in
 * FadeManager history when none is set. A press during a fade is refused.
 */
using UnityEngine;

/// <summary>
/// フッター（戻るボタン・メッセージ・ヘルプボタン）
/// </summary>
public class Footer : MonoBehaviour
{
	/// <summary>
	/// フッターの種類
	/// </summary>
	public enum TYPE
	{
		DEFAULT,	// 戻る＋メッセージ＋ヘルプ
	}

	[SerializeField] private ButtonAction			_button_return	= null;		// 戻るボタン
	[SerializeField] private TextUnit				_text_message	= null;		// メッセージ
	[SerializeField] private help.HelpButtonAction	_button_help	= null;		// ヘルプボタン

	public string	help_url	= string.Empty;		// ヘルプのURL
	public int		help_id		= -1;				// ヘルプのID

	private string	_return_scene	= null;			// 戻る先のシーン（nullなら前のシーン）

	void Awake()
	{
		if (_button_return != null)
		{
			_button_return.SetActionFunction(Return);
		}
		SetType(TYPE.DEFAULT);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(TYPE a_type)
	{
		if (_button_return != null)
		{
			// Init binds Return again, replacing any action set earlier through
			// SetReturnActionFunction.
			_button_return.ResetState();
			_button_return.SetActionFunction(Return);
		}
		SetType(a_type);
	}

	/// <summary>
	/// 種類を設定して表示を更新（ヘルプのURLがある時だけヘルプボタンを出す）
	/// </summary>
	public void SetType(TYPE a_type)
	{
		if (_button_help != null)
		{
			// help_url is read at call time, so a change after Awake takes effect only on the next
			// SetType or Init.
			_button_help.gameObject.SetActive(!string.IsNullOrEmpty(help_url));
			_button_help.SetHelpUrl(help_url);
		}
	}

	public void setFooterType(TYPE a_type)
	{
		SetType(a_type);
	}

	/// <summary>
	/// メッセージを設定
	/// </summary>
	public void SetMessageText(string a_text)
	{
		_text_message.SetText(a_text);
	}

	/// <summary>
	/// 戻るボタンで戻るシーンを設定
	/// </summary>
	public void SetReturnScene(string a_scene)
	{
		_return_scene = a_scene;
	}

	/// <summary>
	/// 戻るボタンの処理を差し替える
	/// </summary>
	public void SetReturnActionFunction(ButtonAction.DelegateFunc a_func)
	{
		_button_return.SetActionFunction(a_func);
	}

	/// <summary>
	/// 戻るボタンの決定後の状態を設定
	/// </summary>
	public void SetReturnDecisionState(ButtonAction.State a_state)
	{
		_button_return.SetDecisionState(a_state);
	}

	// 戻る
	private void Return()
	{
		// During a fade the press is undone with ResetState, so the button stays usable and no
		// second transition is requested.
		if (FadeManager.isFade())
		{
			_button_return.ResetState();
			return;
		}
		// null means going back one history entry; when the history is empty, GoBack does nothing.
		if (_return_scene == null)
		{
			SingletonMonoBehaviour2<FadeManager>.Instance.GoBack(0.2f);
		}
		else
		{
			SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel(_return_scene, 0.2f, -0.2f);
		}
	}
}
