/*
 * Opens team dialogs by loading a prefab from Resources. All three openers share the static
 * _obj_manager, so a prefab is instantiated only while that field is null. Once any dialog has set
 * the field, the other openers skip instantiation.
 */
using UnityEngine;

namespace Team
{
	public class TeamMenuManager : SingletonMonoBehaviour2<TeamMenuManager>
	{
		static GameObject _obj_manager = null;
		public static void Open( )
		{
			if ( _obj_manager == null )
			{
				_obj_manager = Instantiate( Resources.Load( "Prefabs/Team/DialogFormation") ) as GameObject;
			}

			// Runs even when no new prefab was instantiated.
			TeamMenuFormationData.Instance.InitUI();
		}
		public class AutoEdit
		{
			public static void Open(int id,string title ,string text_info )
			{
				if ( _obj_manager == null )
				{
					_obj_manager = Instantiate( Resources.Load( "Prefabs/Team/DialogAutoTeamEdit" ) ) as GameObject;
				}

				AutoEditConfirmWindow.Instance.Init( id, title, text_info );
			}

		}
		public class StaminaRecovery
		{
			public static void Open( )
			{
				if ( _obj_manager == null )
				{
					_obj_manager = Instantiate( Resources.Load( "Prefabs/Team/ConfirmStaminaCureWindow" ) ) as GameObject;
				}
			}

		}
	}
}
