namespace GameLib {
	/// <summary>
	/// スカウト画面から演出シーンへ渡すスカウトの実行内容.
	/// </summary>
	public class ScoutPlayData {
		public int	_scout_id;		//!< スカウトID.
		public int	_tryNum;		//!< 実行回数.
		public int	_scoutNum;		//!< 1回で引く人数.
		public int	_useItemId;		//!< 使うアイテムID.
		public bool	_isFree;		//!< 無料で引くか.
	}
}
