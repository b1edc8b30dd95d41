/*
 * Writes an action's stamina cost into the "stamina" child of a button using a NumericObj, and
 * shows or hides that number.
 */
using UnityEngine;
using SpriteUtil;

namespace LeagueGame2
{
	public class CmdUIUtil
	{
		//コンストラクタ
		public CmdUIUtil()
		{
		}
		
		//ボタンのスタミナ描画
		public static void SetBtnStamina( GameObject btn_obj, int use_stamina, bool is_force_visible=false )
		{
			GameObject x_obj = Common.GetFindGameObj_formPath( btn_obj,"stamina" );
			
			//使用スタミナ
			NumericObj numeric_obj = Common.Add_OR_GetComponent<NumericObj>( x_obj );
			numeric_obj.Startup();
			numeric_obj.SetNum( use_stamina , null );

			// Forced visibility shows the number even for 0; otherwise a cost of 0 or less hides
			// it.
			if( is_force_visible == true ){
				x_obj.SetActive( true );
			}
			else{
				//消費が０以下の場合は実質使えないので非表示
				if( use_stamina <= 0 ){
					x_obj.SetActive( false );
				}
				else{
					x_obj.SetActive( true );
				}
			}
		}
		
	}//class
	
}//namespace
