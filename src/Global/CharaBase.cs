/*
 * Holds the character and face shown by a standing picture, plus the _dere and _mouth_anim flags.
 * Init stores the id and face and activates the object, and the getters return the stored values.
 */
using UnityEngine;

/// <summary>
/// キャラの立ち絵（キャラと表情）
/// </summary>
public class CharaBase : MonoBehaviour
{
	private int _chara_id;
	private StdChara.FACE _face;
	private bool _dere;			// 照れ
	private bool _mouth_anim;	// 口パク

	/// <summary>
	/// キャラと表情を設定して表示する
	/// </summary>
	public void Init(int a_chara_id, StdChara.FACE a_face)
	{
		_chara_id = a_chara_id;
		_face = a_face;
		gameObject.SetActive(true);
	}

	public void SetDere(bool a_dere)
	{
		_dere = a_dere;
	}

	public void SetMouthAnim(bool a_anim)
	{
		_mouth_anim = a_anim;
	}

	/// <summary>
	/// 立ち絵の本体
	/// </summary>
	public GameObject GetBase()
	{
		return gameObject;
	}

	public int GetChara()
	{
		return _chara_id;
	}

	public StdChara.FACE GetFace()
	{
		return _face;
	}
}
