/*
 * Plays the popup for the previous league result. The setter stores the result and callback.
 * StartDragonLeaguePrevResultEffect writes the texts, wires the close button and activates the
 * object. Closing runs the callback and then destroys this object.
 */
using UnityEngine;

namespace GameLib {
	/// <summary>
	/// 龍聯盟の前回の順位変動の結果を見せる演出（閉じると呼び出し元へ戻る）
	/// </summary>
	public class DragonLeague2PrevResultEffect : MonoBehaviour {
		private DragonLeague2Data.DragonLeague2PrevResultData _result;
		private System.Action _end_callback;

		public void SetDragonLeaguePrevResultEffectData(DragonLeague2Data a_data, DragonLeague2Data.DragonLeague2PrevResultData a_result, System.Action a_end_callback) {
			_result = a_result;
			_end_callback = a_end_callback;
		}

		public void StartDragonLeaguePrevResultEffect() {
			// The stored stage is shown one higher, so 0 is shown as 1.
			Common.SetFindTextVal2(gameObject, "_dytext_stage", (_result._stage + 1).ToString());
			Common.SetFindTextVal2(gameObject, "_dytext_rank", Common.GetValueCommaStr(_result._rank));
			Common.GetFindGameObj_formPath(gameObject, "btn_close").GetComponent<ButtonAction>().SetActionFunction(() => {
				_end_callback();
				Destroy(gameObject);
			});
			gameObject.SetActive(true);
		}
	}
}
