namespace Deck2 {
	/// <summary>
	/// デッキ編集の操作（元に戻す・やり直すためにマネージャが積む）.
	/// </summary>
	public interface ICommand {
		void Do();		//!< 実行.
		void Undo();	//!< 元に戻す.
		void Redo();	//!< やり直す.
	}
}
