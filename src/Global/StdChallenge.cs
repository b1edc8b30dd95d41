/*
 * Holds static lookup tables of challenge message templates and their count units, keyed by
 * challenge number, plus enums naming those numbers. Each template marks the count position with
 * runs of ○. The normal tables cover keys 1 to 18 and the Venus tables cover key 1.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Std challenge.
/// </summary>
public class StdChallenge
{
    /// <summary>
    /// Keys match the CHALLENGE_ID values, and a ○ run marks where a number is inserted.
    /// </summary>
    public static Dictionary<int, string> CHALLENGE_TEXT = new Dictionary<int, string>()
    {
        {1,"在聯盟中完成○場比賽"},
        {2,"在聯盟獲得○勝"},
        {3,"完成○場表演賽"},
        {4,"在表演賽獲得○勝"},
        {5,"在日本挖角○次"},
        {6,"在世界挖角○次"},
        {7,"在ELEVEN挖角○次"},
        {8,"特訓○次"},
        {9,"治療○位傷患"},
        {10,"完成○次普通任務"},
        {11,"完成○次特殊任務"},
        {12,"完成○次交換"},
        {13,"參加○次世良盃"},
        {14,"參加○次淘汰賽"},
        {15,"遠征○次"},
        {16,"參加○次活動"},
        {17,"獲得○○選手"},
        {18,"獲得○○道具"}
    };
    /// <summary>
    /// Key 1 matches VENUS_CHALLENGE.VENUS_BALL.
    /// </summary>
    public static Dictionary<int, string> VENUS_CHALLENGE_TEXT = new Dictionary<int, string>()
    {
        {1,"使用○個VENUS BALL"}
    };

    /// <summary>
    /// Units use the same keys as CHALLENGE_TEXT, one unit per template.
    /// </summary>
    public static Dictionary<int, string> CHALLENGE_UNIT = new Dictionary<int, string>()
    {
        {1,"比賽"},
        {2,"勝"},
        {3,"比賽"},
        {4,"勝"},
        {5,"次"},
        {6,"次"},
        {7,"次"},
        {8,"次"},
        {9,"人"},
        {10,"次"},
        {11,"次"},
        {12,"次"},
        {13,"次"},
        {14,"次"},
        {15,"次"},
        {16,"次"},
        {17,"人"},
        {18,"個"}
    };

    public static Dictionary<int, string> VENUS_CHALLENGE_UNIT = new Dictionary<int, string>()
    {
        {1,"個"}
    };


    public enum CHALLENGE_ID
    {
        LEAGUE_PLAY = 1,
        LEAGUE_WIN = 2,
        EXHIBITION_PLAY = 3,
        EXHIBITION_WIN = 4,
        SCOUT_JP = 5,
        SCOUT_WORLD = 6,
        SCOUT_ELEVEN = 7,
        TRAINING = 8,
        CURE = 9,
        REQUEST_STD = 10,
        REQUEST_SP = 11,
        EXCHANGE = 12,
        SEIRA_CUP = 13,
        TOURNAMENT = 14,
        AWAY = 15,
        EVENT = 16,
        GET_PLAYER = 17,
        GET_ITEM = 18,
    }

    public enum VENUS_CHALLENGE
    {
        VENUS_BALL = 1,
    }

    /// <summary>
    /// This is a separate dictionary filled with CHALLENGE_TEXT's entries when the class
    /// initializes. Static fields initialize in declaration order, so CHALLENGE_TEXT is already
    /// filled by then, and later changes to either dictionary do not affect the other.
    /// </summary>
    public static Dictionary<int, string> CHALLENGE_CLEARED_TEXT = new Dictionary<int, string>(CHALLENGE_TEXT);
}
