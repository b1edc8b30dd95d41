/*
 * Writes into the root plus _outFolder using only the file name, dropping any folders in
 * _fileName.
 */
using System.IO;

namespace GameLib
{
	/// <summary>
	/// サウンドファイルを音声のフォルダへ書き出す
	/// </summary>
	public class SoundFileWriter : ResFileWriterOne
	{
		// 書き出し先のフォルダ (ルートから)
		public string _outFolder;

		protected override string GetWritePath()
		{
			return _rootDicrectory + _outFolder + Path.GetFileName(_fileName);
		}
	}
}
