/*
 * Builds the Venus challenge list with the same flow as the normal challenge list, but marks rows
 * as Venus challenges and gives each one an end time. InitItemList rebuilds the rows from three
 * dictionaries keyed by challenge id. Each challenge gets the stage record matching the user's
 * current stage, or the highest stage when none matches. The row goes into the not-cleared,
 * receivable or cleared list. ChangeScrollList chooses which lists are visible and registers them
 * with the scroll control. The receive methods move rows from the receivable list into the cleared
 * list and refresh the counter text.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Challenge
{
    public class ChallengeVenus : SingletonMonoBehaviour<ChallengeVenus>
    {
        [SerializeField]    private ScrollControlList   _scroll_list;                   //チャレンジリスト
        [SerializeField]    private GameObject          _parent;                        //親設定
        [SerializeField]    private TextUnit            _clear_noclear_num;              //クリア数
    
        /// <summary>
        /// These lists are the state shared by all methods; ResetList destroys every row they hold.
        /// </summary>
        private List<GameObject> _obj_clear = new List<GameObject>();               //クリア済み
        private List<GameObject> _obj_not_clear = new List<GameObject>();           //未クリアー
        private List<GameObject> _obj_recieve = new List<GameObject>();             //報酬受け取り可能済み

        /// <summary>
        /// リストをリセットする
        /// </summary>
        private void ResetList()
        {
            // Rows are destroyed first and the lists emptied afterwards, so a rebuild never leaves
            // stale rows behind.
            for( int obj = 0; obj < _obj_clear.Count; obj++ )
            {
                Destroy( _obj_clear[obj] );     
            }
            _obj_clear.Clear();
            for (int obj = 0; obj < _obj_not_clear.Count; obj++)
            {
                Destroy(_obj_not_clear[obj]);
            }
            _obj_not_clear.Clear();
            for (int obj = 0; obj < _obj_recieve.Count; obj++)
            {
                Destroy(_obj_recieve[obj]);
            }
            _obj_recieve.Clear();
        }
    
        /// <summary>
        /// 初期化をする
        /// </summary>
        public bool InitItemList( Dictionary<string, object> challenge_data_ary , Dictionary<string, object> message_data_ary , Dictionary<string, object> user_data_ary )
        {
            // Calling this again fully replaces the previous rows.
            ResetList ();

            bool is_receive_exist_flg = false;

            	// The message and user dictionaries must contain every challenge id found here, or
            	// their indexers throw.
            	foreach (string challenge_id in challenge_data_ary.Keys)
            	{
            		Dictionary<string, object> challenge_data = (Dictionary<string, object>)challenge_data_ary[challenge_id];
            		Dictionary<string, object> user_data = (Dictionary<string, object>)user_data_ary[challenge_id];
            		Dictionary<string, object> message_data = (Dictionary<string, object>)message_data_ary[challenge_id];
            			
            			
            		int now_stage = int.Parse(user_data["now_stage"].ToString());
            		int value = int.Parse(user_data["value"].ToString());
                      
                  bool is_clear_now_flg = false;
                  int record_id = 0;
                  List<GameObject> record_list = null;
                  Dictionary<string, object> clear_record = null;

                  // The highest stage key seen is kept as the record to display when the user's
                  // stage matches no key.
                  int max_challenge_id = -1;
                  string end_id = string.Empty;
            
            		foreach (string id in challenge_data.Keys)
            		{
						Dictionary<string, object> record = (Dictionary<string, object>)challenge_data[id];
						int condition_value = int.Parse(record["condition_value"].ToString());
						int record_challenge_id = int.Parse(id);

                        if (max_challenge_id < record_challenge_id)
                        {
                            max_challenge_id = record_challenge_id;
                            end_id = id;
                        }
					    
					    // Example: now_stage 1, stage 1 condition_value 3. A value of 2 places the
					    // row in not-cleared; a value of 3 or more places it in receivable and
					    // sets the return flag.
					    if(now_stage == record_challenge_id)
					    {
						    if(value < condition_value)
						    {
							    record_list = this._obj_not_clear;
						    }
						    else
						    {
							    is_receive_exist_flg = true;
							    record_list = this._obj_recieve;
						    }
						    clear_record = record;
						    break;
					    }
            		}

            		// No stage key equals now_stage, so the challenge counts as cleared and shows
            		// the highest stage's record.
            		if (record_list == null)
            		{
            			is_clear_now_flg = true;
            			record_list = this._obj_clear;
                        clear_record = (Dictionary<string, object>)challenge_data[end_id];
            			// This runs before InitRecord reads the new flag for this id.
            			ChallengeSceneManager.ClassInstance.SetNewFlg(int.Parse(challenge_id),false);
            		}
            			
            		// The initial record id is the row's position in its target list.
            		record_id = record_list.Count;
            		GameObject result_record = InitRecord(clear_record, message_data, user_data, is_clear_now_flg, record_id);
            		record_list.Add( result_record );
            	}
            
            	//クリア済みが入っているリストを結合させる
            this._obj_not_clear.AddRange(this._obj_clear);
            
            //クリア済みのリストの初期化
            this._obj_clear.Clear();
                       
            //描画の初期化を行う
            ChangeScrollList(true,true);
            // Rows built as cleared were moved into the not-cleared list, and the cleared list was
            // emptied. The return value is true if any challenge has a reward ready.
            return is_receive_exist_flg;
        }
        
        /// <summary>
        /// ゲームオブジェクトを初期化する
        /// </summary>
        private GameObject InitRecord( Dictionary<string, object> challenge_data , Dictionary<string, object> message_data , Dictionary<string, object> user_data , bool is_clear_flg , int record_id )
        {
            // Only reward entry "0" is read for the icon and item name.
            Dictionary<string, object> reward_expand = (Dictionary<string, object>)challenge_data["reward_expand"];
            Dictionary<string, object> icon = (Dictionary<string, object>)reward_expand["0"];
            Dictionary<string, object> extra = (Dictionary<string, object>)icon["extra"];

            string unit;
            // A null unit gives empty text. A missing "unit" key throws.
            if( message_data["unit"] != null )
            {
                unit = message_data["unit"].ToString();
            }
            else
            {
                unit = string.Empty;
            }
            
            //文章を作る
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("○+");
            string challenge_name_orign = message_data["message"].ToString();
            // Each run of ○ becomes the condition value; for example, "使用○個VENUS BALL" with 5
            // becomes "使用5個VENUS BALL".
            string challenge_name = re.Replace(challenge_name_orign, challenge_data["condition_value"].ToString());

            // Runs of × are replaced with obj_id unless obj_id's text is "-1".
            if( challenge_data["obj_id"].ToString() != (-1).ToString() )
            {
                re = new System.Text.RegularExpressions.Regex("×+");
                challenge_name = re.Replace(challenge_name, challenge_data["obj_id"].ToString());
            }

            ChallengeRow.ChallengeRowData record = new ChallengeRow.ChallengeRowData();

            // The Venus type, together with _haveEndTime, is what separates these rows from the
            // normal challenge rows.
            record._challenge_type = (int)CommonManager.CHALLENGE_TYPE.VENUS_CHALLENGE;
            record._challenge_id = challenge_data["challenge_id"].ToString();
            record._challenge_name = challenge_name;
            record._item_name = extra["object_name"].ToString();

            record._value = user_data["value"].ToString();
            record._clear_value = challenge_data["condition_value"].ToString();
            record._obj_id = challenge_data["obj_id"].ToString();
            record._value_unit = unit;

            /******** New判定 ********/
            bool new_flg = ((ChallengeSceneManager)CommonManager.Instance).GetNewFlg( int.Parse(record._challenge_id) );
            record._new_flg = new_flg;

            if ( is_clear_flg == true)
            {
                record._clear_chk = 1;
            }
            else
            {
                record._clear_chk = 0;
            }

            record._icon_num = icon["num"].ToString();
            record._icon_id = int.Parse(icon["id"].ToString());
            record._icon_type = int.Parse(icon["type"].ToString());

            record._haveEndTime = true;
            // end_date is unboxed directly, so it must already be a boxed DateTime. A string or
            // any other type throws InvalidCastException.
            record._end_time = (System.DateTime)challenge_data["end_date"];
            				  
            // A missing detail message falls back to a fixed text.
            if( message_data["detail_message"] != null )
            {
                record._detail_message = message_data["detail_message"].ToString();
            }
            else
            {
                record._detail_message = "訊息未登錄";
            }

            // Character-photo rewards replace the icon id with character data and add costume,
            // pose and rarity.
            if ( int.Parse(icon["type"].ToString()) == ChallengeRow.ICON_TYPE.CHARA_PHOTO )
            {
                Dictionary<string, object> chara_value = (Dictionary<string, object>)extra["data"];
                record._chara_position = chara_value["job_id"].ToString();

                Dictionary<string, object> chara_value_1 = (Dictionary<string, object>)chara_value["appearance_data"];
                // Later entries overwrite earlier ones, so the last appearance entry enumerated
                // decides the icon fields.
                foreach (KeyValuePair<string, object> data in chara_value_1)
                {
                    Dictionary<string, object> chara_value_2 = (Dictionary<string, object>)data.Value;

                    record._icon_id = int.Parse(chara_value_2["chara_id"].ToString());
                    record._icon_costume = int.Parse(chara_value_2["costume"].ToString());
                    record._icon_pose = int.Parse(chara_value_2["pose"].ToString());
                    record._icon_extra_data = int.Parse(chara_value["rarity"].ToString());
                }
            }
            
            //レコードを初期化
            GameObject obj = Instantiate( Resources.Load("Prefabs/Challenge/ChallengeRow") ) as GameObject;
            // The record id is set before the row data.
            obj.GetComponent<ChallengeRow>().SetRecordId( record_id );
            obj.GetComponent<ChallengeRow>().SetData( record );
            return obj;
        }
        
        /// <summary>
        /// スクロールリストを入れ替える
        /// </summary>
        public void ChangeScrollList( bool no_clear_flg , bool scroll_reset_flg = true )
        {
            // Both empty-list placeholders are found again by name on every redraw.
            GameObject no_not_clear_message = Common.GetFindGameObj( _scroll_list.gameObject , "IfEmptyList_notCleared" );
            GameObject no_clear_message = Common.GetFindGameObj( _scroll_list.gameObject , "IfEmptyList_cleared" );

            //まずはクリアメッセージを非表示にする。
            if( no_clear_flg )
            {
                no_clear_message.SetActive(false);
            }
            else
            {
                no_not_clear_message.SetActive(false);
            }
            // The placeholder for the visible tab becomes the scroll control's empty-list object;
            // the other one was hidden above.
            _scroll_list.obj_list_none = no_clear_flg ? no_not_clear_message : no_clear_message;
            
            // The control's lists and count are reset before the rows are added again.
            _scroll_list.ClearObjectList();
            _scroll_list.ClearRendererList();
            _scroll_list.SetNum(0);
            
            //位置を変更する
            if( scroll_reset_flg == true )
            {
            	// The receive methods skip this step by passing false.
            	_scroll_list.SetPosY_fromRate(0, false,true);    	
            }
            
            //クリアを含まない場合
            if( no_clear_flg )
            {
                //未クリアから
                ChangeScrollDrawObj( _obj_recieve );
                // Receivable rows are added ahead of not-cleared rows in the scroll order.
                ChangeScrollDrawObj( _obj_not_clear );
                ChangeScrollNoDrawObj( _obj_clear );       
            }
            else            
            {
                //クリア済みから
                ChangeScrollDrawObj( _obj_clear );
                // In the cleared view only _obj_clear is visible, and it stays empty after a
                // rebuild until something is received.
                ChangeScrollNoDrawObj( _obj_not_clear );
                ChangeScrollNoDrawObj( _obj_recieve );
            }            
        }
        
        /// <summary>
        /// 非表示のオブジェクトを入れ替える
        /// </summary>
        private void ChangeScrollNoDrawObj(  List<GameObject> no_draw_obj_list )
        {
            // Deactivated rows are kept in their lists for a later redraw.
            for( int i = 0; i < no_draw_obj_list.Count; i++ )
            {
                GameObject obj = no_draw_obj_list[i];
                obj.SetActive(false);
            }            
        }
        /// <summary>
        /// 表示のオブジェクトを入れ替える
        /// </summary>
        private void ChangeScrollDrawObj(  List<GameObject> draw_obj_list )
        {
            // Each visible row is activated, counted, reparented under _parent, and positioned
            // from the updated count.
            for( int i = 0; i < draw_obj_list.Count; i++ )
            {
                GameObject obj = draw_obj_list[i];
                obj.SetActive(true);
                _scroll_list.AddNum( obj );
                obj.transform.parent = _parent.transform;
                _scroll_list.SetObjectParam( ref obj , _scroll_list.GetNum() );
                // The row id becomes its index in this list, which is what RecieveRecord uses to
                // find a receivable row.
                obj.GetComponent<ChallengeRow>().SetRecordId( i );
            }            
        }

       /// <summary>
       /// 報酬受け取り可能なrecordをクリアレコードへ移行する
       /// </summary>
       public void RecieveRecord(int record_id)
       {
           // record_id indexes _obj_recieve directly; an invalid index throws
           // ArgumentOutOfRangeException. ChangeComplete is not called on this path.
           this._obj_clear.Add(this._obj_recieve[record_id]);//移動したいレコードをクリアへ格納
           this._obj_recieve.RemoveAt(record_id); //移動したいレコードを報酬受け取り済みから削除
           
           // The list is redrawn in the not-cleared view while keeping the scroll position.
           ChangeScrollList(true, false);
           
           //現在のクリア数、未クリア数を表示する
           string clear_noclear_cnt = GetClearNum().ToString() + "/" + GetNoClearNum().ToString();
           // The text is the receivable count, then a slash, then not-cleared plus receivable; for
           // example, 1 and 4 give "1/5".
           this._clear_noclear_num.SetText(clear_noclear_cnt);
       }

       /// <summary>
       /// 報酬受け取り可能なレコードを全てクリアレコードへ移行し、受け取りの完了チェック表示もする
       /// </summary>
       public void RecieveAllRecord(bool draw_num_flg)
       {
           // Every receivable row is marked complete and copied into the cleared list, and the
           // list is emptied only after the loop.
           for (int i = 0; i < this._obj_recieve.Count; i++ )
           {
               _obj_recieve[i].GetComponent<ChallengeRow>().ChangeComplete();
               this._obj_clear.Add(this._obj_recieve[i]);//移動したいレコードをクリアへ格納
           }
           this._obj_recieve.Clear();

           ChangeScrollList(true,false);

           // When false, the counter text is not updated.
           if (draw_num_flg == true)
           {
               //現在のクリア数、未クリア数を表示する
               string clear_noclear_cnt = GetClearNum().ToString() + "/" + GetNoClearNum().ToString();
               this._clear_noclear_num.SetText(clear_noclear_cnt);
           }
       }


       /// <summary>
       /// 未クリア数を返す
       /// </summary>
       public int GetNoClearNum()
       {
           // Rows in _obj_clear are excluded from this count.
           return this._obj_not_clear.Count + this._obj_recieve.Count;
       }

       /// <summary>
       /// クリア数を返す
       /// </summary>
       public int GetClearNum()
       {
           // The value is the size of the receivable list.
           return this._obj_recieve.Count;
       }


    }
}
