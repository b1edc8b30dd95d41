/*
 * Drives a per-character status panel in the scene. Startup finds the Status,
 * PlayerStatusUnit/Unit and back_color children once, caches a number display and a level-mark
 * object for each of four stats, then hands the character to SetChara. SetChara clears the four
 * mark levels, picks the enemy or player background, and refreshes the stat numbers through
 * UpdateStatus and the name, stamina text and stamina bar through Update. SetParamMarkLv stores
 * one mark level and redraws the stats, so marks last until the next SetChara. Because the class
 * is a MonoBehaviour, Unity also calls Update every frame, so the stamina readout follows the
 * character.
 */
namespace LeagueGame2
{
    public class CharaGauge2 : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Character being shown; while it is null, Update does nothing.
        /// </summary>
        private Chara _chara;
        private UnityEngine.GameObject _status;
        private UnityEngine.GameObject _unit;
        private UnityEngine.GameObject _back_color;
        /// <summary>
        /// Fetched or added again on every Update call rather than cached once.
        /// </summary>
        private SpriteUtil.BarSpriteRenderer _stamina_bar;
        /// <summary>
        /// Each of the four arrays is indexed by stat number: 0 shoot, 1 dribble, 2 pass, 3
        /// technique, the order UpdateStatus feeds them in. SetParamMarkLv writes at the int value
        /// of a STATUS_INDEX.
        /// </summary>
        private NumericObj[] _status_num_obj_ary = new NumericObj[ 4 ];
        private UnityEngine.GameObject[] _status_mark_obj_ary = new UnityEngine.GameObject[ 4 ];
        /// <summary>
        /// Mark level per stat. 0 hides the mark, and a positive value N shows the mark's child
        /// named lvN.
        /// </summary>
        private int[] _status_mark_lv_ary     = new int[ 4 ];
        //============================================================
        // Method :
        //============================================================
        public void Startup( Chara chara )
        {
            // Startup must run before SetChara, because SetChara and UpdateStatus use these cached
            // objects.
            _status      = Common.GetFindGameObj_formPath( base.gameObject, "Status" );
            _unit        = Common.GetFindGameObj_formPath( base.gameObject, "PlayerStatusUnit/Unit" );
            _back_color  = Common.GetFindGameObj_formPath( base.gameObject, "back_color" );

            // Stat i is built from children status_i (the number) and status_i_use (the mark). For
            // example, stat 2 (pass) uses status_2 and status_2_use.
            for( int i = 0; i < _status_num_obj_ary.Length; i++ )
            {
                UnityEngine.GameObject  num_obj  = Common.GetFindGameObj_formPath( _status, "status_" + i );
                UnityEngine.GameObject  use_obj  = Common.GetFindGameObj_formPath( _status, "use_status_" + i );
                UnityEngine.GameObject  mark_obj = Common.GetFindGameObj_formPath( _status, "status_" + i + "_use" );

                _status_mark_obj_ary[ i ] = mark_obj;

                // A stat whose number object is not found keeps a null slot in the number array.
                if( num_obj != null )
                {
                    _status_num_obj_ary[ i ] = Common.Add_OR_GetComponent< NumericObj >( num_obj );
                    _status_num_obj_ary[ i ].Startup();
                }
            }

            // Binding the character also draws it, so no separate refresh call is needed after
            // Startup.
            SetChara( chara );
        }
        //============================================================
        private void UpdateStatus()
        {
            if( _status != null )
            {
                tmp_SetStatusVal( 0, _chara.GetShoot()   , _status_mark_lv_ary[ 0 ] );//ｼｭｰﾄ
                tmp_SetStatusVal( 1, _chara.GetDribble() , _status_mark_lv_ary[ 1 ] );//ﾄﾞﾘﾌﾞﾙ
                tmp_SetStatusVal( 2, _chara.GetPass()    , _status_mark_lv_ary[ 2 ] );//ﾊﾟｽ
                tmp_SetStatusVal( 3, _chara.GetTec()     , _status_mark_lv_ary[ 3 ] );//ﾃｸﾆｯｸ
            }

            if( _unit != null )
            {
                UnityEngine.GameObject position_all = Common.GetFindGameObj_formPath( _unit, "position" );

                if( position_all != null )
                {
                    position_all.SetActive( true );
                    Common.SetActive_OneChild( position_all, false );

                    // Only the child that matches the character's category is switched on. A
                    // category outside these four cases switches none on.
                    switch( _chara.GetPositionCategory() )
                    {
                    case POSITION_CATEGORY.FW:
                        Common.GetFindGameObj_formPath( position_all, "posi_fw" ).SetActive( true );
                        break;

                    case POSITION_CATEGORY.MF:
                        Common.GetFindGameObj_formPath( position_all, "posi_mf" ).SetActive( true );
                        break;

                    case POSITION_CATEGORY.DF:
                        Common.GetFindGameObj_formPath( position_all, "posi_df" ).SetActive( true );
                        break;

                    case POSITION_CATEGORY.GK:
                        Common.GetFindGameObj_formPath( position_all, "posi_gk" ).SetActive( true );
                        break;
                    }
                }
            }
        }
        //============================================================
        public void SetChara( Chara chara )
        {
            _chara = chara;
            // The marks are cleared on every character change, so levels set through
            // SetParamMarkLv for the previous character do not carry over.
            _status.SetActive( true );

            for( int i = 0; i < 4; i++ )
            {
                _status_mark_lv_ary[ i ] = 0;
            }

            SetDebugText( string.Empty );

            // With no character, the panel only gets its marks reset and its debug text emptied.
            // The background and values stay as they were.
            if( _chara == null )
                return;

            // Returning here also skips UpdateStatus and Update. Values then appear only through a
            // later SetParamMarkLv call or the per-frame Update.
            if( _back_color == null )
            {
                return;
            }

            Common.SetActive_OneChild( _back_color, false );
            
            // The icon child is switched on for both the enemy and the player side.
            UnityEngine.GameObject back_icon = Common.GetFindGameObj_formPath( _back_color, "icon" );
            if( back_icon != null )
            {
                back_icon.SetActive( true );
            }
            
            // IsEnemy decides which coloured background child is shown: enemy or player.
            if( _chara.IsEnemy() )
            {
                UnityEngine.GameObject back_color = Common.GetFindGameObj_formPath( _back_color, "enemy" );
                if( back_color != null )
                {
                    back_color.SetActive( true );
                }
            }
            else
            {
                UnityEngine.GameObject back_color = Common.GetFindGameObj_formPath( _back_color, "player" );
                if( back_color != null )
                {
                    back_color.SetActive( true );
                }
            }
            
            // Stats are redrawn first, then the name and stamina, with the new character in place.
            UpdateStatus();
            Update();
        }
        //============================================================
        private void tmp_SetStatusVal( int status_no, int val, int mark_lv )
        {
            if( _status == null )
                return;

            // The number shown is the character's raw stat value, and the mark level is drawn
            // independently of it.
            _status_num_obj_ary[ status_no ].SetNum( val );

            UnityEngine.GameObject use_obj  = null;
            
            use_obj = _status_mark_obj_ary[ status_no ];

            // Example: mark_lv 2 activates the mark object and then its child lv2. A mark_lv of 0
            // or below hides the whole mark.
            if( mark_lv > 0 )
            {
                use_obj.SetActive( true );

                Common.SetActive_OneChild( use_obj, false );

                Common.GetFindGameObj_formPath( use_obj, "lv" + mark_lv ).SetActive( true );
            }
            else
            {
                use_obj.SetActive( false );
            }
        }
        //============================================================
        public Chara GetChara()
        {
            return _chara;
        }
        //============================================================
        public void SetDebugText( string text )
        {
            Common.SetFindTextVal( this.gameObject, "debug_text", text );
        }
        //============================================================
        public void SetParamMarkLv( int mark_lv, STATUS_INDEX status_index )
        {
            // NONE names no stat, so the call changes nothing and triggers no redraw.
            if( status_index == STATUS_INDEX.NONE )
                return;

            // The int value of status_index must be 0 to 3 to fit the four-slot array.
            _status_mark_lv_ary[ (int)status_index ] = mark_lv;

            // All four stats are redrawn, not only the one that changed.
            UpdateStatus();
        }
        //============================================================
        public void Update()
        {
            if( _chara == null )
                return;

            if( _unit != null )
            {
                Common.SetFindTextVal( _unit, "text_name"   , _chara.GetName() );
                // The stamina text reads current over maximum, e.g. 35/100.
                Common.SetFindTextVal( _unit, "text_stamina", _chara.GetStamina() + "/" + _chara.GetStaminaMax() );

                // The pinch indicator, when present, is shown exactly while IsStaminaPinch is true
                // and is hidden otherwise.
                UnityEngine.GameObject pinch = Common.GetFindGameObj_formPath( _unit, "Staminagauge_pinch" );

                if( pinch != null )
                {
                    if( _chara.IsStaminaPinch() )
                    {
                        pinch.SetActive( true );
                    }
                    else
                    {
                        pinch.SetActive( false );
                    }
                }
            }

            UnityEngine.GameObject  gauge_obj = Common.GetFindGameObj_formPath( _unit, "Staminagauge" );
            if( gauge_obj != null )
            {
                // The bar gets the character's maximum and current stamina before UpdateSprite
                // redraws it from Val against MaxVal.
                _stamina_bar = Common.Add_OR_GetComponent< SpriteUtil.BarSpriteRenderer >( gauge_obj );
                _stamina_bar.MaxVal = _chara.GetStaminaMax();
                _stamina_bar.Val    = _chara.GetStamina();
                _stamina_bar.UpdateSprite();
            }
        }
        //============================================================
        //============================================================
    }
}
