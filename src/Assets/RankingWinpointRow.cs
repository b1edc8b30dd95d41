/*
 * Draws one leaderboard row: rank, character icon, owner name, level and win points, taken from a
 * WinpointRowData of display strings. The same component serves the scrolling list rows and the
 * player's own row. The icon is built only when the id, pose and costume are all set; its layer is
 * then copied onto the whole icon hierarchy.
 */
using UnityEngine;

namespace Ranking
{
    public class RankingWinpointRow : MonoBehaviour
    {
        [SerializeField]
        private GameObject _ranking_no;
        [SerializeField]
        private GameObject _icon;
        [SerializeField]
        private GameObject _name;
        [SerializeField]
        private GameObject _level;
        [SerializeField]
        private GameObject _win_point;

        /// <summary>
        /// Each call with full icon data adds another icon object under _icon without removing an
        /// earlier one.
        /// </summary>
        public void SetData(WinpointRowData row_data)
        {
            // アイコンを出すための準備
            if (row_data._icon_id != null && row_data._icon_pose != null && row_data._icon_costume != null)
            {
                GameObject rental_icon = Instantiate(Resources.Load("Prefabs/Common/Icon")) as GameObject;
                rental_icon.GetComponent<ObjectIcon>().SetIcon(ObjectIcon.TYPE.CHARA_ICON,
                                                                ObjectIcon.SIZE.SIZE_96,
                                                                int.Parse(row_data._icon_id),
                                                                int.Parse(row_data._icon_pose),
                                                                int.Parse(row_data._icon_costume),
                                                                ObjectIcon.FRAME.NOT_TOUCH);
                // Sets the icon's sort layer and order so it draws above the row background.
                rental_icon.GetComponent<ObjectIcon>().SetLayer("Default", "front", 10);
                rental_icon.transform.parent = _icon.transform;
                rental_icon.transform.localPosition = new Vector3();
                // Copies the row's layer onto the icon so the list camera that renders the row
                // also renders the icon.
                SetLayerForObject(rental_icon, _icon.layer);
            }
            _ranking_no.GetComponent<TextUnit>().SetText(row_data._rank);
            _name.GetComponent<TextUnit>().SetText(row_data._owner_name);
            _level.GetComponent<TextUnit>().SetText(row_data._owner_level);
            _win_point.GetComponent<TextUnit>().SetText(row_data._win_point);
        }

        /// <summary>
        /// Recursively assigns the layer to the object and to all of its descendants.
        /// </summary>
        private void SetLayerForObject(GameObject obj, int layer)
        {
            obj.layer = layer;
            foreach (Transform child in obj.transform)
            {
                SetLayerForObject(child.gameObject, layer);
            }
        }

        /// <summary>
        /// Values already formatted as text; a null icon field means the row shows no icon.
        /// </summary>
        public class WinpointRowData
        {
            public string _rank;
            public string _icon_id;
            public string _icon_costume;
            public string _icon_pose;
            public string _owner_name;
            public string _owner_level;
            public string _win_point;
        }
    }

}
