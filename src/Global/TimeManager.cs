/*
 * Keeps an in-game clock and converts between date-time strings, DateTime values and Unix seconds.
 * SetBaseTime records a reference date-time together with Unity's Time.time at that moment.
 * GetNowDateTime then adds the game time elapsed since that call, so every "now"-based helper
 * (DiffTime, AddTime*, IsPeriod, the day boundaries, IsExtendDay) relies on SetBaseTime having run
 * first. All clock state is static and shared. Most string helpers expect the "yyyy-MM-dd
 * HH:mm:ss" layout, and the time-zone and season lookups work by slicing that layout at fixed
 * positions.
 */
using UnityEngine;
using System;

/// <summary>
/// 時間に関するユーティリティクラス
/// </summary>
public static class TimeManager
{
    /// <summary>
    /// Chosen by GetSeason from month and day: spring from March 1, summer from June 1, autumn from
    /// September 1, and winter from December 1 through February.
    /// </summary>
    public enum SEASON
    {
        SPRING,
        SUMMER,
        AUTUMN,
        WINTER
    }

    /// <summary>
    /// Chosen by GetTimeZone from hour and minute; NIGHT also covers 00:00 to 02:59.
    /// </summary>
    public enum TIME_ZONE
    {
        EARLY_MORNING,
        MORNING,
        NOON,
        EVENING,
        NIGHT
    }
    #region 時刻を管理して現在時刻を返却する
    /// <summary>
    /// 基準となる時間
    /// </summary>
    private static System.DateTime _get_time;
    /// <summary>
    /// 時間のオフセット
    /// </summary>
    private static float _time_offs;
    /// <summary>
    /// 時間のスケール基準
    /// </summary>
    private static DateTimeOffset	_time_scale_base;
    /// <summary>
    /// 時間のスケール
    /// </summary>
    private static float _time_scale;
    /// <summary>
    /// 基準時間取得時のアプリケーションの起動時間
    /// </summary>
    private static float _time = -1;
    /// <summary>
    /// 現在時刻を取得するためのベースをセットする
    /// </summary>
    /// <param name="a_time">A_time.</param>
    public static void SetBaseTime(string a_time) {
        // The string goes through String2DateTime, so it must be "yyyy-MM-dd HH:mm:ss"; null,
        // empty or "0" set the base to 0001-01-01 00:00:00.
        SetBaseTime(String2DateTime(a_time));
    }

    /// <summary>
    /// 現在時刻を取得するためのベースをセットする
    /// </summary>
    /// <param name="a_time">基準となる時間</param>
    public static void SetBaseTime(System.DateTime a_time) {
        //基準時間取得
        _get_time = a_time;
        //アプリケーションの起動時刻をベースとして保管
        _time = UnityEngine.Time.time;
    }
        
    /// <summary>
    /// Moving the stored start time forward shrinks the elapsed time GetNowDateTime adds, so
    /// AddBaseTime(10) makes the clock read 10 seconds earlier, and a negative value moves it
    /// later.
    /// </summary>
    public static void AddBaseTime(float a_time)
    {
        _time += a_time;
    }

    /// <summary>
    /// サーバーとの時間差を設定する
    /// </summary>
    /// <param name="time_offs">時間差</param>
    /// <param name="unix_epoch_scale_base">スケール合わせ基準時間</param>
    /// <param name="scale">経過時間スケール</param>
    public static void SetTimeOffset(float time_offs, int unix_epoch_scale_base, float scale) {
        //unix epoch
        System.DateTimeOffset epoch	= new DateTimeOffset(1970, 1, 1, 0, 0, 0, TimeSpan.Zero);

        _time_offs			= time_offs;
        // Unix seconds become a UTC DateTimeOffset; for example, 86400 gives one day after the
        // epoch at 00:00 UTC.
        _time_scale_base	= epoch.AddSeconds((double)unix_epoch_scale_base);
        _time_scale			= scale;
    }

    /// <summary>
    /// 現在時刻を返す
    /// </summary>
    /// <returns>現在日時</returns>
    public static System.DateTime GetNowDateTime(bool update = false) {
        System.DateTimeOffset utcAdjustedTime = System.DateTimeOffset.UtcNow;

        // Elapsed seconds come from Unity's Time.time, so the clock follows scaled game time.
        // Example: if the base was set when Time.time was 5.0, then at 65.5 this returns the base
        // plus 60.5 seconds. Before any SetBaseTime, _time is -1 and _get_time is default, which
        // gives a value just after 0001-01-01.
        return _get_time.AddSeconds(UnityEngine.Time.time - _time);
    }

    /// <summary>
    /// サーバーとの時間差無しで時間を返す
    /// </summary>
    /// <returns>現在日時</returns>
    public static System.DateTime GetNowDateTimeNoTimeOffs() {
        System.DateTimeOffset utcAdjustedTime = System.DateTimeOffset.UtcNow;
        // Computes the same value as GetNowDateTime.
        return _get_time.AddSeconds(UnityEngine.Time.time - _time);
    }

    /// <summary>
    /// 現在時刻を文字列で取得
    /// </summary>
    /// <param name="aFormat">フォーマット</param>
    /// <returns>現在時刻文字列</returns>
    public static string GetNowTime(string aFormat = "yyyy-MM-dd HH:mm:ss") {
        return GetNowDateTime().ToString(aFormat);
    }

    public static string GetNowDate()
    {
        return GetNowTime("yyyy-MM-dd");
    }
    #endregion

    #region UnityTime⇔String変換処理
    /// <summary>
    /// UnixTimeをDataTimeに変換
    /// </summary>
    /// <returns>変換した時間</returns>
    /// <param name="unixTime">変換対象 </param>
    public static System.DateTime convUnixTimeToDateTime(int unixTime)
    {
        // Counting from the UTC epoch and then taking LocalDateTime gives the device's local
        // wall-clock time, with Kind Local.
        DateTimeOffset origin = new DateTimeOffset(1970, 1, 1, 0, 0, 0, TimeSpan.Zero);
        origin = origin.AddSeconds(unixTime);

        DateTime dateTime = origin.LocalDateTime;
        
        return dateTime;
    }

    /// <summary>
    /// UnixTimeをyyyyMMddHHmmss形式に変換
    /// </summary>
    /// <returns>The unix time to date string.</returns>
    /// <param name="unixTime">Unix time.</param>
    public static string convUnixTimeToDateString(int unixTime)
    {
        // Same local-time conversion as above, printed as 14 digits with no separators, which
        // String2DateTime2 and Long2String accept.
        DateTimeOffset origin = new DateTimeOffset(1970, 1, 1, 0, 0, 0, TimeSpan.Zero);
        origin = origin.AddSeconds(unixTime);
        
        DateTime dateTime = origin.LocalDateTime;
        String dateStr = DateTime2String(dateTime, "yyyyMMddHHmmss");
        
        return dateStr;
    }

    /// <summary>
    /// UnixTimeをyyyy-MM-dd HH:mm:ss形式に変換
    /// </summary>
    /// <returns>The unix time to date string.</returns>
    /// <param name="unixTime">Unix time.</param>
    public static string convUnixTimeToDateString2(int unixTime)
    {
        DateTimeOffset origin = new DateTimeOffset(1970, 1, 1, 0, 0, 0, TimeSpan.Zero);
        origin = origin.AddSeconds(unixTime);
        
        DateTime dateTime = origin.LocalDateTime;
        String dateStr = DateTime2String(dateTime, "yyyy-MM-dd HH:mm:ss");
        
        return dateStr;
    }

    /// <summary>
    /// DateTimeをUnixTimeへ変換
    /// </summary> 
    /// <returns>The date time to unix time.</returns>
    /// <param name="a_date_time">A date time.</param>
    public static long convDateTimeToUnixTime(DateTime a_date_time) {
        // ToUniversalTime treats Local and Unspecified values as local time, so strings parsed by
        // String2DateTime are read as device-local.
        a_date_time = a_date_time.ToUniversalTime();
        TimeSpan diff = (a_date_time - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));

        // The cast truncates toward zero, so 12.9 seconds after the epoch gives 12.
        return (Int64)diff.TotalSeconds;
    }
    #endregion

    #region 文字列変換処理
    //////////////////////////////////////////////////////////////////////////


    /// <summary>
    /// yyyyMMddHHmmss形式だったらtrue
    /// </summary>
    /// <returns><c>true</c>, if format_y yyy MMdd HHmmss was ised, <c>false</c> otherwise.</returns>
    /// <param name="time_str">Time string.</param>
    public static bool IsFormat_yyyyMMddHHmmss(string time_str){
        // Only the length is checked: any 14-character string returns true.
        if (time_str.Length == 14) {
            return true;
        } else {
            return false;
        }
    }

    public static DateTime String2DateTime(string aTime) {
        // Null, empty or "0" become year 1, so callers get a DateTime instead of a parse error.
        if (aTime == string.Empty || aTime == null || aTime == "0") aTime = "0001-01-01 00:00:00";
        // Exactly one space must separate date and time. Without it, _workA[1] throws
        // IndexOutOfRangeException, and non-numeric parts make int.Parse throw FormatException.
        string[] _workA = aTime.Split(' ');                             // 日付と時分秒を分離
        string[] _workB = _workA[0].Split('-');                         // 日付を年月日に分割
        string[] _workC = _workA[1].Split(':');                         // 時、分、秒に分割
        return new DateTime(
            int.Parse(_workB[0]),
            int.Parse(_workB[1]),
            int.Parse(_workB[2]),
            int.Parse(_workC[0]),
            int.Parse(_workC[1]),
            int.Parse(_workC[2])
        );
    }
    
    
    public static DateTime String2DateTime2(string aTime) {
        // Reads 14 digits (yyyyMMddHHmmss) by fixed position; null or empty gives year 1, and a
        // shorter string makes Substring throw.
        if (aTime == string.Empty || aTime == null) aTime = "00010101000000";
        string _workB = aTime.Substring(0,4);                         // 年
        string _workC = aTime.Substring(4,2);                         // 月
        string _workD = aTime.Substring(6,2);                         // 日
        string _workE = aTime.Substring(8,2);                         // 時
        string _workF = aTime.Substring(10,2);                         // 分
        string _workG = aTime.Substring(12,2);                         // 秒

        return new DateTime(
            int.Parse(_workB),
            int.Parse(_workC),
            int.Parse(_workD),
            int.Parse(_workE),
            int.Parse(_workF),
            int.Parse(_workG)
        );
    }

    public static string DateTime2String(System.DateTime aDateTime, string aFormat = "yyyy-MM-dd HH:mm:ss") {
        return aDateTime.ToString(aFormat);
    }

    /// <summary>
    /// Reparses a "yyyy-MM-dd HH:mm:ss" string into another layout; null, empty or "0" come out as
    /// year 1.
    /// </summary>
    public static string StringFormat(string aTime, string aFormat = "yyyy-MM-dd HH:mm:ss") {
        return String2DateTime(aTime).ToString(aFormat);
    }

    public static long String2Long(string aTime) {
        // Stripping the separators leaves 14 digits ordered year, month, day, hour, minute,
        // second, so a larger number is always a later time.
        aTime = aTime.Replace(" ", string.Empty);
        aTime = aTime.Replace("-", string.Empty);
        aTime = aTime.Replace(":", string.Empty);
        return long.Parse(aTime);
    }

    public static string Long2String(string aTime) {
        string _workA = aTime.Substring(0,4);                         // 年
        string _workB = aTime.Substring(4,2);                         // 月
        string _workC = aTime.Substring(6,2);                         // 日
        string _workD = aTime.Substring(8,2);                         // 時
        string _workE = aTime.Substring(10,2);                         // 分
        string _workF = aTime.Substring(12,2);                         // 秒
        
        // Parsing and re-padding with D4/D2 rebuilds the dashed layout, undoing String2Long for a
        // 14-digit string.
        return string.Format( "{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}", int.Parse(_workA), int.Parse(_workB), int.Parse(_workC),int.Parse(_workD), int.Parse(_workE), int.Parse(_workF));
    }
    #endregion
    #region 時間差分計算処理
    public static TimeSpan DiffTime(string a_end_time) {
        // The result is end minus now: positive while the end is still ahead, negative once it has
        // passed.
        return DiffTime(GetNowDateTime(), String2DateTime(a_end_time));
    }

    public static TimeSpan DiffTime(string a_start_time, string a_end_time) {
        return DiffTime(String2DateTime(a_start_time), String2DateTime(a_end_time));
    }

    public static TimeSpan DiffTime(DateTime a_end_time) {
        return DiffTime(GetNowDateTime(), a_end_time);
    }

    public static TimeSpan DiffTime(DateTime a_start_time, DateTime a_end_time) {
        return a_end_time - a_start_time;
    }
    #endregion

    #region 時間指定処理
    public static string AddTimeSec(int a_add_sec, string a_check_time = null) {
        // Only null selects the current clock time; an empty string goes to String2DateTime and
        // starts from year 1.
        DateTime _dt = null == a_check_time ? GetNowDateTime() : String2DateTime(a_check_time);
        _dt = _dt.AddSeconds(a_add_sec);
        return DateTime2String(_dt);
    }

    public static string AddTimeMin(int a_add_min, string a_check_time = null) {
        DateTime _dt = null == a_check_time ? GetNowDateTime() : String2DateTime(a_check_time);
        _dt = _dt.AddMinutes(a_add_min);
        return DateTime2String(_dt);
    }

    public static bool IsPeriod(string a_start_time, string a_end_time) {
        // A null bound leaves that side open through MinValue or MaxValue. An empty string or "0"
        // instead parses to year 1, which as an end bound puts every check time after it.
        DateTime start = null == a_start_time ? DateTime.MinValue : String2DateTime(a_start_time);
        DateTime end   = null == a_end_time ? DateTime.MaxValue : String2DateTime(a_end_time);
        return IsPeriod(start, end, GetNowDateTime());
    }

    public static bool IsPeriod(string a_start_time, string a_end_time, string a_check_time) {
        DateTime start = null == a_start_time ? DateTime.MinValue : String2DateTime(a_start_time);
        DateTime end   = null == a_end_time ? DateTime.MaxValue : String2DateTime(a_end_time);
        return IsPeriod(start, end, String2DateTime(a_check_time));
    }

    public static bool IsPeriod(DateTime a_start_time, DateTime a_end_time) {
        return IsPeriod(a_start_time, a_end_time, GetNowDateTime());
    }

    public static bool IsPeriod(DateTime a_start_time, DateTime a_end_time, DateTime a_check_time) {
        // Both ends are inclusive: a check time equal to the start or the end counts as inside.
        return DateTime.Compare(a_start_time, a_check_time) <= 0 && DateTime.Compare(a_end_time, a_check_time) >= 0;
    }
    #endregion

    #region 特定の時間取得
    /// <summary>
    /// 次の時刻までの秒を返す（ミリ秒小数点）
    /// </summary>
    /// <returns>次の時刻までの秒数</returns>
    public static float GetNextSec() {
        // Millisecond ranges from 0 to 999, so the result lies in (0, 1]: at 250 ms it is 0.75,
        // and at 0 ms it is 1.0.
        return (1000f - GetNowDateTime().Millisecond) / 1000f;
    }

    public static DateTime getNextDayStartTime()
    {
        System.DateTime tomorrow = GetNowDateTime();
        tomorrow = tomorrow.AddDays(1);
        return getDayStartTime(tomorrow);
    }

    public static DateTime getTodayStartTime(){
        System.DateTime today = GetNowDateTime();
        return getDayStartTime(today);
    }

    public static DateTime getDayStartTime(DateTime date)
    {
        System.DateTime dayStart = date;
        // Subtracting each component in turn brings the time to midnight of the same day; for
        // example, 14:30:15.250 loses 14 h, 30 min, 15 s and 250 ms.
        dayStart = dayStart.AddHours(-date.Hour);
        dayStart = dayStart.AddMinutes(-date.Minute);
        dayStart = dayStart.AddSeconds(-date.Second);
        dayStart = dayStart.AddMilliseconds(-date.Millisecond);
        return dayStart;
    }

    public static DateTime getYesterdayEndTime()
    {
        System.DateTime yesterdayEnd = GetNowDateTime();
        yesterdayEnd = getDayStartTime(yesterdayEnd);
        // One millisecond before today's midnight is 23:59:59.999 of the previous day.
        yesterdayEnd = yesterdayEnd.AddMilliseconds(-1);
        return yesterdayEnd;
    }

    public static DateTime getTodayEndTime()
    {
        System.DateTime todayEnd = getNextDayStartTime();
        todayEnd = todayEnd.AddMilliseconds(-1);
        return todayEnd;
    }

    public static bool IsExtendDay(System.DateTime a_date)
    {
        System.DateTime now = GetNowDateTime();

        // True whenever the calendar day differs, whether a_date is earlier or later than now;
        // time of day is ignored.
        if (now.Year != a_date.Year)
        {
            return true;
        }

        if (now.Month != a_date.Month)
        {
            return true;
        }

        if (now.Day != a_date.Day)
        {
            return true;
        }

        return false;
    }
    #endregion

    #region 時間帯
    public static TIME_ZONE GetTimeZone(System.DateTime a_time)
    {

        return GetTimeZone(DateTime2String(a_time));
    }
    public static TIME_ZONE GetTimeZone(string a_time)
    {

        // Characters 11 to 15 are "HH:mm", and dropping the colon gives an hour-minute number:
        // "14:30" becomes 1430, which falls in NOON. Strings shorter than 16 characters throw.
        string _time_str = a_time.Substring(11, 5); 
        //文字列の形式を時間に変換
        int time = int.Parse(_time_str.Replace(":", ""));
        if (time >= 300 && time < 600) {
            return TIME_ZONE.EARLY_MORNING;
        } else if (time >= 600 && time < 1100) {
            return TIME_ZONE.MORNING;
        } else if (time >= 1100 && time < 1500) {
            return TIME_ZONE.NOON;
        } else if (time >= 1500 && time < 1900) {
            return TIME_ZONE.EVENING;
        } else 
        {
            // Reached for 1900 and above and for 0 to 299, that is, 19:00 through 02:59.
            return TIME_ZONE.NIGHT;
        }
    }
    #endregion

    #region 季節
    public static SEASON GetSeason(System.DateTime a_time)
    {
        return GetSeason(DateTime2String(a_time));
    }
    public static SEASON GetSeason(string a_time)
    {
        // Characters 5 to 9 are "MM-dd", and removing the dash gives month*100+day: "06-15"
        // becomes 615, which is SUMMER.
        string _time_str = a_time.Substring(5, 5); 
        int time = int.Parse(_time_str.Replace("-", ""));
        if (time >= 301 && time < 601) {
            return SEASON.SPRING;
        } else if (time >= 601 && time < 901) {
            return SEASON.SUMMER;
        } else if (time >= 901 && time < 1201) {
            return SEASON.AUTUMN;
        } else 
        {
            // Values of 1201 and above, or below 301, meaning December through February.
            return SEASON.WINTER;
        }
    }
    #endregion
}
