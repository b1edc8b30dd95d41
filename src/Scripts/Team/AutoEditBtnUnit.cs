/*
 * Button for one automatic team-edit pattern: Init stores the pattern's id, name and description
 * from a data dictionary, and a press opens TeamMenuManager.AutoEdit with them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Team
{
    // 自動編成ボタンユニット
    public class AutoEditBtnUnit : ButtonAction
    {
        private string _title;
        private string _text_info;
        /// <summary>
        /// Stays -1 until Init runs, and Action returns early on -1, so an unfilled button does
        /// nothing.
        /// </summary>
        private int _edit_id = -1;

        // 初期化
        public void Init(IDictionary data)
        {
            // The casts need 'edit_id' to hold a boxed int and the other two keys to hold strings.
            _edit_id = (int)data["edit_id"];
            _title = (string)data["name"];
            _text_info = (string)data["text_info"];
        }

        public override void Action()
        {
            Common.Log("Action() ----------------------------------------------------");

            if (_edit_id == -1)
            {
                return;
            }

            base.Action();
        }

        public override void OnMouseDown()
        {
            Common.Log("OnMouseDown() ----------------------------------------------------");
            base.OnMouseDown();
        }

        public override void OnMouseUp()
        {
            Common.Log("OnMouseUp() ----------------------------------------------------");
            base.OnMouseUp();
        }

        public override void OnMouseDrag()
        {
            base.OnMouseDrag();
        }

        public new void Awake()
        {
            base.Awake();
            // Awake hides the base method with new, calls it, then registers PushButton as the
            // press handler.
            base.SetActionFunction(PushButton);
        }

        // ボタン押下
        public void PushButton()
        {
            // Resets the button's pressed state before the menu opens.
            ResetState();

            TeamMenuManager.AutoEdit.Open(_edit_id, _title, _text_info);
        }
    }
}
