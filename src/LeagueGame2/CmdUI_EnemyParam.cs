/*
 * Sets the "gage" bar to a character's current stamina against its maximum once, when Startup is
 * called; it is not updated afterwards.
 */
using UnityEngine;
using SpriteUtil;

namespace LeagueGame2
{
	public class CmdUI_EnemyParam : MonoBehaviour
	{
		private Chara _chara;
		private BarSpriteRenderer _stamina_bar;
		
		//コンストラクタ
		public CmdUI_EnemyParam()
		{
		}
		
		public void Startup( Chara chara )
		{
			GameObject gage = Common.GetFindGameObj_formPath( gameObject,"gage" );
			
			_stamina_bar =
				 Common.Add_OR_GetComponent<BarSpriteRenderer>( gage );
			// The maximum is set before the value, and UpdateSprite then redraws the bar.
			_stamina_bar.MaxVal = chara.GetStaminaMax();
			_stamina_bar.Val = chara.GetStamina();
			_stamina_bar.UpdateSprite();

		}
		
	}//class
	
}//namespace
