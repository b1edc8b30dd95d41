namespace GameLib
{
	/// <summary>
	/// ファイルのダウンロード完了時に呼ばれる (ダウンロードしたファイル名)
	/// </summary>
	public delegate void DownloadCallback(string a_file_name);
}
