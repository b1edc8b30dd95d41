/*
 * Shows one formation choice as a select button paired with a selected marker, bound to id num +
 * 1, and starts in the selected state when that id equals the current one. A click records the id
 * in TeamMenuFormationData. In the team select scene, it also pushes the id to the manager and
 * refreshes the deck data and top character.
 */
using UnityEngine;
using GameLib;

namespace Team
{
	public class FormationUnit : MonoBehaviour
	{	
		[SerializeField] private ButtonAction _btn_select;			// フォーメーション未選択ボタン
		[SerializeField] private GameObject _btn_selected;			// フォーメーション選択済ボタン
		[SerializeField] private TextUnit _text_info;				// フォーメーション説明文

		private int _formation_id = -1;								// ボタンと結びつけるID

		public void Init(int select_formation_id, int num,GameLib.FormationMasterData.NODE formation_data)
		{
			// num is a zero-based index, so for example num 0 binds formation id 1.
			_formation_id = num + 1;

			// 自分のフォーメーションが未選択ならば、選択ボタン表示
			if(select_formation_id == _formation_id)
			{
				_btn_select.SetVisible(false);
				_btn_selected.SetActive(true);
			}else
			{
				_btn_select.SetVisible(true);
				_btn_selected.SetActive(false);			
			}

			// ボタン処理登録
			if ( _btn_select != null )
			{
				_btn_select.SetActionFunction(() => {
					SingletonMonoBehaviour<TeamMenuFormationData>.Instance.UpdateFormation(_formation_id);
					
					SetFormation();
				});
			}

			string id_to_str = formation_data._text_info.ToString();
			_text_info.SetText(id_to_str, 8, false);
		}

		public void SetFormation()
		{
			// 選択ボタンを非表示、選択済ボタンを表示
			_btn_select.SetVisible(false);
			_btn_selected.SetActive(true);

			// チーム編成シーンだった場合の処理
			CommonManager cmn_mgr = GameLib.GameMgr.GetInstance().GetActiveCommonMgr();
			// The manager calls run in this order: set the id, rebuild the deck data, then refresh
			// the top character.
			if( cmn_mgr.GetType() == typeof(TeamSelectManager) )
			{
				((TeamSelectManager)cmn_mgr).SetFormationID(_formation_id);
				((TeamSelectManager)cmn_mgr).SetSelectDeckData();
				((TeamSelectManager)cmn_mgr).SetDeckTopChara();
			}
		}

		public void ReleaseSelectFormation()
		{
			// Only resets the buttons; no data store is told.
			_btn_select.SetVisible(true);
			_btn_selected.SetActive(false);
		}
		
		private void Start () {
		}
		
		// Update is called once per frame
		private void Update () {
		}
	}
}
