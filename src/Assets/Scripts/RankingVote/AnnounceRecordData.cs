/*
 * Fills one ranking announcement entry with a character's icon, name, rank and optional vote
 * count. Init can run again on the same entry: the icon object is created once and then reused.
 */
using UnityEngine;
using GameLib ;
using Ranking ;

namespace RankingVote
{
	public class AnnounceRecordData : MonoBehaviour
	{
		[SerializeField]
		private TextUnit _name_text = null;
		[SerializeField]
		private RankingCharaRank _rank = null;
		[SerializeField]
		private TextUnit _vote_num_text = null;
		[SerializeField]
		private TextUnit _vote_hyou_text = null;
		[SerializeField]
		private GameObject _chara_icon = null;
		
		private GameObject _icon_obj = null;
		
		public void Init( int chara_id, int rank, int vote_num = -1 )
		{
			CharaMasterData chara_data = GameMgr.GetInstance().GetCharaMasterData( chara_id );

			if( this._icon_obj == null ) {
				// The icon prefab is loaded and instantiated only on the first Init, so later
				// calls reuse it rather than stacking new icons under the slot.
				this._icon_obj = GameObject.Instantiate( Resources.Load("Prefabs/Common/Icon")) as GameObject ;
			}
			this._icon_obj.GetComponent<ObjectIcon>().SetIcon( ObjectIcon.TYPE.CHARA_ICON, ObjectIcon.SIZE.SIZE_96,
				chara_id, 0,0, ObjectIcon.FRAME.NONE );
			this._icon_obj.transform.parent = this._chara_icon.transform ;
			this._icon_obj.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f ) ;
			// The new icon keeps its prefab layers unless they are copied from the slot. This
			// walks the whole child tree so every part renders with the slot.
			this.SetLayerForObject( this._icon_obj, this._chara_icon.layer );

			this._name_text.SetText( chara_data._name ,0,false);
			this._rank.SetRank( rank );
			
			// Zero and the default of -1 both take the else branch, which hides the count and its
			// unit label.
			if( vote_num > 0 ) {
				this._vote_num_text.SetText( vote_num.ToString() ,0,false);
				this._vote_hyou_text.gameObject.SetActive( true );
			}
			else {
				this._vote_num_text.gameObject.SetActive( false );
				this._vote_hyou_text.gameObject.SetActive( false );
			}
		}
		
		private void SetLayerForObject(GameObject obj, int layer)
		{
			obj.layer = layer;
			
			foreach(Transform child in obj.transform)
			{
				SetLayerForObject(child.gameObject, layer);
			}
		}
	}
}
