namespace Paging
{
	/// <summary>
	/// ページングの遷移を受け取る側（ページの_callBackInterfaceのコンポーネントが実装する）
	/// </summary>
	public interface PagingElementCallBackInterface
	{
		// ページングの遷移開始時に通知します
		void OnAnimationStart(int beforePage, int afterPage);

		// ページングの遷移終了時に通知します
		void OnAnimationEnd(int beforePage, int afterPage);
	}
}
