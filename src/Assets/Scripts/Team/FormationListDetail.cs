/*
 * Shows one entry of a formation list: the diagram whose object name equals the formation's type,
 * its description, and a select button paired with an in-use marker. When the active manager is
 * exactly TeamSelectManager, it marks the formation already applied, applies a click through the
 * manager, and locks the entry behind an owner-level requirement. A locked entry keeps its buttons
 * hidden, because SetSelectFormationBtnStat and ReleaseSelectFormation skip it.
 */
using UnityEngine;
using GameLib;

namespace Team
{
	public class FormationListDetail : MonoBehaviour
	{	
		/// <summary>
		/// Children are matched by GameObject name against formation._type, and each unmatched
		/// child is hidden. If none matches, _formationId and _formationType keep their previous
		/// values.
		/// </summary>
		[SerializeField] private GameObject[] _formationList;
		[SerializeField] private TextUnit _formationText;		// だれだれを中心としたフォーメーションですよ的なの
		[SerializeField] private ButtonAction _btnSelect;		// 使用するボタンウィジェット
		[SerializeField] private GameObject _btnSelected;		// 使用中のボタン
		[SerializeField] private GameObject _cannotSelectMask;	// 選択時にアンロックされてなければ出す処理
		[SerializeField] private TextUnit _releaseText;			// 解放条件
		private int _formationId;
		private string _formationType = string.Empty;

		/// <summary>
		/// Set only by the owner-level check, and nothing in this class clears it.
		/// </summary>
		private bool _lockFlg;

		public void SetFormationDetail(GameLib.FormationMasterData.NODE formation)
		{
			for(int i=0; i < _formationList.Length; i++)
			{
				int id = formation._formation_id;
				string type = formation._type;
				string objName = _formationList[i].name;

				if(type == objName)
				{
					// idとtype保存
					_formationId = id;
					_formationType = type;

  					// 該当フォーメーションを表示
					_formationList[i].SetActive(true);
				}
				else
				{
					_formationList[i].SetActive(false);
				}
			}

			// TeamSelect上での使用中のフォメを表示している処理
			CommonManager cmn_mgr = GameLib.GameMgr.GetInstance().GetActiveCommonMgr();
			if( cmn_mgr.GetType() == typeof(TeamSelectManager) )
			{
				int appliedFormationId = ((TeamSelectManager)cmn_mgr).GetFormationId();
				if(appliedFormationId == _formationId)
				{
					_btnSelect.SetVisible(false);
					_btnSelected.SetActive(true);
				}
			}

			string id_to_str = formation._text_info.ToString();
			_formationText.SetText(id_to_str, 12, false);

			// ボタン処理登録
			if ( _btnSelect != null )
			{
				// The handler fetches the active manager again at click time, and then swaps to
				// the in-use marker whichever manager is active.
				_btnSelect.SetActionFunction(() => {

					// formation更新 + Player側へのアプライ処理
					cmn_mgr = GameLib.GameMgr.GetInstance().GetActiveCommonMgr();
					if( cmn_mgr.GetType() == typeof(TeamSelectManager) )
					{
						((TeamSelectManager)cmn_mgr).UpdateFormationList(_formationId);
					}

					// selectedボタン表示だけ
					_btnSelect.gameObject.SetActive(false);
					_btnSelected.gameObject.SetActive(true);
				});
			}

			if( cmn_mgr.GetType() == typeof(TeamSelectManager) )
			{
				Deck2.FormationReleaseData releaseData = 
					((TeamSelectManager)cmn_mgr).GetFormationReleaseData(formation._formation_id);

				int ownerLevel = UserData.GetOwnerLv();
				_releaseText.SetText(string.Empty);
				_cannotSelectMask.SetActive(false);
				_releaseText.gameObject.SetActive(false);
				// For example, owner level 10 against a requirement of 15 shows the mask and the
				// requirement text, hides both buttons and locks the entry; level 15 passes.
				if(ownerLevel < releaseData._owner_lv)
				{
					_cannotSelectMask.SetActive(true);
					_releaseText.gameObject.SetActive(true);
					_releaseText.SetText("經營者等級"+releaseData._owner_lv+"以上則解鎖");

					// ボタンを消して使用中も消す
					_btnSelect.gameObject.SetActive(false);
					_btnSelected.SetActive(false);

					// ロック
					_lockFlg = true;
				}
			}
		}

		// 現在使用中以外は、使用ボタンを押せるように
		public void SetSelectFormationBtnStat(int formation_id = -1)
		{
			// ロック状態じゃなければボタン・使用中ボタン出し分け
			if(!_lockFlg)
			{
				// With the default argument -1, an entry whose id is not -1 shows its select
				// button.
				if(_formationId == formation_id)
				{
					_btnSelect.gameObject.SetActive(false);
					_btnSelected.SetActive(true);
				}
				else
				{
					_btnSelect.gameObject.SetActive(true);
					_btnSelected.SetActive(false);
				}
			}
		
		}
		public void ReleaseSelectFormation()
		{
			// ロック状態じゃなければボタン・使用中ボタン出し分け
			if(!_lockFlg)
			{
				// Shows the select button through SetVisible, while SetSelectFormationBtnStat
				// toggles the button's GameObject instead.
				_btnSelect.SetVisible(true);
				_btnSelected.SetActive(false);
			}
		}
		
		private void Start () {
		}

		private void Update () {
		}
	}
}
