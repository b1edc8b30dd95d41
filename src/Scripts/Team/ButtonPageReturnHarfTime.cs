/*
 * Back button for the half-time edit screen: it only hides the right detail panel and resets
 * itself, without calling the base return action. It needs CommonManager.Instance to be a
 * HarfTimeEditManager.
 */
using UnityEngine;

namespace Team
{
    public class ButtonPageReturnHarfTime : ButtonReturn
    {
        public override void Action()
        {
            HarfTimeEditManager common_mgr = CommonManager.Instance as HarfTimeEditManager;
            common_mgr.HideRightDetail();
            base.ResetState();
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
