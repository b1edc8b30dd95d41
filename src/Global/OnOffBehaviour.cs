/*
 * Shows one of two objects: setOn activates _on for true and _off for false, hiding the other.
 */
using UnityEngine;

/// <summary>
/// オン・オフ2つの表示を切り替えるアイコン
/// </summary>
public class OnOffBehaviour : MonoBehaviour
{
	[SerializeField] private GameObject _on;	// オンの表示
	[SerializeField] private GameObject _off;	// オフの表示

	public void setOn(bool a_on)
	{
		_on.SetActive(a_on);
		_off.SetActive(!a_on);
	}
}
