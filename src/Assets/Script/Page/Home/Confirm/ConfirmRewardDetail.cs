/*
 * A reward detail popup. The int Open overload only resolves an ObjectData through GameMgr and
 * passes it to the other overload. That one clears what the previous reward left, fills the name
 * and explanation texts by reward type, shows a character portrait with an optional rarity badge
 * for type 1 and a large icon for types 2, 3 and 5, rewires Close to hide the popup and run the
 * caller's callback, and finally calls On. The badge object is looked up by path and cached in
 * _reward_rarity, and each rarity helper tolerates it being missing.
 */
using UnityEngine;

public class ConfirmRewardDetail : ConfirmBase
{
    /// <summary>
    /// Not serialized; filled by the first Open and reused afterwards.
    /// </summary>
    GameObject _reward_rarity;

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

    public void Open(int a_type, int a_id, int a_num, int a_extra = -1, string a_text = "", System.Action a_callback = null)
    {
        GameLib.ObjectData data = GameLib.GameMgr.GetInstance().GetObjectData2(a_type, a_id, a_num, a_extra);
        Open(data, a_text, a_callback);
    }

    public void Open(GameLib.ObjectData a_data, string a_text = "", System.Action a_callback = null)
    {
        GameObject obj_icon = null;
        ObjectIcon icon = null;
        GameObject obj_close = null;
        ButtonAction btn_cls = null;

        // Checked on every Open, so a lookup that found nothing is tried again next time.
        if (_reward_rarity == null)
        {
            _reward_rarity = Common.GetFindGameObj_formPath(gameObject, "item_name/texts/Rarity(レアリティと覚醒度)");
        }
        // Both display areas and the badge start hidden so nothing from the previous reward stays
        // visible; each case turns on only what it uses.
        Common.GetFindGameObj(gameObject, "large_icon").SetActive(false);
        Common.GetFindGameObj(gameObject, "NaviChara").SetActive(false);
        HideRewardRarity();

        Common.SetFindTextVal(gameObject, "_dytext_type", a_text);
        // For a type other than 1, 2, 3 or 5 no case runs: the name and explanation texts keep
        // earlier values and Close keeps its previous handler, yet On is still called.
        switch (a_data._type)
        {
            case 1:
                NaviChara navi_chara = Common.GetFindGameObj(gameObject, "NaviChara").GetComponent<NaviChara>();
                navi_chara.SetChara(a_data._chara_data._chara_id, a_data._chara_pose, a_data._chara_costume, StdChara.FACE.BASIC, false, false);
                navi_chara.gameObject.SetActive(true);
                Common.SetFindTextVal(gameObject, "_dytext_name", a_data._object_name);

                StdChara.AppearanceData appearance_data = GameLib.GameMgr.GetInstance().GetAppearanceData(
                    a_data._id, a_data._chara_pose, a_data._chara_costume);
                // With no appearance data the explanation text is left unchanged.
                if (appearance_data != null) {
                    Common.SetFindTextVal(gameObject, "_dytext_explain", "【" + appearance_data._name + "】");
                }
                // An _extra of -1 means no badge; any other value is used as the rarity with rank
                // 1.
                if(a_data._extra != -1) {
                    SetRewardRarity(a_data._extra);
                    // The badge sits right of the name, shifted 0.493 per character from -2.11.
                    // Example: a four-character name gives -2.11 + 4 × 0.493 = -0.138.
                    SetRewardRarityPosition(-2.11f + a_data._object_name.Length * 0.493f);
                }

                obj_close = Common.GetFindGameObj(gameObject, "Close");
                btn_cls = obj_close.GetComponent<ButtonAction>();
                // Each case replaces Close's handler, dropping the previous Open's callback. The
                // handler deactivates the whole object rather than calling Off, then runs the
                // callback and calls OnMouseExit on the button.
                btn_cls.SetActionFunction(() => {
                    gameObject.SetActive(false);
                    if (a_callback != null) {
                        a_callback();
                    }
                    btn_cls.OnMouseExit();
                });
                gameObject.SetActive(true);
                break;

            case 2:
                Common.GetFindGameObj(gameObject, "large_icon").SetActive(true);
                obj_icon = Common.GetFindGameObj(gameObject, "Icon");
                icon = obj_icon.GetComponent<ObjectIcon>();
                // Cases 2, 3 and 5 differ only in the icon type passed here: ITEM, G and VC.
                icon.SetIcon(ObjectIcon.TYPE.ITEM, ObjectIcon.SIZE.SIZE_120, a_data._id, 0, 0, ObjectIcon.FRAME.NOT_TOUCH);

                Common.SetFindTextVal(gameObject, "_dytext_name", a_data._object_name);
                Common.SetFindTextVal(gameObject, "_dytext_explain", a_data._item_data._item_text);

                obj_close = Common.GetFindGameObj(gameObject, "Close");
                btn_cls = obj_close.GetComponent<ButtonAction>();
                btn_cls.SetActionFunction(() => {
                    gameObject.SetActive(false);
                    if (a_callback != null) {
                        a_callback();
                    }
                    btn_cls.OnMouseExit();
                });
                gameObject.SetActive(true);
                break;

            case 3:
                Common.GetFindGameObj(gameObject, "large_icon").SetActive(true);
                obj_icon = Common.GetFindGameObj(gameObject, "Icon");
                icon = obj_icon.GetComponent<ObjectIcon>();
                icon.SetIcon(ObjectIcon.TYPE.G, ObjectIcon.SIZE.SIZE_120, a_data._id, 0, 0, ObjectIcon.FRAME.NOT_TOUCH);

                Common.SetFindTextVal(gameObject, "_dytext_name", a_data._object_name);
                Common.SetFindTextVal(gameObject, "_dytext_explain", a_data._item_data._item_text);

                obj_close = Common.GetFindGameObj(gameObject, "Close");
                btn_cls = obj_close.GetComponent<ButtonAction>();
                btn_cls.SetActionFunction(() => {
                    gameObject.SetActive(false);
                    if (a_callback != null) {
                        a_callback();
                    }
                    btn_cls.OnMouseExit();
                });
                gameObject.SetActive(true);
                break;

            case 5:
                Common.GetFindGameObj(gameObject, "large_icon").SetActive(true);
                obj_icon = Common.GetFindGameObj(gameObject, "Icon");
                icon = obj_icon.GetComponent<ObjectIcon>();
                icon.SetIcon(ObjectIcon.TYPE.VC, ObjectIcon.SIZE.SIZE_120, a_data._id, 0, 0, ObjectIcon.FRAME.NOT_TOUCH);

                Common.SetFindTextVal(gameObject, "_dytext_name", a_data._object_name);
                Common.SetFindTextVal(gameObject, "_dytext_explain", a_data._item_data._item_text);

                obj_close = Common.GetFindGameObj(gameObject, "Close");
                btn_cls = obj_close.GetComponent<ButtonAction>();
                btn_cls.SetActionFunction(() => {
                    gameObject.SetActive(false);
                    if (a_callback != null) {
                        a_callback();
                    }
                    btn_cls.OnMouseExit();
                });
                gameObject.SetActive(true);
                break;
        }

        On();
    }

    void SetRewardRarity(StdChara.CharaDataEx a_chara_data)
    {
        // Forwards the character's own rarity and rank.
        SetRewardRarity(a_chara_data._rarity, a_chara_data._rank);
    }
    void SetRewardRarity(int a_rarity, int a_rank = 1)
    {
        if (_reward_rarity != null)
        {
            // -1 hides the badge; other values pick a sprite from Resource.GetRarity for that
            // rarity and rank.
            if (a_rarity != -1)
            {
                _reward_rarity.SetActive(true);
                ((_reward_rarity.GetComponent<Renderer>()) as SpriteRenderer).sprite = SpriteManager.SetSprite(
                    Resource.GetRarity((StdChara.RARITY)a_rarity, a_rank, "icondata"));
            }
            else
            {
                _reward_rarity.SetActive(false);
            }
        }
    }
    void SetRewardRarityPosition(float a_pos_x)
    {
        if (_reward_rarity != null)
        {
            Vector3 dest_pos = _reward_rarity.transform.localPosition;
            // Only x changes; y and z keep their current local values.
            _reward_rarity.transform.localPosition = new Vector3(a_pos_x, dest_pos.y, dest_pos.z);
        }
    }
    void HideRewardRarity()
    {
        if (_reward_rarity != null)
        {
            _reward_rarity.SetActive(false);
        }
    }
}
