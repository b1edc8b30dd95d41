/*
 * Switches a set of child objects so that only the one at a chosen index is visible, and can set
 * the alpha of all of their sprites at once.
 */
using UnityEngine;

namespace Ranking {
	public class RankingPrefabChange : MonoBehaviour {

		[SerializeField] protected GameObject[] _prefab_ary;

		// Use this for initialization
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {
		}

		public void Change( int id )
		{
			// An index outside the array returns early and leaves the current selection unchanged.
			if (id >= _prefab_ary.Length || id < 0)
			{
				return;
			}

			for (int i = 0; i < _prefab_ary.Length; i++)
			{
				_prefab_ary[i].SetActive(false);
			}

			_prefab_ary[id].SetActive(true);
		}

		public void SetAlpha( float alpha )
		{
			for (int i = 0; i < _prefab_ary.Length; i++)
			{
				// Only the alpha is replaced; the sprite's RGB values are kept.
				Color color = _prefab_ary[i].GetComponent<SpriteRenderer>().color;

				_prefab_ary[i].GetComponent<SpriteRenderer>().color = new Color( color.r, color.g, color.b, alpha );
			}
		}
	}
}
