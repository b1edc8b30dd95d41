/*
 * Defines the selectable command entries of a menu-style command UI and the kinds each one stands
 * for. CmdNode holds an entry's id, label, stamina cost and the optional key of a follow-up panel.
 * Its Startup instantiates the League/cmd_panel prefab, wires the button click to ExeClick, and
 * adds a half-transparent black overlay that shows while the entry cannot be clicked. ExeClick
 * either opens or returns to a panel, linking panels through SetPrevPanel, or records the node as
 * the result and closes the chain of open panels. Subclasses answer IsCmdType for their kinds, so
 * callers test a chosen node by type rather than by class.
 */
namespace LeagueGame2
{
    ///====================================================================================================
    /// <summary>
    /// 選択肢の情報クラス
    /// </summary>
    public class CmdNode
    {
        protected CmdPanelMgr _mgr;             //所属管理
        protected CmdPanel    _cmd_panel;       //所属パネル
        protected string      _id;              //ID
        /// <summary>
        /// Key of the panel ExeClick opens. Null or empty makes the node a final choice, and the
        /// key prev_panel means going back to the previous panel.
        /// </summary>
        protected string      _next_panel_ctrl_key; //次に呼ぶパネル
        protected string      _text;            //テキスト
        protected PanelMono   _cmd_obj;         //MONOクラス
        protected ColorFill   _disable_obj;     //選択不可パネル
        /// <summary>
        /// Stamina cost. The value -1 means no cost: the cost is left out of the label and
        /// GetUseVal returns 0.
        /// </summary>
        protected int         _use_val = -1;        //消費スタミナ
        /// <summary>
        /// The node's own clickable flag, changed through SetHitCheck or SetEnable.
        /// </summary>
        private   bool        _is_hit_check = true; //選択不可パネルのチェック

        //============================================================
        // Method :
        //============================================================

        //============================================================
        public CmdNode( string id, string text, int use_val, string next_panel_ctrl_key )
        {
            // Builds a node that opens the panel with the given key when clicked.
            Setup( id, text, use_val, next_panel_ctrl_key );
        }
        
        //============================================================
        public CmdNode( string id, string text, int use_val=-1 )
        {
            // Builds a node with no follow-up panel, so clicking it makes a final choice unless
            // SetCallPanel adds a key later.
            Setup( id, text, use_val, null );
        }
        
        //============================================================
        public virtual bool IsCmdType( CMD_TYPE type )
        {
            // The base node matches no type. Each subclass overrides this with the kinds it stands
            // for.
            return false;
        }
        
        //============================================================
        /// <summary>
        /// いずれかにあたるかチェック
        /// </summary>
        public bool IsCmdTypeOR( params CMD_TYPE[] types )
        {
            // Returns true on the first type this node matches, and an empty list gives false.
            // Example: a low-pass CmdNode_Pass tested with (HI_PASS, LOW_PASS) fails the first
            // type and returns true on the second.
            for( int i = 0; i < types.Length; i++ )
            {
                if( IsCmdType( types[i] ) )
                {
                    return true;
                }
            }

            return false;
        }
        
        //============================================================
        protected void Setup( string id, string text, int use_val, string next_panel_ctrl_key )
        {
            _id       = id;
            _text     = text;
            _next_panel_ctrl_key = next_panel_ctrl_key;
            _use_val  = use_val;
        }

        //============================================================
        public virtual Chara GetTargetPassChara()
        {
            return null;
        }
        
        //============================================================
        public virtual SkillDataActive GetSkillData()
        {
            return null;
        }

        //============================================================
        public bool IsSkill()
        {
            // This is a type test, so CmdNode_Skill_Pass also counts as a skill.
            if( this is CmdNode_Skill )
            {
                return true;
            }

            return false;
        }

        //============================================================
        public string GetSkillName()
        {
            SkillDataActive skill_data = GetSkillData();

            // Nodes without skill data get an empty name. That covers every class here that does
            // not derive from CmdNode_Skill, since only CmdNode_Skill overrides GetSkillData.
            if( skill_data == null )
                return string.Empty;

            return skill_data._skill_name;
        }

        //============================================================
        /// <summary>
        /// 選択肢の開始
        /// </summary>
        public void Startup( CmdPanel cmd_panel )
        {
            // The manager is taken from the panel before anything else, because IsClickAction and
            // ExeClick both call it.
            _mgr       = cmd_panel.GetCmdPanelMgr();
            _cmd_panel = cmd_panel;

            UnityEngine.GameObject  res_obj = UnityEngine.Resources.Load<UnityEngine.GameObject>( "League/cmd_panel" );
            UnityEngine.GameObject  obj     = UnityEngine.Object.Instantiate( res_obj );
            // The instantiated object takes the node id as its name.
            obj.name = _id;
            _cmd_obj = obj.GetComponent<PanelMono>();
            string  use_text;

            // Example: a label Shoot with use_val 20 is shown as Shoot:20. With use_val -1 it is
            // shown as just Shoot.
            if( _use_val != -1 )
            {
                use_text = string.Format( "{0}:{1}", _text, _use_val );
            }
            else
            {
                use_text = _text;
            }
            
            _cmd_obj.SetText( use_text );
            // The button calls ExeClick, which checks IsClickAction itself, so a disabled node
            // ignores clicks even while the button is present.
            _cmd_obj.GetButtonAction().AddActionFunction( () => { ExeClick(); } );
            _disable_obj = Common.Add_OR_GetComponent< ColorFill >( obj );
            // The overlay is the node's width and height scaled by 100, and GetHeight already
            // includes its 1.5 factor. Example: a rect of 2 by 0.4 gives a 200 by 60 fill.
            _disable_obj.SetFillSize( new UnityEngine.Vector2( GetWidth() * 100.0f, GetHeight() * 100.0f ) );
            // The overlay is black at half opacity, drawn on the middle layer at order 150.
            _disable_obj.SetFillColor( new UnityEngine.Color( 0.0f, 0.0f, 0.0f, 0.5f ) );
            _disable_obj.SetLayerOrder( "middle", 150 );
            // The overlay stays hidden until Update or SetHitCheck finds the node unavailable.
            _disable_obj.SetActive( false );
        }
        
        //============================================================
        private bool IsClickAction()
        {
            //自身がクリックできない状態
            if( _mgr.IsClickAction() == false )
                return false;

            //自身の所属パネルが選択可能かチェック(無効の場合はクリック不可能)
            if( _cmd_panel.IsHitCheck() == false )
                return false;

            //自身の選択可能フラグをチェック(無効の場合はクリック不可能)
            if( _is_hit_check == false )
                return false;

            // This is reached only when the manager, the owning panel and the node all allow
            // clicking. Update shows the overlay whenever this returns false.
            return true;
        }

        //============================================================
        /// <summary>
        /// クリックしたときの処理
        /// </summary>
        public void ExeClick()
        {
            //何かの理由でクリックできない状態
            if( IsClickAction() == false )
                return;
        
            // A non-empty next key moves between panels. An empty key makes this node the final
            // result.
            if( string.IsNullOrEmpty( _next_panel_ctrl_key ) == false )
            {
                CmdPanel    cmd_panel;

                // prev_panel is a reserved key. It closes this panel and brings back the panel
                // that opened it. With no previous panel, nothing changes.
                if( _next_panel_ctrl_key == "prev_panel" )
                {
                    //前のパネルを取得(一旦終了して復帰する)
                    cmd_panel = _cmd_panel.GetPrevPanel();

                    if( cmd_panel != null )
                    {
                        _cmd_panel.EndPanel();
                        // RestartPanel turns hit checking back on for the previous panel, undoing
                        // the SetEnable(false) it received when it opened this one.
                        cmd_panel.RestartPanel();
                    }
                }
                else
                {
                    //本クリックで呼ぶパネルを検索
                    cmd_panel = _mgr.GetFindPanel( _next_panel_ctrl_key );
                    
                    // 前回のパネルとして保存して、起動。
                    if( cmd_panel != null )
                    {
                        // The new panel records this one as its previous panel before it starts.
                        // Both prev_panel navigation and the closing loop below follow that link.
                        // The current panel stays visible but its entries become unclickable.
                        cmd_panel.SetPrevPanel( _cmd_panel );
                        cmd_panel.StartPanel();
                        _cmd_panel.SetEnable( false );
                    }
                }
            }
            else
            {
                //選択結果セット
                _mgr.SetResultNode( this );

                //全てのパネルを終了させる
                CmdPanel    cmd_panel = _cmd_panel;
                // Walks back through the previous-panel links and ends every panel on the chain.
                // The limit of 100 bounds the walk. Example: for a chain C to B to A, it ends C, B
                // and A, then stops at A's null previous panel.
                const int   max_link = 100;
                
                for( int i = 0; i < max_link; i++ )
                {
                    if( cmd_panel == null )
                        break;
                        
                    cmd_panel.EndPanel();
                    cmd_panel = cmd_panel.GetPrevPanel();
                }
            }

            // Every click that passes IsClickAction stores this node as the owning panel's result,
            // including clicks that only navigate.
            _cmd_panel.SetResultNode( this );
        }

        //============================================================
        public UnityEngine.GameObject GetGameObj()
        {
            return _cmd_obj.GetGameObj();
        }
        
        //============================================================
        public void SetPos( UnityEngine.Vector3 pos )
        {
            _cmd_obj.SetPos( pos );
        }

        //============================================================
        public UnityEngine.Vector3 GetPos()
        {
            return GetGameObj().transform.localPosition;
        }
        
        //============================================================
        public float GetHeight()
        {
            // The 1.5 factor sets both the row spacing in CmdPanel.AddCmdNode and the height of
            // the overlay.
            return _cmd_obj.GetRectHeight() * 1.5f;
        }
        
        //============================================================
        public float GetWidth()
        {
            return _cmd_obj.GetRectWidth();
        }

        //============================================================
        public CmdPanel GetCmdPanel()
        {
            return _cmd_panel;
        }

        //============================================================
        public void SetCmdPanel( CmdPanel cmd_panel )
        {
            // CmdPanel.AddCmdNode sets this again after Startup, to the same panel.
            _cmd_panel = cmd_panel;
        }
        
        //============================================================
        public void SetCallPanel( string panel_ctrl_key )
        {
            // Setting a key turns a final choice into a navigation entry. Null or empty turns it
            // back into a final choice.
            _next_panel_ctrl_key = panel_ctrl_key;
        }

        //============================================================
        public string GetCallPanel()
        {
            return _next_panel_ctrl_key;
        }

        //============================================================
        public string GetId()
        {
            return _id;
        }

        //============================================================
        public string GetText()
        {
            return _text;
        }

        //============================================================
        public void SetEnable( bool enable )
        {
            // Same effect as SetHitCheck.
            SetHitCheck( enable );
        }
        
        //============================================================
        public void Update()
        {
            // Recomputes the overlay from all three click conditions, so it can override what
            // SetHitCheck showed. CmdPanel.SetEnable calls this for each of its nodes.
            if( IsClickAction() == false )
            {
                _disable_obj.SetActive( true );
            }
            else
            {
                _disable_obj.SetActive( false );
            }
        }
        
        //============================================================
        public void SetHitCheck( bool enable )
        {
            // This looks only at the node's own flag: the overlay shows whenever enable is false.
            // Startup must have run first, because it creates the overlay.
            _disable_obj.SetActive( !enable );
            _is_hit_check = enable;
        }

        //============================================================
        public int GetUseVal()
        {
            // Any negative cost, including the -1 no-cost marker, counts as 0, so a stamina check
            // in AddCmdNode never disables such a node.
            if( _use_val < 0 )
                return 0;
        
            return _use_val;
        }
    }

    //====================================================================================================
    /// <summary>
    /// パスの選択肢
    /// </summary>
    public class CmdNode_Pass : CmdNode
    {
        /// <summary>
        /// Character the pass goes to, returned by both GetTargetPassChara and GetEndPassChara.
        /// </summary>
        private Chara   _target_pass_chara;
        /// <summary>
        /// Chooses between HI_PASS and LOW_PASS. Exactly one of the two matches.
        /// </summary>
        private bool    _is_hi_pass;
        /// <summary>
        /// When true, the node also matches PASS_AND_GO.
        /// </summary>
        private bool    _is_advance_lock;

        //============================================================
        // Method :
        //============================================================
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CmdNode_Pass( string id, string text, int use_val, Chara pass_chara, bool is_hi_pass, bool is_advance_lock ) : base( id, text, use_val )
        {
            _target_pass_chara = pass_chara;
            _is_hi_pass        = is_hi_pass;
            _is_advance_lock   = is_advance_lock;
        }

        //============================================================
        public override Chara GetTargetPassChara()
        {
            return _target_pass_chara;
        }

        //============================================================
        public override bool IsCmdType( CMD_TYPE type )
        {
            // Example: a node built with is_hi_pass false and is_advance_lock true matches PASS,
            // LOW_PASS and PASS_AND_GO, but not HI_PASS.
            switch( type )
            {
            case CMD_TYPE.PASS:
                {
                    return true;
                }

            case CMD_TYPE.HI_PASS:
                {
                    return _is_hi_pass;
                }

            case CMD_TYPE.LOW_PASS:
                {
                    return ! _is_hi_pass;
                }

            case CMD_TYPE.PASS_AND_GO:
                {
                    return _is_advance_lock;
                }
            }

            return false;
        }
        
        //============================================================
        public Chara GetEndPassChara()
        {
            // Returns the same character as GetTargetPassChara.
            return _target_pass_chara;
        }
    }

    //====================================================================================================
    /// <summary>
    /// パスカット待機の選択肢
    /// </summary>
    public class CmdNode_PassCutStandby : CmdNode
    {
        //============================================================
        // Method :
        //============================================================
        public CmdNode_PassCutStandby( string id, string text, int use_val ) : base( id, text, use_val )
        {

        }

        //============================================================
        public override bool IsCmdType( CMD_TYPE type )
        {
            // Matches only PASS_CUT_STANDBY. A PASS_CUT test does not find this node.
            switch( type )
            {
            case CMD_TYPE.PASS_CUT_STANDBY:
                {
                    return true;
                }
            }

            return false;
        }
    }

    //====================================================================================================
    /// <summary>
    /// パスカットの選択肢
    /// </summary>
    public class CmdNode_PassCut : CmdNode
    {
        //============================================================
        // Method :
        //============================================================
        public CmdNode_PassCut( string id, string text, int use_val ) : base( id, text, use_val )
        {

        }

        //============================================================
        public override bool IsCmdType( CMD_TYPE type )
        {
            // Matches only PASS_CUT, which sets it apart from the standby and cancel nodes.
            switch( type )
            {
            case CMD_TYPE.PASS_CUT:
                {
                    return true;
                }
            }

            return false;
        }
    }

    //====================================================================================================
    /// <summary>
    /// パスカットキャンセルの選択肢
    /// </summary>
    public class CmdNode_PassCutCancel : CmdNode
    {
        //============================================================
        // Method :
        //============================================================
        public CmdNode_PassCutCancel( string id, string text, int use_val ) : base( id, text, use_val )
        {

        }

        //============================================================
        public override bool IsCmdType( CMD_TYPE type )
        {
            // Matches only PASS_CUT_CANCEL.
            switch( type )
            {
            case CMD_TYPE.PASS_CUT_CANCEL:
                {
                    return true;
                }
            }

            return false;
        }
    }

    //====================================================================================================
    /// <summary>
    /// ドリブルの選択肢
    /// </summary>
    public class CmdNode_Dribble : CmdNode
    {
        //============================================================
        // Method :
        //============================================================
        public CmdNode_Dribble( string id, string text, int use_val ) : base( id, text, use_val )
        {

        }

        //============================================================
        public override bool IsCmdType( CMD_TYPE type )
        {
            // Matches only DRIBBLE. CmdNode_DribbleMove answers DRIBBLE_MOVE instead, so a DRIBBLE
            // test does not find move nodes.
            switch( type )
            {
            case CMD_TYPE.DRIBBLE:
                {
                    return true;
                }
            }

            return false;
        }
    }

    //====================================================================================================
    /// <summary>
    /// ドリブルで移動の選択肢
    /// </summary>
    public class CmdNode_DribbleMove : CmdNode
    {
        //============================================================
        /// <summary>
        /// 移動タイプ
        /// </summary>
        public enum MOVE_TYPE
        {
            CENTER,
            UP,
            DOWN,
        }

        /// <summary>
        /// Stored for callers only. IsCmdType ignores it, so it is read through GetMoveType.
        /// </summary>
        private MOVE_TYPE _move_type;

        //============================================================
        // Method :
        //============================================================
        public CmdNode_DribbleMove( string id, string text, int use_val, MOVE_TYPE move_type ) : base( id, text, use_val )
        {
            _move_type = move_type;
        }

        //============================================================
        public MOVE_TYPE GetMoveType()
        {
            return _move_type;
        }

        //============================================================
        public override bool IsCmdType( CMD_TYPE type )
        {
            // Every move direction answers the same DRIBBLE_MOVE type.
            switch( type )
            {
            case CMD_TYPE.DRIBBLE_MOVE:
                {
                    return true;
                }
            }

            return false;
        }
    }

    //====================================================================================================
    /// <summary>
    /// スラインディングの選択肢
    /// </summary>
    public class CmdNode_Sliding : CmdNode
    {
        //============================================================
        // Method :
        //============================================================
        public CmdNode_Sliding( string id, string text, int use_val ) : base( id, text, use_val )
        {

        }

        //============================================================
        public override bool IsCmdType( CMD_TYPE type )
        {
            // Matches only SLIDING.
            switch( type )
            {
            case CMD_TYPE.SLIDING:
                {
                    return true;
                }
            }

            return false;
        }
    }

    //====================================================================================================
    /// <summary>
    /// シュートの選択肢
    /// </summary>
    public class CmdNode_Shoot : CmdNode
    {
        private bool    _is_direct_shoot;
        
        //============================================================
        // Method :
        //============================================================
        public CmdNode_Shoot( string id, string text, int use_val, bool is_direct_shoot ) : base( id, text, use_val )
        {
            _is_direct_shoot = is_direct_shoot;
        }

        //============================================================
        public override bool IsCmdType( CMD_TYPE type )
        {
            // Every shoot node matches SHOOT. It matches DIRECT_SHOOT only when built with
            // is_direct_shoot.
            switch( type )
            {
            case CMD_TYPE.SHOOT:
                {
                    return true;
                }

            case CMD_TYPE.DIRECT_SHOOT:
                {
                    return _is_direct_shoot;
                }
            }

            return false;
        }
    }

    //====================================================================================================
    /// <summary>
    /// キーパーのパンチングの選択肢
    /// </summary>
    public class CmdNode_KeeperPunching : CmdNode
    {
        //============================================================
        // Method :
        //============================================================
        public CmdNode_KeeperPunching( string id, string text, int use_val ) : base( id, text, use_val )
        {
        }

        //============================================================
        public override bool IsCmdType( CMD_TYPE type )
        {
            // Matches only KEEPER_PUNCHING.
            switch( type )
            {
            case CMD_TYPE.KEEPER_PUNCHING:
                {
                    return true;
                }
            }

            return false;
        }
    }

    //====================================================================================================
    /// <summary>
    /// キーパーのキャッチの選択肢
    /// </summary>
    public class CmdNode_KeeperCatch : CmdNode
    {
        //============================================================
        // Method :
        //============================================================
        public CmdNode_KeeperCatch( string id, string text, int use_val ) : base( id, text, use_val )
        {
        }

        //============================================================
        public override bool IsCmdType( CMD_TYPE type )
        {
            // Matches only KEEPER_CATCH.
            switch( type )
            {
            case CMD_TYPE.KEEPER_CATCH:
                {
                    return true;
                }
            }

            return false;
        }
    }

    //====================================================================================================
    /// <summary>
    /// スキルの選択肢
    /// </summary>
    public class CmdNode_Skill : CmdNode
    {
        /// <summary>
        /// Character who uses the skill, kept apart from any pass target a subclass adds.
        /// </summary>
        private Chara           _skill_chara;   //使用した選手
        private SkillDataActive _skill_data;    //使用したスキルデータ

        //============================================================
        // Method :
        //============================================================
        public CmdNode_Skill( string id, string text, int use_val, Chara skill_chara, SkillDataActive skill_data ) : base( id, text, use_val )
        {
            _skill_chara = skill_chara;
            _skill_data  = skill_data;
        }

        //============================================================
        public Chara GetSkillChara()
        {
            return _skill_chara;
        }

        //============================================================
        public override SkillDataActive GetSkillData()
        {
            return _skill_data;
        }

        //============================================================
        public override bool IsCmdType( CMD_TYPE type )
        {
            // Maps each command type to the skill type numbers that count as it. A match returns
            // true, and any other skill type breaks out to false. SKILL always matches. Every case
            // other than SKILL reads _skill_data, so it must not be null. Example: skill type 9
            // answers PASS, HI_PASS, LOW_PASS and PASS_AND_GO, while type 0 answers only the first
            // three.
            switch( type )
            {
            case CMD_TYPE.PASS:
                {
                    if( _skill_data.GetSkillType() == 0 //パス
                    ||  _skill_data.GetSkillType() == 9 //キーパーでリスタート
                    ){
                        return true;
                    }

                    break;
                }

            case CMD_TYPE.HI_PASS:
                {
                    if( _skill_data.GetSkillType() == 0 //パス
                    ||  _skill_data.GetSkillType() == 9 //キーパーでリスタート
                    ){
                        return true;
                    }

                    break;
                }

            case CMD_TYPE.LOW_PASS:
                {
                    if( _skill_data.GetSkillType() == 0 //パス
                    ||  _skill_data.GetSkillType() == 9 //キーパーでリスタート
                    ){
                        return true;
                    }

                    break;
                }

            case CMD_TYPE.PASS_AND_GO:
                {
                    if( _skill_data.GetSkillType() == 9 //キーパーでリスタート
                    ){
                        return true;
                    }

                    break;
                }

            case CMD_TYPE.DRIBBLE:
                {
                    // Only skill type 6 counts as DRIBBLE. DRIBBLE_MOVE has no case here, so skill
                    // nodes never match it.
                    if( _skill_data.GetSkillType() == 6 //上下移動
                    ){
                        return true;
                    }

                    break;
                }

            case CMD_TYPE.DIRECT_SHOOT:
                {
                    if( _skill_data.GetSkillType() == 3 //ビックチャンス
                    ){
                        return true;
                    }

                    break;
                }

            case CMD_TYPE.SHOOT:
                {
                    // SHOOT accepts types 2 and 3, while DIRECT_SHOOT above accepts only 3.
                    if( _skill_data.GetSkillType() == 2 //ダイレクトシュート
                    ||  _skill_data.GetSkillType() == 3 //ビックチャンス(ダイレクトでなくても)
                    ){
                        return true;
                    }

                    break;
                }

            // Both pass-cut kinds accept skill type 1.
            case CMD_TYPE.PASS_CUT:
            case CMD_TYPE.PASS_CUT_STANDBY:
                {
                    if( _skill_data.GetSkillType() == 1 //パスカット
                    ){
                        return true;
                    }

                    break;
                }

            case CMD_TYPE.SLIDING:
                {
                    if( _skill_data.GetSkillType() == 4 //守備成功
                    ){
                        return true;
                    }

                    break;
                }

            case CMD_TYPE.KEEPER_CATCH:
                {
                    if( _skill_data.GetSkillType() == 7 //キーパーのキャッチ
                    ){
                        return true;
                    }

                    break;
                }

            case CMD_TYPE.KEEPER_PUNCHING:
                {
                    if( _skill_data.GetSkillType() == 8 //キーパーのパンチング
                    ){
                        return true;
                    }

                    break;
                }

            // Any skill node matches SKILL, whatever its skill type.
            case CMD_TYPE.SKILL:
                {
                    return true;
                }
            }

            return false;
        }
    }

    //====================================================================================================
    /// <summary>
    /// パススキルの選択肢
    /// </summary>
    public class CmdNode_Skill_Pass : CmdNode_Skill
    {
        private Chara   _pass_target_chara;    //パス相手選手

        //============================================================
        // Method :
        //============================================================
        public CmdNode_Skill_Pass( string id, string text, int use_val, Chara skill_chara, SkillDataActive skill_data, Chara pass_target_chara ) : base( id, text, use_val, skill_chara, skill_data )
        {
            _pass_target_chara = pass_target_chara;
        }

        //============================================================
        public override Chara GetTargetPassChara()
        {
            // Overridden so a pass skill reports its target through the same GetTargetPassChara
            // call that CmdNode_Pass uses.
            return _pass_target_chara;
        }
    }

    //====================================================================================================
    /// <summary>
    /// 行動しない(デバッグ用)の選択肢
    /// </summary>
    public class CmdNode_CantMove : CmdNode
    {
        //============================================================
        // Method :
        //============================================================
        public CmdNode_CantMove( string id, string text, int use_val ) : base( id, text, use_val )
        {

        }
        
        //============================================================
        public override bool IsCmdType( CMD_TYPE type )
        {
            // Matches only CANT_MOVE. The shoot and pass variants below add their own types.
            if( type == CMD_TYPE.CANT_MOVE )
            {
                return true;
            }

            return false;
        }
    }

    //====================================================================================================
    /// <summary>
    /// 行動しない(シュート)の選択肢
    /// </summary>
    public class CmdNode_CantMoveShoot : CmdNode_CantMove
    {
        private bool    _is_direct_shoot;

        //============================================================
        // Method :
        //============================================================
        public CmdNode_CantMoveShoot( string id, string text, int use_val, bool is_direct_shoot ) : base( id, text, use_val )
        {
            _is_direct_shoot = is_direct_shoot;
        }
        
        //============================================================
        public override bool IsCmdType( CMD_TYPE type )
        {
            // Matches CANT_MOVE and SHOOT, and matches DIRECT_SHOOT only when built with
            // is_direct_shoot. A SHOOT test therefore also finds this node.
            if( type == CMD_TYPE.CANT_MOVE )
            {
                return true;
            }
            if( type == CMD_TYPE.SHOOT )
            {
                return true;
            }
            if( type == CMD_TYPE.DIRECT_SHOOT )
            {
                return _is_direct_shoot;
            }

            return false;
        }
    }

    //====================================================================================================
    /// <summary>
    /// 行動しない(パス)の選択肢
    /// </summary>
    public class CmdNode_CantMovePass : CmdNode_CantMove
    {
        //============================================================
        // Method :
        //============================================================
        public CmdNode_CantMovePass( string id, string text, int use_val ) : base( id, text, use_val )
        {
        }
        
        //============================================================
        public override bool IsCmdType( CMD_TYPE type )
        {
            // Matches CANT_MOVE and PASS, but not HI_PASS or LOW_PASS as CmdNode_Pass does.
            if( type == CMD_TYPE.CANT_MOVE )
            {
                return true;
            }
            if( type == CMD_TYPE.PASS )
            {
                return true;
            }

            return false;
        }
    }
}
