/*
 * Back button for the team screens that, in team-edit mode, leaves edit mode and restores the
 * right-hand panels instead of returning a page.
 */
using UnityEngine;

namespace Team
{
    /// <summary>
    /// ページ戻るボタン
    /// </summary>
    public class ButtonPageReturn : ButtonReturn
    {
        public override void Action()
        {
            CommonManager common_mgr = GameLib.GameMgr.GetInstance().GetActiveCommonMgr();
            // The exact type comparison means subclasses of TeamSelectManager, or any other
            // manager, get no action at all; a null manager throws on GetType.
            if (typeof(TeamSelectManager) == common_mgr.GetType())
            {
                TeamSelectManager.Mode editMode = (common_mgr as TeamSelectManager).GetEditMode();
                if (editMode == TeamSelectManager.Mode.TEAMEDIT)
                {
                    (common_mgr as TeamSelectManager).SetEditMode(TeamSelectManager.Mode.NONE);
                    (common_mgr as TeamSelectManager).HideRightDetail(true);
                    (common_mgr as TeamSelectManager).ShowRight();
                    (common_mgr as TeamSelectManager).ShowRightUnderNavi();
                    // Only the button state is reset here; base.Action is skipped, so the page
                    // does not change.
                    base.ResetState();
                }
                else
                {
                    base.Action();
                }
            }
        }

        void Awake()
        {
            base.Awake();
        }

        void Start()
        {
            base.Start();
        }

        void Update()
        {
            base.Update();
        }
    }
}
