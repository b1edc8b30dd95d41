namespace GameLib
{
	/// <summary>
	/// キャラのボイスファイルを書き出す
	/// </summary>
	public class CharaSoundFileWriter : SoundFileWriter
	{
		// ボイスのキャラID
		public int _charaId;
	}
}
