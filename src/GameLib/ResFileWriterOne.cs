using System;
using System.IO;

namespace GameLib
{
	/// <summary>
	/// ダウンロードしたファイルをインストールフォルダへ書き出す
	/// </summary>
	public class ResFileWriterOne
	{
		// 書き出し先のルートフォルダ
		public string _rootDicrectory;
		// ルートからのファイル名
		public string _fileName;

		/// <summary>
		/// 書き出すパス
		/// </summary>
		protected virtual string GetWritePath()
		{
			return _rootDicrectory + _fileName;
		}

		/// <summary>
		/// 書き出して、終わったら a_on_end を呼ぶ
		/// </summary>
		public void Write(byte[] a_bytes, Action a_on_end)
		{
			string path = GetWritePath();
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, a_bytes);
			a_on_end();
		}
	}
}
