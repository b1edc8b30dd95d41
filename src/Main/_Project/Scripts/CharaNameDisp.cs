/*
 * Fills a character's name block from one CharaDataEx: rarity emblem, name, reading and level as
 * plain text, and the value from StdChara.GetNextExp passed through Common.GetValueCommaStr.
 */
using UnityEngine;

namespace Chara
{
	///
	/// キャラ名まわりのアイテム
	///
	public class CharaNameDisp : MonoBehaviour
	{
		#region var
		[SerializeField]
		private RarityEmblem _rarity_emblem = null;
		[SerializeField]
		private TextUnit _name = null;
		[SerializeField]
		private TextUnit _furigana = null;
		[SerializeField]
		private TextUnit _lv = null;
		[SerializeField]
		private TextUnit _nextExp = null;
		#endregion

		#region method
		public void SetData(StdChara.CharaDataEx charaData)
		{
			_rarity_emblem.SetRarity(charaData);
			_name.SetText( charaData._name, 0, false ) ;
			_furigana.SetText( charaData._furigana, 0, false ) ;
			_lv.SetText( charaData._lv.ToString(), 0, false ) ;
			
			int nextExpVal = StdChara.GetNextExp(charaData);
			if(nextExpVal != -1){
				_nextExp.SetText( Common.GetValueCommaStr(nextExpVal));
			}else{
				_nextExp.SetText( Common.GetValueCommaStr(nextExpVal));
			}
		}
		#endregion
	}
}
