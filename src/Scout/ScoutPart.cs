/*
 * One animated scene of the scout effect. Init loads the named SpriteStudio asset, puts it at the
 * origin on the given layer, applies the shared scout texture and registers the play-end callback.
 * SetActive(true) shows the scene and plays it from the start, and ActiveFalse stops and hides it.
 * Init must run before the other members, since they all use _ssp.
 */
using UnityEngine;

namespace Scout
{
	/// <summary>
	/// スカウト演出の一場面（スカウトのSSP一つ。表示すると再生し、終わると登録した関数を呼ぶ）
	/// </summary>
	public class ScoutPart : MonoBehaviour
	{
		protected SSPUnit _ssp = new SSPUnit();

		/// <summary>
		/// SSPはスカウト演出のアセット（_scout）と一緒に読まれる
		/// </summary>
		public static void LoadSSP(MonoBehaviour a_mono, string a_asset_key)
		{
		}

		protected void Init(int a_layer, Library_SpriteStudio.FunctionCallBackPlayEnd a_end_func, string a_ssp_name)
		{
			_ssp.LoadFile_fromResourceObj(Singleton<GameLib.GameAssetMgr>.GetInstance().Load2_scout_ssp<GameObject>("_scout", a_ssp_name));
			_ssp._obj.transform.position = Vector3.zero;
			_ssp._obj.layer = a_layer;
			_ssp.SetTextureAll(Singleton<ScoutProductionSaveData>.GetInstance()._ssp_texture);
			SetEndFunc(a_end_func);
		}

		public void SetEndFunc(Library_SpriteStudio.FunctionCallBackPlayEnd a_end_func)
		{
			_ssp._ssspr.FunctionPlayEnd = a_end_func;
		}

		/// <summary>
		/// 表示して最初から再生する（falseで隠す）
		/// </summary>
		public void SetActive(bool a_active = true)
		{
			_ssp._obj.SetActive(a_active);
			if (a_active)
			{
				_ssp.AnimationPlay(0, 1, -1, 0.0f);
			}
		}

		/// <summary>
		/// 止めて隠す
		/// </summary>
		public void ActiveFalse()
		{
			_ssp.AnimationStop();
			_ssp._obj.SetActive(false);
		}

		public void Delete()
		{
			_ssp.Delete();
		}
	}
}
