/*
 * Shows the detail panel for one auto-edit pattern: SetAutoEditDetail shows only that pattern's
 * list item, writes its description and makes the button apply the pattern through
 * TeamSelectManager.AutoDeck.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Team
{
    public class AutoEditListDetail : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] _editList;
        [SerializeField]
        private TextUnit _editText;
        [SerializeField]
        private ButtonAction _btnEdit;
        private int _editId;
        private string _textInfo;
        
        // デッキの自動編成結果を詳細欄にセット
        public void SetAutoEditDetail(IDictionary edit_data)
        {
            _editId = (int)edit_data["edit_id"];
            _textInfo = (string)edit_data["text_info"];

            // リストメニューを対象のEDITPATTERN項目に差し替え
            for (int now = 0; now < _editList.Length; now++)
            {
                // 対象項目表示制御
                if (_editId == now + 1)
                {
                    _editList[now].SetActive(true);
                }
                else
                {
                    _editList[now].SetActive(false);
                }
            }

            // 説明
            _editText.SetText(_textInfo, 16);

            // ボタン　
            if (_btnEdit!=null)
            {
                // The lambda reads this._editId when pressed, so it applies whichever pattern was
                // set most recently.
                _btnEdit.SetActionFunction(() => (CommonManager.Instance as TeamSelectManager).AutoDeck(this._editId));
            }
            
        }

	    // Use this for initialization
	    void Start () 
        {
	
	    }
	
	    // Update is called once per frame
	    void Update () 
        {
		
	    }	
    }
}
