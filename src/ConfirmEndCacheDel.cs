/*
 * Drives a two-stage cache-clear confirmation. Setup shows the pre-clear view with only OK
 * enabled. OK hides itself and runs the callback from SetOKFunc. AfterChacheDel then swaps to the
 * post-clear view and reveals the start button, which closes the dialog through Off.
 */
using UnityEngine;
using UnityEngine.UI;
using Title;

namespace Title
{
    public class ConfirmEndCacheDel : ConfirmBase
    {
        [SerializeField]
        private ButtonAction _btnOK;
        [SerializeField]
        private ButtonAction _btnStart;

        [SerializeField]
        private GameObject _before_clear;
        [SerializeField]
        private GameObject _after_clear;

        private ButtonAction.DelegateFunc _func_ok;

        public void Setup()
        {
            _before_clear.SetActive(true);
            _after_clear.SetActive(false);

            _btnOK.SetActive(true);
            _btnStart.SetActive(false);

            // The delegate reads _func_ok when OK is clicked, not when Setup runs. SetOKFunc may
            // therefore come after Setup, but it must come before the first click.
            _btnOK.SetActionFunction(delegate {
                _btnOK.SetActive(false);
                _func_ok();
            });
            _btnStart.SetActionFunction(delegate {
                _btnStart.SetActive(false);
                // The exit handler is called by hand because the button is hidden while the
                // pointer may still be over it.
                _btnStart.OnMouseExit();
                this.Off();
            });
        }

        public void AfterChacheDel()
        {
            _before_clear.SetActive(false);
            _after_clear.SetActive(true);

            _btnStart.SetActive(true);
        }

        public void SetOKFunc(ButtonAction.DelegateFunc func)
        {
            _func_ok = func;
        }

    }
}
