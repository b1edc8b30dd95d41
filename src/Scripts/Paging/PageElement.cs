/*
 * A page of fixed width and height that can find a callback handler on another object. The handler
 * is the first component on _callBackInterface that implements PagingElementCallBackInterface. It
 * is searched for once, either at Start or on the first getElementCallbackInterface call,
 * whichever comes first.
 */
using UnityEngine;

namespace Paging
{

public class PageElement : MonoBehaviour {
	//---------------------------------------------------------------------
	// 変数
	//---------------------------------------------------------------------
	// 表示サイズ
	[SerializeField] public int _width;
	[SerializeField] public int _height;
	[SerializeField] private GameObject _callBackInterface;
	
	//---------------------------------------------------------------------
	// PageInterface
	//---------------------------------------------------------------------
	private bool _isSearch = false;
	private PagingElementCallBackInterface _interface = null;

	//---------------------------------------------------------------------
	//開始処理
	//---------------------------------------------------------------------
	void Start () {
		searchCallbackInterface ();
	}

	/// <summary>
	/// _isSearch is set even when nothing is found or _callBackInterface is null, so a handler
	/// assigned later is never picked up.
	/// </summary>
	private void searchCallbackInterface () {
		if (!_isSearch && _callBackInterface != null) {
			Component[] components = _callBackInterface.GetComponents (typeof (Component));
			for (int i = 0; i < components.Length; i++)	{
				if (components [i] is PagingElementCallBackInterface)	{
					_interface = components [i] as PagingElementCallBackInterface;
					break;
				}
			}
		}
		_isSearch = true;
	}

	//---------------------------------------------------------------------
	//更新処理
	//---------------------------------------------------------------------
	void Update () {
	
	}
	//---------------------------------------------------------------------
	// サイズ
	//---------------------------------------------------------------------
	virtual internal int getPageWidth () {
		return _width;
	}
	
	virtual internal int getPageHeight () {
		return _height;
	}

	/// <summary>
	/// Can be called before Start, since it runs the search itself if it has not happened yet;
	/// returns null when no handler was found.
	/// </summary>
	internal PagingElementCallBackInterface getElementCallbackInterface () {
		if (!_isSearch) {
			searchCallbackInterface ();
		}
		return _interface;
	}
}
}
