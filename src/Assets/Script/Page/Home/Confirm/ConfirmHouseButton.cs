/*
 * A house button showing either its unlocked or its locked object, an optional unlock message and
 * a resident count against the configured house maximum.
 */
using UnityEngine;
using GameLib;

public class ConfirmHouseButton : ButtonAction {
    [SerializeField] GameObject _obj_released = null;
    [SerializeField] GameObject _obj_lock = null;

    [SerializeField] TextUnit _text_release = null;
    [SerializeField] TextUnit _text_num = null;

    public void Init(int a_num, bool a_released = true, string a_release_text="") {
        _obj_released.SetActive(a_released);
        _obj_lock.SetActive(!a_released);

        if(_text_release != null) {
            _text_release.SetText(a_release_text, 0);
        }

        SetNum(a_num);
    }
    public void SetNum(int a_num) {
        // Parsed from constant data on every call; int.Parse throws if it is not an integer.
        // Example: 3 residents with a maximum of 8 read "(3/8)".
        int max = int.Parse(Def.GetConstData(Def.HOUSE_MAX));

        if (_text_num != null) {
            _text_num.SetText("(" + a_num + "/" + max + ")", 0);
        }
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
