/*
 * Shows one half-time bench character in detail: SetCharaDetail stores the character and deck
 * number, fills the parameter panels and four status totals, and binds the change and detail
 * buttons to HarfTimeEditManager. SetPositionMaching must run after it, because it reads the
 * stored character to show its rating for a selected position. SetProperRate picks which of four
 * rating panels shows that rating.
 */
using UnityEngine;
using static GameLib.StdChara;
using System.Collections.Generic;

namespace Team
{
    public class BenchMemberDetail : MonoBehaviour
    {
        [SerializeField]
        private ObjectIcon _icon;
        [SerializeField]
        private HarfTimeCharaUnit _chara_unit;
        [SerializeField]
        private GameObject _preset_name;
        [SerializeField]
        private TextUnit[] _text_param_total;
        [SerializeField]
        private GameObject[] _obj_max_total;
        [SerializeField]
        private PresetParam _presetParam;
        [SerializeField]
        private ButtonAction _btn_change;
        [SerializeField]
        private ButtonAction _btnDetail;
        [SerializeField]
        private GameObject _positionMaching;
        [SerializeField]
        private TextUnit[] _text_param_pos_match;
        [SerializeField]
        private GameObject[] _obj_param;
        [SerializeField]
        private PositionPanelProperRate[] _proper_rate;
        [SerializeField]
        private GameObject _favorObj;
        
        /// <summary>
        /// Read when a button is pressed and by SetPositionMaching, so they always reflect the last
        /// non-null SetCharaDetail call.
        /// </summary>
        private CharaDataEx _charaData;
        private int _deckNum = -1;
        
        //　キャラ詳細設定
        public void SetCharaDetail(CharaDataEx chara_data,int deck_num)
        {
            // Null data changes nothing, so the panels and buttons keep the previous character.
            if (chara_data != null)
            {
                _charaData = chara_data;
                _deckNum = deck_num;

                 // Rental characters hide the favor object and pass false to SetParam; all others
                 // show it and pass true.
                 bool isFavorVisible=false;

                //レンタルメンバーでない場合はFavorを表示する
                if (!chara_data.IsRental)
                {
                    _favorObj.SetActive(true);
                    isFavorVisible = true;
                }
                else
                {
                    _favorObj.SetActive(false);
                }
                
                // 上部パラメータ表示
                _presetParam.SetParam(chara_data, false, isFavorVisible, -1, null);

           
                // ステータス設定
                PresetName preset_mgr = _preset_name.GetComponent<PresetName>();
                preset_mgr.SetParam(chara_data);

                //　成長力の設定
                int[] param_list = new int[] { 0, 1, 2, 3 };

                                 
                var chara_status_num = new System.Collections.Generic.Dictionary<int, int>();  // 現在ステ
                var chara_base_num = new System.Collections.Generic.Dictionary<int, int>();        // 現在基礎値
                var chara_skill_num = new System.Collections.Generic.Dictionary<int, int>();    // 獲得したスキルの合計
                var chara_memory_num = new System.Collections.Generic.Dictionary<int, int>();   //　習得したメモリの合計
                var chara_status_max = new System.Collections.Generic.Dictionary<int, int>();    // ステータス最大
                var chara_is_max = new System.Collections.Generic.Dictionary<int, bool>();    // ステータス最大かどうか
                               
                
                foreach (var num in param_list)
                {
                    //　現在のステータス値取得
                    chara_status_num[num] = chara_data._param[num];
                    //　基礎値取得
                    chara_base_num[num] = chara_data._base_param[num];
                    //　獲得したスキルのステータス値取得
                    chara_skill_num[num] = chara_data._skill_param[num]; 
                    //　設定したメモリのステータス値取得
                    chara_memory_num[num] = chara_data._appearance_param[num];
                    //　キャラが持つステータス最大値取得
                    chara_status_max[num] = chara_data.GetParamMax(num);
                    //　すでに最大値に達しているかどうか取得
                    chara_is_max[num] = chara_data.IsBaseParamLimit (num);
                }

                //　成長力にステータス最大値を設定する
                for (int now = 0; now < param_list.Length; now++)
                {
                    // Length checks let a shorter or null array show fewer totals instead of
                    // throwing.
                    if (_text_param_total != null && _text_param_total.Length > now)
                    {
                        // Each text shows the current status value; for example, _param[2] goes to
                        // _text_param_total[2].
                        _text_param_total[now].SetText(chara_status_num[param_list[now]].ToString());
                    }

                    if (_obj_max_total != null && _obj_max_total.Length > now)
                    {
                        // The max marker for an index is active only when IsBaseParamLimit reports
                        // true for it.
                        _obj_max_total[now].SetActive(chara_is_max[param_list[now]]);
                    }
                }

                // ボタン設定
                if (_btn_change != null)
                {
                    // Both handlers need CommonManager.Instance to be a HarfTimeEditManager.
                    _btn_change.SetActionFunction( () =>{ (CommonManager.Instance as HarfTimeEditManager).ChangeDeck(this._charaData, this._deckNum); } );
                }

                if (_btnDetail != null)
                {
                    _btnDetail.SetActionFunction( () => { (CommonManager.Instance as HarfTimeEditManager).ShowCharaDetailWindow( this._charaData);  } );
                }
            }

            
        }

        //　ポジション適正設定
        public void SetPositionMaching(int select_deck_num)
        {
            //　キャラデータが取得できていた場合
            if (_charaData != null)
            {
                // Unlike SetCharaDetail, this passes true and the selected deck number.
                _presetParam.SetParam(_charaData, true, false, select_deck_num, null);


                //　成長力が１以上だったら表示、それ以外は非表示
                _positionMaching.SetActive(false);

                // _obj_param is indexed by the length of _text_param_pos_match, so it must be at
                // least as long.
                for (int now = 0; now < _text_param_pos_match.Length; now++)
                {
                    _obj_param[now].SetActive(true);
                }

                //　ポジション数分ループする
                for(int now = 0; now < _charaData._proper.Count ; now ++)
                {
                    if (now == select_deck_num)
                    {
                        //　1以上は表示
                        if (_charaData._proper["position" + (now + 1)] >=1)
                        {
                            _positionMaching.SetActive( true);
                        }
                        SetProperRate( select_deck_num,  _charaData._proper["position" + (now + 1)]); 
                    }
                }
            }
        }


        private void SetProperRate( int a_position,int proper_val)
        {
            // All four panels are hidden first so that at most one shows; the array needs at least
            // four entries.
            _proper_rate[0].gameObject.SetActive(false);
            _proper_rate[1].gameObject.SetActive(false);
            _proper_rate[2].gameObject.SetActive(false);
            _proper_rate[3].gameObject.SetActive(false);

            if (proper_val <= 0)
            {
                // Zero or negative ratings leave every panel hidden.
                return;
            }

            // Positions 0–2 use panel 0, 3–5 panel 1, 6–8 panel 2 and 9 panel 3; any other
            // position shows none. The value is multiplied by 5, so a rating of 2 at position 4
            // shows panel 1 set to 10.
            switch( a_position )
            {
                case 0:
                case 1:
                case 2:   _proper_rate[0].gameObject.SetActive( true ); _proper_rate[0].SetProperRate( proper_val * 5 ); break; //0～5段階
                case 3:
                case 4:
                case 5:   _proper_rate[1].gameObject.SetActive( true ); _proper_rate[1].SetProperRate( proper_val * 5 ); break; //0～5段階
                case 6:
                case 7:
                case 8:   _proper_rate[2].gameObject.SetActive( true ); _proper_rate[2].SetProperRate( proper_val * 5 ); break; //0～5段階
                case 9:   _proper_rate[3].gameObject.SetActive( true ); _proper_rate[3].SetProperRate( proper_val * 5 ); break; //0～5段階
            }
        }

       
	    void Start () 
        {
	    }
	
	    // Update is called once per frame
	    void Update () 
        {
	    }
    }
}
