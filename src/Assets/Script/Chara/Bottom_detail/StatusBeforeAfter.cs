/*
 * Writes a before value and an after value, as plain integer text, into two text units.
 */
using UnityEngine;

namespace Chara
{
	namespace BottomDetail{
		
		public class StatusBeforeAfter : MonoBehaviour {
		
            [SerializeField] private TextUnit _before;
            [SerializeField] private TextUnit _after;

            public void SetVal(int before, int after)
			{
                _before.SetText(before.ToString());
                _after.SetText(after.ToString());

			}
		}
	}
}
