/*
 * Shows the next step for raising the training menu limit. The steps come from the DataCache
 * entry, a dictionary of entries with extend and token. GetNextExtendData picks the smallest
 * extend above the current one. IsExtendMax is true when no such step exists or the cache entry is
 * absent. Open fills the before and after values for the limit and the coin balance, then shows
 * the dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using Chara;

namespace GameLib
{
	/// <summary>
	/// 特訓メニュー所持上限の拡張確認ダイアログ
	/// 拡張の段階(上限とハート数)はキャラ画面で受け取ったextend_data(キャッシュ"training_menu_extend_data")
	/// 拡張の通信先が無いので、表示して閉じるだけ
	/// </summary>
	public class ConfirmCharaTrainingLimitUp : ConfirmBase
	{
		[SerializeField] private TextUnit	_text_extend_before;	// 今の上限
		[SerializeField] private TextUnit	_text_extend_after;		// 拡張後の上限
		[SerializeField] private TextUnit	_text_cost_token;		// 拡張のハート数
		[SerializeField] private TextUnit	_text_token_before;		// 支払い前
		[SerializeField] private TextUnit	_text_token_after;		// 支払い後

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init(CharaTraining a_parent)
		{
			Off();
		}

		/// <summary>
		/// 上限まで拡張しているか
		/// </summary>
		public bool IsExtendMax()
		{
			return GetNextExtendData(GameMgr.GetInstance().GetTrainingData()._extend) == null;
		}

		/// <summary>
		/// 今の上限を指定して開く
		/// </summary>
		public void Open(string a_extend)
		{
			CharaTraining.ExtendData next_data = GetNextExtendData(a_extend);
			// The balance after paying is this sum minus the step's token, e.g. 500 with a cost of
			// 100 shows 400. Nothing clamps it, so the text can show a negative number.
			int current_coin = GameMgr.GetInstance().GetVirtualCurrancySum();

			_text_extend_before.SetText(a_extend, 0, true);
			_text_extend_after.SetText(next_data._extend.ToString(), 0, true);
			_text_cost_token.SetText(next_data._token.ToString(), 0, false);
			_text_token_before.SetText(current_coin.ToString(), 0, true);
			_text_token_after.SetText((current_coin - next_data._token).ToString(), 0, true);

			On();
		}

		/// <summary>
		/// 次の拡張段階（上限まで拡張していればnull）
		/// </summary>
		private CharaTraining.ExtendData GetNextExtendData(string a_extend)
		{
			object extend_data = Singleton<DataCache>.GetInstance().getData("training_menu_extend_data");
			if(extend_data == null)
			{
				return null;
			}

			int extend = int.Parse(a_extend);
			CharaTraining.ExtendData ret = null;
			foreach(object value in (extend_data as Dictionary<string, object>).Values)
			{
				Dictionary<string, object> src = value as Dictionary<string, object>;
				CharaTraining.ExtendData data = new CharaTraining.ExtendData();
				data._extend = int.Parse(src["extend"].ToString());
				data._token = int.Parse(src["token"].ToString());
				// Keeps the smallest step above the current limit, e.g. steps 10, 20 and 30 with a
				// current limit of 20 return 30.
				if(data._extend > extend && (ret == null || data._extend < ret._extend))
				{
					ret = data;
				}
			}
			return ret;
		}
	}
}
