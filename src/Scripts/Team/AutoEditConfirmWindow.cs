/*
 * Confirmation window for an automatic team edit: Init shows the pattern's title and description
 * and sets the OK button to apply the pattern through TeamSelectManager.AutoDeck.
 */
using UnityEngine;

namespace Team
{
    /// <summary>
    /// 自動編成の確認ウィンドウ
    /// </summary>
    public class AutoEditConfirmWindow : SingletonMonoBehaviour<AutoEditConfirmWindow> 
    {
        [SerializeField] private TextUnit _title;
        [SerializeField] private TextUnit _text_info;
        [SerializeField] private ButtonAction _btn_ok;
        [SerializeField] private GameObject _window_obj;

        public void Init( int id , string title, string text_info )
        {
            _title.SetText(title + "進行編隊！");　
            _text_info.SetText(text_info);

            if (_btn_ok != null)
            {
                // The lambda captures id, so each Init call replaces the handler with one for the
                // new pattern; the cast needs CommonManager.Instance to be a TeamSelectManager.
                _btn_ok.SetActionFunction(() => 
				{
                    (CommonManager.Instance as TeamSelectManager).AutoDeck(id);
                    _btn_ok.ResetState();
                    Destroy(_window_obj); //Closeだとこのクラスが破棄されちゃう
				} );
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
