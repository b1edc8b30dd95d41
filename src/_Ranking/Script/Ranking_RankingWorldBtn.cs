/*
 * One of a pair of buttons that switch the ranking between views; each instance is given its own
 * _world_flg value.
 */
using UnityEngine;

namespace Ranking {
	//*****************************************************
	public class RankingWorldBtn : ButtonAction {
		
		[SerializeField] private GameObject _other_btn;
		[SerializeField] private GameObject _this_interface;
		/// <summary>
		/// The view this button selects. Pressing it writes this value into RankingSaveData.
		/// </summary>
		[SerializeField] private bool _world_flg = true;

		//*****************************************************
		public void Awake () {
			base.Awake();

			base.SetActionFunction(
				new ButtonAction.DelegateFunc(PushButton)
			);
		}
		
		//*****************************************************
		public void Start () {
			
			base.Start();
		}
		
		//*****************************************************
		public void Update () {
			base.Update();
		}
		//*****************************************************
		public void PushButton()
		{
			ResetState();

			// The flag is saved before RankingMonth.ChangeRanking is called, so the refresh reads
			// the new view.
			SingletonMonoBehaviour<RankingSaveData>.Instance._world_flg = _world_flg;
			SingletonMonoBehaviour<RankingMonth>.Instance.ChangeRanking();
			
			// Shows the other button's object and hides this button's own interface.
			_other_btn.SetActive(true);
			_this_interface.SetActive(false);
			
			return;
		}
		//*****************************************************
		public void Change()
		{
			// Hides this interface when the saved flag already matches this button's view, and
			// shows it otherwise.
			if(SingletonMonoBehaviour<RankingSaveData>.Instance._world_flg == _world_flg){
				_this_interface.SetActive(false);
			}else{
				_this_interface.SetActive(true);
			}
		}
		
	}	
}
