/*
 * Lays out one on/off icon per banner page in a centred row and lights one of them at a time.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Paging
{
    public class OwnerRoomBannerPagingIcons : MonoBehaviour
    {
        private const float ICON_WIDTH = 0.18f;

        private List<GameObject> _list = new List<GameObject>();

        /// <summary>
        /// Setup does not clear _list, so calling it again adds more icons.
        /// </summary>
        public void Setup(int iconNum)
        {
            float width = ICON_WIDTH * iconNum;

            // Centres the row and shifts it 0.16 right: with 3 icons, width is 0.54 and the x
            // offsets are -0.02, 0.16 and 0.34.
            float startX = -width / 2 + ICON_WIDTH / 2 + 0.16f;

            for (int i = 0; i < iconNum; i++)
            {

                GameObject obj = Object.Instantiate(Resources.Load("Prefabs/Paging/OnOffIcon2")) as GameObject;

                obj.transform.SetParent(gameObject.transform, false);

                Vector3 pos = obj.transform.position;
                pos.x += startX;

                startX += ICON_WIDTH;

                obj.transform.position = pos;

                _list.Add(obj);
            }

        }

        public void SetIconOn(int index)
        {
            // An index outside the list turns every icon off.
            for (int i = 0; i < _list.Count; i++)
            {
                OnOffBehaviour behaviour = _list[i].GetComponent<OnOffBehaviour>();

                if (i == index)
                {
                    behaviour.setOn(true);
                }
                else
                {
                    behaviour.setOn(false);
                }
            }
        }
    }
}
