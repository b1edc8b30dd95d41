/*
 * Singleton panel holding a title and a container of formation entries. UpdateFormation clears the
 * selection on the first _formation_num children that carry a FormationUnit.
 */
using UnityEngine;

namespace Team
{
	public class TeamMenuFormationData : SingletonMonoBehaviour<TeamMenuFormationData>
	{
		[SerializeField] TextUnit _title;
		[SerializeField] GameObject _formations;

		int _formation_num = 0;

		public void InitUI()
		{
		}
		public void UpdateFormation(int formation_id)
		{
			for( int i = 0; i < _formation_num; ++i )
			{
				GameObject _formation_root_obj = _formations.transform.GetChild( i ).gameObject;
				FormationUnit _formation_unit = _formation_root_obj.GetComponent<FormationUnit>();
				// Children without a FormationUnit are left unchanged.
				if (_formation_unit != null)
					_formation_unit.ReleaseSelectFormation( );
			}
		}

		// Use this for initialization
		void Start()
		{
		}

		// Update is called once per frame
		void Update()
		{
		}
	}
}
