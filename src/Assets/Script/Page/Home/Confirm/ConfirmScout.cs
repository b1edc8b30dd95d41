/*
 * A scout confirmation. Init reads how many of the needed item the player holds, shows the cost
 * message with before and after counts, and picks the enough or short panel. It wires the buy
 * button to the shop scene and the scout button to the current gacha manager. For a free scout no
 * text is filled and the enough panel is shown.
 */
using UnityEngine;
using System.Collections;

public class ConfirmScout : ConfirmBase {
    [SerializeField]
    TextUnit _text_message = null;
    [SerializeField]
    TextUnit _text_asset_before = null;
    [SerializeField]
    TextUnit _text_asset_after = null;

    [SerializeField]
    GameObject _obj_set_enough = null;
    [SerializeField]
    GameObject _obj_set_short = null;

    [SerializeField]
    ButtonAction _button_scout = null;
    [SerializeField]
    ButtonAction _button_buy = null;

    [SerializeField]
    // {item} と {num1} は入れ替える
    string _message_default = "使用{item}{num1}個\n挖角！";

	// Use this for initialization
	public void Init (System.Collections.IDictionary scoutData, int tryNum, int scoutNum, int needItemId, int needNum, bool isFree, bool isFirst) {
		// The "scout_id" entry must hold a boxed int, or this unboxing cast throws.
		int scout_id= (int)scoutData["scout_id"];
		UserItemHolder user_item = Singleton <UserItemHolder>.GetInstance ();
		int item_curr_num = user_item.GetItemNum (needItemId.ToString ());
		ItemManager.ItemData needitemdata = ItemManager.GetItemData(needItemId);
		int item_need_num = needNum;

		if (!isFree) {
			// コンファームに表示するメッセージ
			string message = _message_default.Replace("{item}", needitemdata._item_name);
			message = message.Replace("{num1}", item_need_num.ToString());

			_text_message.SetText (message);
			_text_asset_before.SetText (item_curr_num.ToString(), 0, true);
			_text_asset_after.SetText ((item_curr_num - item_need_num).ToString(), 0, true);

			// Equal counts are enough. Example: holding 5 and needing 3 shows 5, 2 and the enough
			// panel; holding 2 shows an after count of -1 and the short panel.
			if (item_need_num <= item_curr_num) {
				// アイテムが足りていると判断する場合
				_obj_set_enough.SetActive (true);
				_obj_set_short.SetActive (false);
			}
			else {
				// アイテムが足りていないと判断する場合
				_obj_set_enough.SetActive (false);
				_obj_set_short.SetActive (true);
			}
		} else {
			// アイテム消費しないとき足りない表示にはなんない
			_obj_set_enough.SetActive (true);
			_obj_set_short.SetActive (false);
		}

		_button_buy.SetActionFunction(()=>{
			SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("shop", 0.2f, -0.2f);
		});
		// CommonManager.Instance is cast to Gacha.GachaManager, which throws unless the current
		// manager is one; the Init arguments and scout id are passed on unchanged.
		_button_scout.SetActionFunction(()=>{
			((Gacha.GachaManager)CommonManager.Instance).ExeScout(scout_id, tryNum, scoutNum, needItemId, needNum, isFree, isFirst, 0);
		});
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
