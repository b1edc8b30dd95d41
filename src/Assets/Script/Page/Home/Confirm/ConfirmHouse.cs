/*
 * A house-selection dialog. Init builds one button per house, unlocks as many as the player holds
 * of a certain item, labels the locked rest with the clubhouse levels that unlock them, then hides
 * itself. Open later sets the current selection and a callback, refreshes each house's resident
 * count and shows the dialog. Every house tap and the no-house button go through SetHouse, which
 * closes the dialog and, only when the choice changed, runs the callback and updates the optional
 * label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLib;

public class ConfirmHouse : ConfirmBase {
    /// <summary>
    /// 全寮数ボタンリスト
    /// </summary>
    [SerializeField] List<ConfirmHouseButton> _button_home = new List<ConfirmHouseButton>();
    /// <summary>
    /// 全寮数無しボタン
    /// </summary>
    [SerializeField] ButtonAction _button_no_home = null;

    /// <summary>
    /// 選択されているHomeのID
    /// </summary>
    int _select_home_id = -1;
    public int select_home_id { get { return _select_home_id; } }

    System.Action _callback = null;

    TextUnit _text_house = null;

    // Use this for initialization
    public void Init(TextUnit a_text_house = null) {
        _text_house = a_text_house;

        //女子寮アイテム取得数取得
        int home_item_num = Singleton<UserItemHolder>.GetInstance().GetItemNum(12.ToString());
        //クラブ管理会所Levelの取得
        int manage_clubhouse_num = Singleton<UserInfo>.GetInstance().ManageClubhouseLv;
        Queue<int> add_house_data = GameMgr.GetInstance().GetAddHouseData(manage_clubhouse_num);

        for(int i = 0; i<_button_home.Count; ++i) {
            if(i< home_item_num) {
                _button_home[i].Init(0, true);
            }else {
                // Locked buttons take the queued levels in order, one each. Example: five buttons,
                // two items held and a queue of 3 and 5 give two unlocked buttons, then level 3,
                // level 5, and the placeholder text.
                if(add_house_data.Count> 0) {
                    //Queue分入れたら、それだけが解除文として表示
                    _button_home[i].Init(0, false, "俱樂部會所\n等級" + add_house_data.Dequeue() + "解鎖！");
                }
                else {
                    //なんらかの理由でQueueに入ってなかったら、表示する文章が足りないので、とりあえず???として返す
                    _button_home[i].Init(0, false, "？？？？");
                }
            }
            _button_home[i].SetDecisionState(ButtonAction.State.NONE);
            _button_home[i].SetUserParamObj(i);
            // The index is read back from the user parameter: a for loop shares one i, so a
            // captured i would equal _button_home.Count for every button by the time it is tapped.
            _button_home[i].SetActionFunction2((ButtonAction a_self)=> {
                SetHouse((int)a_self.GetUserParamObj());
            });

            // Uses the same split as above, so exactly the locked buttons are flagged invalid.
            _button_home[i]._invalid_flg = i >= home_item_num;
        }
        _button_no_home.SetDecisionState(ButtonAction.State.NONE);
        _button_no_home.SetActionFunction(()=> {
            SetHouse(-1);
        });

        Off();
    }

    public void Open(int a_init_id, System.Action a_callback) {
        _select_home_id = a_init_id;
        _callback = a_callback;

        UpdateData();
        On();
    }

    public void UpdateData() {
        for(int i = 0; i< _button_home.Count; ++i) {
            int num = GameLib.GameMgr.GetInstance().GetHouseCharaNum(i);
            _button_home[i].SetNum(num);
        }
    }

    public void SetHouse(int a_set_id) {
        int old_id = _select_home_id;
        _select_home_id = a_set_id;

        //変わってたらコールバック呼ぶ
        if (old_id != _select_home_id) {
            if(_callback != null) {
                _callback();
            }

            if(_text_house != null) {
                if(_select_home_id == -1) {
                    _text_house.SetText("所有", 0);
                }else {
                    // The label shows the index plus one, so index 0 reads as house 1; -1 means no
                    // house.
                    _text_house.SetText("女生宿舍" + (_select_home_id + 1), 0);
                }
            }
        }

        Off();
    }

    // Use this for initialization
    void Awake () {
        base.Awake();
	}

    // Use this for initialization
    new void Start () {
        base.Start();
	}
	// Update is called once per frame
	new void Update () {
        base.Update();
	}

}
