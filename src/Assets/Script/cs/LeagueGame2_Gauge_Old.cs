/*
 * Older gauge for a player's name and stamina that is not a MonoBehaviour. Startup uses a given
 * gauge object or, when handed null, instantiates the League/PlayerName prefab and remembers that
 * it owns that clone. It then caches the text and stamina bar, fills the bar, and shows only the
 * position marker that matches the character. Update copies the current stamina into the bar on
 * each call, and Cleanup destroys the gauge object only if Startup created it.
 */
namespace LeagueGame2
{
    ///====================================================================================================
    /// <summary>
    /// 選手スタミナなどのゲージクラス
    /// </summary>
    public class CharaGaugeOld
    {
        protected LeagueGame2           _league;        //試合
        protected TextUnit              _text;          //テキスト
        protected Chara                 _chara;         //選手
        protected SpriteUtil.BarSpriteRenderer  _bar_sprite;   //バー
        protected UnityEngine.GameObject        _gauge_obj;    //本体
        /// <summary>
        /// True only when Startup instantiated the prefab. Cleanup destroys the object only in that
        /// case and leaves an object supplied by the caller in place.
        /// </summary>
        private   bool                          _is_gauge_obj_clone;

        /// <summary>
        /// Maps each position type to its marker object. Filled in Startup with the four markers.
        /// </summary>
        protected System.Collections.Generic.Dictionary< POSITION_TYPE, UnityEngine.GameObject >    _pos_obj_map; //ポジション

        //============================================================
        // Method :
        //============================================================

        public CharaGaugeOld()
        {

        }

        //============================================================
        public void Startup( LeagueGame2 league, Chara chara, UnityEngine.GameObject gauge_obj )
        {
            //ゲージ本体
            if( gauge_obj == null )
            {
                UnityEngine.GameObject  resource_obj    = UnityEngine.Resources.Load( "League/PlayerName" ) as UnityEngine.GameObject;
                gauge_obj = UnityEngine.Object.Instantiate( resource_obj );
                _gauge_obj = gauge_obj;
                _is_gauge_obj_clone = true;
            }
            // Whether created or passed in, the gauge object is stored so that GetTrans,
            // GetGameObj and SetActive work on it.
            _gauge_obj = gauge_obj;

            _league = league;
            _chara  = chara;
            _text = Common.GetFindGameObj_formPath( gauge_obj, "text" ).GetComponent<TextUnit>();
            _bar_sprite = Common.GetFindGameObj_formPath( gauge_obj, "Staminagauge" ).GetComponent<SpriteUtil.BarSpriteRenderer>();
            // The bar's maximum comes from the character once here. Update changes only the
            // current value afterwards.
            _bar_sprite.MaxVal = _chara.GetStaminaMax();
            _bar_sprite.Val    = _chara.GetStamina();
            _bar_sprite.UpdateSprite();
            
            // The map is rebuilt on every Startup, so a second Startup starts from an empty map
            // instead of failing on duplicate keys.
            _pos_obj_map = new System.Collections.Generic.Dictionary<POSITION_TYPE, UnityEngine.GameObject>();
            
            // 左上のポジション
            _pos_obj_map.Add( POSITION_TYPE.FW, Common.GetFindGameObj_formPath( gauge_obj, "posi_fw" ) );
            _pos_obj_map.Add( POSITION_TYPE.MF, Common.GetFindGameObj_formPath( gauge_obj, "posi_mf" ) );
            _pos_obj_map.Add( POSITION_TYPE.DF, Common.GetFindGameObj_formPath( gauge_obj, "posi_df" ) );
            _pos_obj_map.Add( POSITION_TYPE.GK, Common.GetFindGameObj_formPath( gauge_obj, "posi_gk" ) );

            // OFFに
            foreach( System.Collections.Generic.KeyValuePair< POSITION_TYPE, UnityEngine.GameObject >   pos in _pos_obj_map )
            {
                // All markers are hidden first, so that after SetPosition at most one of them is
                // visible.
                pos.Value.SetActive( false );
            }

            // 指定したポジションのみON
            SetPosition( _chara.GetPositionType() );

            // 選手の名前
            _text.SetText( _chara.GetName(), 0, false );
        }
        
        //============================================================
        public UnityEngine.Transform GetTrans()
        {
            return _gauge_obj.transform;
        }
        
        //============================================================
        public UnityEngine.GameObject GetGameObj()
        {
            return _gauge_obj;
        }
        
        //============================================================
        public void Update()
        {
            // Only the current stamina is refreshed here. MaxVal stays as Startup set it.
            _bar_sprite.Val = _chara.GetStamina();
        }

        //============================================================
        protected void SetPosition( POSITION_TYPE position_type )
        {
            UnityEngine.GameObject  obj = null;

            // A position type that is not in the map, or whose object is null, leaves every marker
            // hidden.
            if( _pos_obj_map.ContainsKey( position_type ) )
            {
                obj = _pos_obj_map[ position_type ];
            }

            if( obj != null )
            {
                obj.SetActive( true );
            }
        }
        
        //============================================================
        public void SetActive( bool enable )       
        {
            _gauge_obj.SetActive( enable );
        }
        
        //============================================================
        public void Cleanup()
        {
            // A caller-supplied object is left alive, and the reference is kept.
            if( _is_gauge_obj_clone )
            {
                UnityEngine.Object.DestroyObject( _gauge_obj );
                _gauge_obj = null;
            }
        }
    }
}
