/*
 * Keeps a debug connection number in a lazily created shared instance, and loads it from or saves
 * it to a text file under the persistent data path. Startup resets the number to the default. Load
 * reads the file and passes any parsed integer through SetConnectionNo, and Save writes the
 * current number back. The three folder getters only return values from Common.
 */
using System.IO;
using UnityEngine;
using DebugCom;

public class DebugConnectionFolder
{
	const string FILE_NAME = "connect_dbg.txt";

	int	_connection_no = 0;
	int _def_connection_no = 0;

	public void Startup()
	{
		_connection_no = _def_connection_no;
	}

	public void SetConnectionNo(int val)
	{
		// Zero or negative input, such as -3, falls back to _def_connection_no.
		if (val <= 0) 
		{
			_connection_no = _def_connection_no;
		}
		else
		{
			_connection_no = val;
		}
	}

	public int GetConnectionNo()
	{
		return _connection_no;
	}

	public void Load()
	{
		string file_path = GetFilePath();
		string work_txt = string.Empty;
		
		if (!File.Exists(file_path)){
			return;
		}
		
		// A read failure leaves work_txt empty, so the stored number stays unchanged.
		try
		{
			work_txt = TextUtil.LoadTextFile(file_path);
		}
		catch(System.Exception){
		}

		int dbg_type;
		if (!string.IsNullOrEmpty(work_txt) && int.TryParse(work_txt, out dbg_type)) {
			SetConnectionNo(dbg_type);
		}
	}

	public void Save()
	{
		TextUtil.SaveTextFile(GetFilePath(), _connection_no.ToString(), FileMode.Create);
	}

	string GetFilePath()
	{
		return Application.persistentDataPath +  "/" + FILE_NAME;
	}

	public string CreateWebFolder() {
		string _web_folder = string.Empty;
		{
			_web_folder = Common.WebFolder;
		}
		return _web_folder;
		
	}

	public string CreateAssetFolder() {
		string _asset_folder = string.Empty;
		{
			_asset_folder = Common.AssetFolder;
		}
		return _asset_folder;
	}
	
	public string CreatePageFolder() {
		string _page_folder = string.Empty;
		{
			_page_folder = Common.PageFolder;
		}
		return _page_folder;
	}

	protected static DebugConnectionFolder _instance = null;
	public static DebugConnectionFolder GetInstance() {
		if (_instance == null) {
			_instance = new DebugConnectionFolder();
		}
		return _instance;
	}

}
