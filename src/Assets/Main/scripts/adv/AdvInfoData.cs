/*
 * Keeps an in-memory cache of scenario info records keyed by adv id and fills it on request from a
 * packed local data file. ReadScenarioInfoRequest drops ids that were already requested, then runs
 * ReadScenarioInfoCoroutine on the system MonoBehaviour. The coroutine decrypts only the blocks
 * whose header name matches the first four characters of a requested id, and stores the matching
 * records where GetScenarioInfo reads them. The Release methods clear both the record and its
 * request mark, so the id can be loaded again.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Adv;

/*=====================================================================================
	@breif	AdvInfoData
=======================================================================================*/
public class AdvInfoData : Singleton<AdvInfoData> {
	/// <summary>
	/// Set when a load coroutine starts and cleared when it finishes or fails; one flag is shared
	/// by all pending loads.
	/// </summary>
	protected bool   _reading_scenario_info;
	/// <summary>
	/// Requested ids. Entries leave only on a read error or through a Release method, so after a
	/// successful load a repeat request starts no new read, even for an id that was absent from the
	/// file.
	/// </summary>
	protected List<string>               _scenario_info_request = new List<string>();
	/// <summary>
	/// Loaded records keyed by their _adv_id; SetScenarioInfo overwrites any record with the same
	/// id.
	/// </summary>
	protected Dictionary<string, StdAdv.ScenarioInfo> _scenario_info_data = new Dictionary<string, StdAdv.ScenarioInfo>();
	
	/*
	 * @brief	エピソードをセットする
	 */
	public void SetScenarioInfo(StdAdv.ScenarioInfo a_scenario_info)
	{
		_scenario_info_data[a_scenario_info._adv_id] = a_scenario_info;
	}

	/*
	 * @brief	エピソードを返す
	 */
	public StdAdv.ScenarioInfo GetScenarioInfo(string a_adv_id)
	{
		if(_scenario_info_data.ContainsKey(a_adv_id))
			return _scenario_info_data[a_adv_id];
		
		return null;
	}

	/*
	 * @brief	エピソードリストを返す
	 */
	public Dictionary<string, StdAdv.ScenarioInfo> GetScenarioInfoArray()
	{
		// Returns the live dictionary, so changes the caller makes go straight into the cache.
		return _scenario_info_data;
	}

     //ボードシナリオリストを返す
    public List<StdAdv.ScenarioInfo> GetScenarioInfoArray_fromBoardScenario(int a_chara_id) {
        // Scans only records already loaded; the list is empty when none match both the character
        // id and the board type.
        List<StdAdv.ScenarioInfo> ret = new List<StdAdv.ScenarioInfo>();

        foreach (StdAdv.ScenarioInfo info in _scenario_info_data.Values) {
            if( info._chara_id != a_chara_id )
                continue;
            if (info._type != StdAdv.TYPE.CHARA_BOARD)
                continue;
             ret.Add(info);
        }
        return ret;
    }

	
	/*
	 * @brief	エピソードを取得しているかどうか
	 */
	public bool IsReadingScenarioInfo(string a_adv_id)
	{
		// True while no record is cached for the id, whether or not a load is running.
		return (GetScenarioInfo(a_adv_id) == null) ? true : false;
	}

	/*
	 * @brief	エピソードを取得しているかどうか
	 */
	public bool IsReadingScenarioInfo(String[] a_adv_list)
	{
		// True as soon as one id has no record; an empty array gives false.
		for(int i=0; i<a_adv_list.Length; ++i)
		{
			if(GetScenarioInfo(a_adv_list[i]) == null)
				return true;
		}
		
		return false;
	}

	/*
	 * @brief	読み込み中
	 */
	public bool IsReadingScenarioInfo()
	{
		return _reading_scenario_info;
	}
	
	/*
	 * @brief	エピソードを取得をリクエスト
	 */
	public bool ReadScenarioInfoRequest(string a_adv_id, Action a_callback=null)
	{
		return ReadScenarioInfoRequest(new string[]{a_adv_id}, a_callback);
	}

	/*
	 * @brief	エピソードを取得をリクエスト
	 */
	public bool ReadScenarioInfoRequest(string[] a_adv_id_list, Action a_callback=null)
	{
		// Each new id is marked as requested as soon as it is seen, so duplicates inside the same
		// array are dropped too.
		List<string> request_list = new List<string>();
		foreach(string adv_id in a_adv_id_list)
		{
			if(!_scenario_info_request.Contains(adv_id))
			{
				_scenario_info_request.Add(adv_id);
				request_list.Add(adv_id);
			}
		}
		// When nothing new remains, no read starts and the callback runs at once; the return value
		// then shows whether an earlier load is still running.
		if(request_list.Count>0)
		{
			_reading_scenario_info = true;
			GameLib.GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine(ReadScenarioInfoCoroutine(request_list.ToArray(), a_callback));
		}
		else if(a_callback != null)
		{
			a_callback();
		}
		return _reading_scenario_info;
	}
	
	/*
	 * @brief	エピソードを取得
	 */
	private IEnumerator ReadScenarioInfoCoroutine(string[] a_adv_id_list, Action a_callback=null)
	{
		string file_path = Common.GetLocalFilePath("data/db/adv_info_data.dat");
		file_path = "file://" + file_path;
		
		WWW www = new WWW(file_path);
		while( ! www.isDone ) {
			yield return 0;
		}
		// On a read error this request's ids are unmarked so a later request can retry them, and
		// the callback still runs to release waiting callers.
		if( ! String.IsNullOrEmpty( www.error ) ) {
			Common.Log2("ERROR!!:AdvInfoData:" + www.error , 1);
			foreach(string adv_id in a_adv_id_list)
				_scenario_info_request.Remove(adv_id);
			_reading_scenario_info = false;
			if(a_callback != null) {
				a_callback();
			}
			yield break;
		}
		Byte[] data = www.bytes;
		int index = 0;
		
		{ // ファイルの数
			// Layout: a little-endian int32 block count N, then N int32 block sizes, then the
			// blocks in order. Block 0 is the name header and blocks 1 to N-1 hold the encrypted
			// data, so name i pairs with size 1+i.
			int fileNum = readInt32(data, index);
			index+=4;
			int[] fileSizeAry = new int[fileNum];
			for(int i=0; i<fileNum;++i) {
				fileSizeAry[i] = readInt32(data, index);
				index+= 4;
			}
			{ // ヘッダの名前
				string allNameStr = Encoding.UTF8.GetString( data , index , fileSizeAry[0] );
				index+= fileSizeAry[0];
				
				Byte[] byteAry = new Byte[]{0x20,0xD,0xA};//空白CRLF
				string spliter = Encoding.UTF8.GetString(byteAry);

				string[] spliters = new string[]{spliter};
				// Empty entries are dropped, so name i lines up with data block 1+i only if the
				// header has one non-empty name per data block.
				string[] fileNames = allNameStr.Split(spliters , StringSplitOptions.RemoveEmptyEntries);
				
				// Yields a frame between parsing the header and decoding the blocks.
				yield return 0;
				
				Dictionary<string, List<string>> adv_list = new Dictionary<string, List<string>>();
				foreach(string adv_id in a_adv_id_list)
				{
					// Groups ids by their first four characters, which must equal a header name;
					// an id shorter than four characters makes Substring throw. For example
					// "A001_01", "A001_02" and "B002_01" give group "A001" with two ids and group
					// "B002" with one.
					string id = adv_id.Substring(0, 4);
					if(!adv_list.ContainsKey(id))
						adv_list.Add(id, new List<string>());
					adv_list[id].Add(adv_id);
				}
				
				// Every block is skipped by its size, whether it is decoded or not, so index stays
				// aligned with the next block.
				for( int i = 0 ; i < fileNum - 1 ; i++ ) {
					if(adv_list.ContainsKey(fileNames[i]))
					{
						int    error = 0;
						string data_str = Encoding.UTF8.GetString( data , index , fileSizeAry[1+i] );
						string res_data_str = TextUtil.DecryptText(data_str , "YOUR_ADV_DATA_PASSWORD" , out error );
						Dictionary<string, object> json_data = Common.JsonData2DictionaryEx( JsonMapper.ToObject( res_data_str ) );
						foreach(DictionaryEntry entry in (IDictionary)json_data)
						{
							string adv_id = ((Dictionary<string, object>)entry.Value)["adv_id"].ToString();
							// Only records whose adv_id was requested are cached; the others in
							// the same block are ignored.
							if(adv_list[fileNames[i]].Contains(adv_id))
								_scenario_info_data[adv_id] = new StdAdv.ScenarioInfo((Dictionary<string, object>)entry.Value);
						}
					}
					index+= fileSizeAry[1+i];
				}
			}
		}

		yield return 0;
		
		_reading_scenario_info = false;
		if(a_callback != null) {
			a_callback();
		}
	}

	/*
	 * @brief	エピソードをリリースする
	 */
	public void ReleaseScenarioInfo(string a_adv_id)
	{
		_scenario_info_data.Remove(a_adv_id);
		_scenario_info_request.Remove(a_adv_id);
	}

	/*
	 * @brief	エピソードをリリースする
	 */
	public void ReleaseScenarioInfo(string[] a_adv_list)
	{
		for(int i=0; i<a_adv_list.Length; ++i)
		{
			ReleaseScenarioInfo(a_adv_list[i]);
		}
	}

	/*
	 * @brief	エピソードをリリースする
	 */
	public void ReleaseScenarioInfo()
	{
		_scenario_info_data.Clear();
		_scenario_info_request.Clear();
	}
	
	/**
	* リトルエンディアンなバイト配列からInt32を取得
	*/
	protected static int readInt32( byte[] byteAry , int index ) {
		// BitConverter reads in machine byte order, so on big-endian machines the four bytes are
		// reversed in place before the little-endian file value is read.
		if( ! BitConverter.IsLittleEndian ) {
			Array.Reverse( byteAry , index , 4 );
		}
		int ret = BitConverter.ToInt32( byteAry , index );
		return ret;
	}
}
