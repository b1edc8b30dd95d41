/*
 * Fills one list entry in the character scenario list with the character icon, the character name
 * and the scenario title from a ScenarioInfo. The icon object is created on the first Init and
 * reused on later calls, so one unit can be refilled. Pressing the entry records tab 0 and loads
 * the scenario's ADV level, with "scenario_select" passed along.
 */
using UnityEngine;
using Adv;

// メニュー　シナリオ再生　リスト要素ユニット
// シナリオ準拠キャラクター選択時のシナリオリスト要素ユニット
namespace Scenario
{
    public class ScenarioCharaUnit : MonoBehaviour
    {
        [SerializeField]
        private GameObject _obj_icon;
        private ObjectIcon _icon;
        [SerializeField]
        private TextUnit _text_chara_name;
        [SerializeField]
        private TextUnit _text_scenario_name;
        [SerializeField]
        private ButtonAction _button_chara;

        public void Init(StdAdv.ScenarioInfo a_info)
        {
            // A character id with no data leaves the name empty instead of failing.
            StdChara.CharaDataEx l_chara = GameLib.GameMgr.GetInstance().GetCharaData_fromCharaId(a_info._chara_id);

            if (_icon == null)
            {
                GameObject icon = Instantiate(Resources.Load("Prefabs/Common/Icon")) as GameObject;
                icon.transform.parent = _obj_icon.transform;
                icon.transform.localPosition = Vector3.zero;

                _icon = icon.GetComponent<ObjectIcon>();
                _icon.SetLayer("List", "middle", 0);
            }

            _icon.SetIcon(ObjectIcon.TYPE.CHARA_ICON, ObjectIcon.SIZE.SIZE_96, a_info._chara_id, a_info._pose, a_info._costume, ObjectIcon.FRAME.NOT_TOUCH);
            _text_chara_name.SetText(l_chara == null ? string.Empty : l_chara._name);
            _text_scenario_name.SetText(a_info._title);

            _button_chara.SetActionFunction(() =>
            {

                // Tab 0 is stored before loading so it is set when the scenario select scene is
                // used again.
                StdAdv._scenario_tab = 0;
                StdAdv.LoadLevel(a_info._adv_id, "scenario_select", 0.2f, -0.2f);
            });
        }
    }
}
