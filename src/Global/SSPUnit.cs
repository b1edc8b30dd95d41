/*
 * Owns one animation instance: it builds a holder object under a view, instantiates the source
 * prefab inside it and attaches a PartsRoot that tracks play state. The outer play, stop, pause
 * and query methods forward to that PartsRoot, so LoadFile_fromResourceObj must run before any of
 * them. Delete tears the holder down, and loading again calls Delete first.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLib;

/// <summary>
/// SpriteStudioのアニメーション1つ分（読み込み・再生・テクスチャ差し替え）
/// 絵は無いので、再生すると次のフレームで終わったことを知らせる
/// </summary>
public class SSPUnit
{
	/// <summary>アニメーション中のユーザーデータを受け取る</summary>
	public delegate void AnimationUserDataCallback(string a_data);

	/// <summary>
	/// SpriteStudioの再生オブジェクト
	/// </summary>
	public class PartsRoot : MonoBehaviour
	{
		/// <summary>データが無いので最終フレームは最大値とする</summary>
		public const int FRAME_NO_END = int.MaxValue;

		/// <summary>再生終了時のコールバック</summary>
		public Library_SpriteStudio.FunctionCallBackPlayEnd FunctionPlayEnd;
		/// <summary>現在のフレーム</summary>
		public int FrameNoNow;

		private bool _is_play;
		private bool _is_pause;
		private int _play_num;

		/// <summary>
		/// 再生（a_play_num:再生回数、0以下でループ）
		/// </summary>
		public void AnimationPlay(int a_no, int a_play_num)
		{
			_is_play = true;
			_is_pause = false;
			_play_num = a_play_num;
			// The frame restarts at 0 on every play call, even while already playing.
			FrameNoNow = 0;
		}

		public void AnimationStop()
		{
			_is_play = false;
		}

		public void AnimationPause(bool a_pause)
		{
			_is_pause = a_pause;
		}

		public bool AnimationCheckPlay()
		{
			return _is_play;
		}

		void Update()
		{
			// A play count of 0 or below keeps it playing until AnimationStop, and pausing holds
			// it unfinished.
			if (!_is_play || _is_pause || _play_num <= 0)
			{
				return;
			}
			// 最後まで再生した
			_is_play = false;
			// Finishing sets the frame to FRAME_NO_END before the callback runs, so a handler
			// reading FrameNoNow sees the end frame.
			FrameNoNow = FRAME_NO_END;
			if (FunctionPlayEnd != null)
			{
				FunctionPlayEnd(gameObject);
			}
		}
	}

	/// <summary>親オブジェクト</summary>
	public GameObject _obj { get; private set; }
	/// <summary>SSPのオブジェクト</summary>
	public GameObject _obj_ssp { get; private set; }
	/// <summary>再生オブジェクト</summary>
	public PartsRoot _ssspr { get; private set; }
	/// <summary>ユーザーデータのコールバック</summary>
	public AnimationUserDataCallback UserDataCallback { get; set; }

	private Dictionary<string, Texture> _texture_list = new Dictionary<string, Texture>();

	/// <summary>
	/// SSPを表示するViewオブジェクトを作る
	/// </summary>
	public static GameObject CreateSSPViewObj(GameObject a_parent)
	{
		// The view takes the parent's layer and sits at the parent's origin with unit scale, so
		// children placed at zero line up with the parent.
		GameObject view = new GameObject("View");
		view.transform.parent = a_parent.transform;
		view.transform.localPosition = Vector3.zero;
		view.transform.localScale = Vector3.one;
		view.layer = a_parent.layer;
		return view;
	}

	/// <summary>
	/// 読み込んだオブジェクトからSSPを作る（a_view:表示するView、nullで共通のView）
	/// </summary>
	public void LoadFile_fromResourceObj(Object a_src, bool a_is_clone = false, GameObject a_view = null)
	{
		// Deleting first means a reload never leaves the previous holder alive.
		Delete();

		GameObject view = (a_view != null) ? a_view : GameMgr.GetInstance().GetSSPViewDefaultObj();
		_obj = new GameObject("SSP");
		// With no view available, the holder stays at the scene root with its own layer.
		if (view != null)
		{
			_obj.transform.parent = view.transform;
			_obj.layer = view.layer;
		}
		_obj.transform.localPosition = Vector3.zero;

		_obj_ssp = Object.Instantiate(a_src) as GameObject;
		_obj_ssp.transform.parent = _obj.transform;
		_obj_ssp.transform.localPosition = Vector3.zero;

		_ssspr = _obj_ssp.AddComponent<PartsRoot>();
	}

	/// <summary>
	/// 削除
	/// </summary>
	public void Delete()
	{
		if (_obj != null)
		{
			// Destroying the holder also destroys the instantiated object and its PartsRoot
			// beneath it.
			Object.Destroy(_obj);
		}
		_obj = null;
		_obj_ssp = null;
		_texture_list.Clear();
	}

	/// <summary>
	/// 再生（a_play_num:再生回数、0以下でループ）
	/// </summary>
	public void AnimationPlay(int a_no, int a_play_num, int a_start_frame = -1, float a_rate_time = 0.0f)
	{
		_ssspr.AnimationPlay(a_no, a_play_num);
	}

	public void AnimationPlay(int a_no, ANIMATION_TYPE a_type)
	{
		// The enum's integer value is passed as the play count.
		AnimationPlay(a_no, (int)a_type);
	}

	public void AnimationStop()
	{
		_ssspr.AnimationStop();
	}

	public void AnimationPause(bool a_pause)
	{
		_ssspr.AnimationPause(a_pause);
	}

	/// <summary>
	/// 再生中か
	/// </summary>
	public bool AnimationCheckPlay()
	{
		return _ssspr.AnimationCheckPlay();
	}

	/// <summary>
	/// 名前のテクスチャを差し替える
	/// </summary>
	public void SetTexture(string a_name, Texture a_texture)
	{
		// A later call with the same name replaces the stored texture.
		_texture_list[a_name] = a_texture;
	}

	/// <summary>
	/// テクスチャを全て差し替える
	/// </summary>
	public void SetTextureAll(Texture[] a_textures)
	{
		for (int i = 0; i < a_textures.Length; i++)
		{
			// Textures are keyed by their own names, and among duplicate names the last one is
			// kept.
			SetTexture(a_textures[i].name, a_textures[i]);
		}
	}

	public void SetActive(bool a_active)
	{
		_obj.SetActive(a_active);
	}

	public void SetPos_Z(float a_z)
	{
		// Only world z changes; x and y keep their current world values.
		Vector3 pos = _obj.transform.position;
		pos.z = a_z;
		_obj.transform.position = pos;
	}

	/// <summary>
	/// レイヤー名を設定（子も含む）
	/// </summary>
	public void SetLayer(string a_layer_name)
	{
		Common.SetLayer(_obj, a_layer_name);
	}

	/// <summary>
	/// オブジェクトと同じレイヤーにする（子も含む）
	/// </summary>
	public void SetLayer(GameObject a_obj)
	{
		Common.SetLayer(_obj, a_obj);
	}

	/// <summary>
	/// ソーティングレイヤーと順番を設定
	/// </summary>
	public void SetSortingLayer(string a_sorting_layer, int a_order)
	{
		SpriteManager.SetSortingLayer(_obj, a_sorting_layer);
		SpriteManager.SetSortingOrder(_obj, a_order);
	}
}
