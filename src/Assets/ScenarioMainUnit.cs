/*
 * Fills one list entry in the main scenario list with a character icon, category title, scenario
 * title and a new marker. The icon is created once and reused, so a unit can be refilled with
 * Init. Pressing play records tab 1 and loads the scenario's ADV level, with "scenario_select"
 * passed along.
 */
using UnityEngine;
using Adv;

// メニュー　シナリオ再生　リスト要素ユニット
namespace Scenario
{
    public class ScenarioMainUnit : MonoBehaviour
    {
        [SerializeField]
        private GameObject _obj_icon;
        private ObjectIcon _icon;
        [SerializeField]
        private TextUnit _text_scenario_category;
        [SerializeField]
        private TextUnit _text_scenario_name;
        [SerializeField]
        private ButtonAction _button_play;
        [SerializeField]
        private GameObject _obj_new;

        public void Init(StdAdv.ScenarioInfo a_info, bool a_new)
        {
            if (_icon == null)
            {
                GameObject icon = Instantiate(Resources.Load("Prefabs/Common/Icon")) as GameObject;
                icon.transform.parent = _obj_icon.transform;
                icon.transform.localPosition = Vector3.zero;

                _icon = icon.GetComponent<ObjectIcon>();
                _icon.SetLayer("List", "middle", 0);
            }

            _icon.SetIcon(ObjectIcon.TYPE.CHARA_ICON, ObjectIcon.SIZE.SIZE_96, a_info._chara_id, a_info._pose, a_info._costume, ObjectIcon.FRAME.NOT_TOUCH);
            _text_scenario_category.SetText(a_info._head_title);
            _text_scenario_name.SetText(a_info._title);

            _button_play.SetActionFunction(() =>
            {

                // Tab 1 distinguishes this list from the character list, which stores 0.
                StdAdv._scenario_tab = 1;
                StdAdv.LoadLevel(a_info._adv_id, "scenario_select", 0.2f, -0.2f);
            });

            // The new marker is set on every Init, so a reused unit drops a marker it no longer
            // needs.
            _obj_new.SetActive(a_new);
        }
    }
}
