using UnityEngine;
using System.Collections.Generic;
using GameLib;
using static GameLib.StdChara;
public class UserInfo : Singleton <UserInfo>{
    public int ReviewFlg;
    public int PresentNum { get; set; }
    public int PresentGeneralNum { get; set; }
    public int PresentAdministrationNum { get; set; }
    public int MonthlyDay { get; set; }
    public int SalePrice { get; set; }
    public int FriendMaxNum { get; set; }
    public int FriendOffsetNum { get; set; }
    private int _injuryNum = 0;

    private System.DateTime _nextRecoveryTime = TimeManager.GetNowDateTime();
    private bool _isInjuryNumDusty = true;
    public int notYetReadScenarioNum { get; set; }
    public int notYetReadCaptainScenarioNum { get; set; }

    public int challengeNum { get; set; }

    /// <summary>
    /// データ初期化
    /// </summary>
    public void Init()
    {
        LastSawInformationTime = TimeManager.GetNowDateTime();
        LocalCacheValidTime = TimeManager.GetNowDateTime();
    }

    public void SetInjuryPlayerNumDusty()
    {
        _isInjuryNumDusty = true;
    }
    /// <summary>
    /// 怪我中の選手人数取得
    /// </summary>
    /// <returns>The injury player number.</returns>
    public int injuryPlayerNum {
        get
        {
            //怪我をしているプレイヤーの最小回復時間を過ぎているか,あるいは情報が汚れている場合は
            if (_isInjuryNumDusty || (_nextRecoveryTime <= TimeManager.GetNowDateTime()))
            {
                updateinjuryPlayerNum();
            }
            return _injuryNum;
        }
    }
    private void updateinjuryPlayerNum()
    {
        _injuryNum = 0;
        _nextRecoveryTime = System.DateTime.MaxValue;
        //選手情報を取得する
        Dictionary<int, CharaDataEx> charaDict = GameMgr.GetInstance().GetCharaDataArray();
        foreach (CharaDataEx playerData in charaDict.Values) {
            if (!playerData.IsInjury()) continue;
            _injuryNum++;

            System.DateTime recoveryDateTime = playerData.GetInjuryDateTime();
            if (recoveryDateTime < _nextRecoveryTime)
            {
                _nextRecoveryTime = recoveryDateTime;
            }
        }
        _isInjuryNumDusty = false;
    }

    /// <summary>
    /// 情報画面用未読件数
    /// </summary>
    /// <value>The information number.</value>
    public int InformationNum { get; set; }

    /// <summary>
    /// 最後に情報画面に訪れた時刻
    /// </summary>
    /// <value>The last saw information time.</value>
    public System.DateTime LastSawInformationTime { get; set; }

    /// <summary>
    /// 情報更新にサーバーと通信を行う必要が無い期間
    /// </summary>
    /// <value>The local cache valid time.</value>
    public System.DateTime LocalCacheValidTime { get; set; }

    /// <summary>
    /// VIPのレベル
    /// </summary>
    /// <value>The vip lv.</value>
    public int VipLv { get; set; }

    /// <summary>
    /// ダークヘルスレンタル用ポイント
    /// </summary>
    /// <value>The rental point.</value>
    public int RentalPoint { get; set; }

    // 募集報酬既読フラグ( 1 : 受け取り拒否 )
    public int rental_reward_read_flg { get; set; }
    // 募集報酬対象選手
    public string rental_reward_data { get; set; }

    /// <summary>
    /// 会社は会社レベル
    /// </summary>
    /// <value>The manage company lv.</value>
    public int ManageCompanyLv { get; set; }

    /// <summary>
    /// 運転手はスタジアムレベル
    /// </summary>
    /// <value>The manage stadium lv.</value>
    public int ManageStadiumLv { get; set; }

    /// <summary>
    /// 秘書はクラブハウスレベル
    /// </summary>
    /// <value>The manage clubhouse lv.</value>
    public int ManageClubhouseLv { get; set; }

    /// <summary>
    /// 会社は会社が現在行っている活動の開始時刻
    /// </summary>
    /// <value>The start process time of manage company.</value>
    public string ManageCompanyStartTime { get; set; }

    /// <summary>
    /// スタジアムはスタジアムが現在行っている活動の開始時刻
    /// </summary>
    /// <value>The start process time of manage stadium.</value>
    public string ManageStadiumStartTime { get; set; }

    /// <summary>
    /// クラブハウスはクラブハウスが現在行っている活動の開始時刻
    /// </summary>
    /// <value>The start process time of manage clubhouse.</value>
    public string ManageClubhouseStartTime { get; set; }

    /// <summary>
    /// 会社は会社が前回行っていた活動の終了時刻
    /// </summary>
    /// <value>The rest time of manage company.</value>
    public string ManageCompanyRestTime { get; set; }

    /// <summary>
    /// スタジアムはスタジアムが前回行っていた活動の終了時刻
    /// </summary>
    /// <value>The rest time of manage stadium.</value>
    public string ManageStadiumRestTime { get; set; }

    /// <summary>
    /// クラブハウスはクラブハウスが前回行っていた活動の終了時刻
    /// </summary>
    /// <value>The rest time of manage clubhouse.</value>
    public string ManageClubhouseRestTime { get; set; }

    /// <summary>
    /// どこの経営が解放されているか
    /// </summary>
    /// <value>The type of the manage release.</value>
    public int ManageReleaseType { get; set; }

    /// <summary>
    /// 遠征終了時刻
    /// </summary>
    /// <value>The expedition end time.</value>
    public string ExpeditionEndTime { get; set; }

    /// <summary>
    /// アドバイザー解放チェック
    /// </summary>
    /// <value>The release adv list.</value>
    public List<string> ReleaseAdv { get; set; }

    // 投票状態
    public int VoteStartFlg { get; set; }

    // スキルミキサー開放フラグ
    public bool OpenSkillMixerFlg { get; set; }
}
