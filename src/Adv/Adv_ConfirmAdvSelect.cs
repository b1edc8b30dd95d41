/*
 * Builds the story choice menu. Init makes one label and optional sprite per entry in a_param,
 * based on the serialized _type. It then sets up one ConfirmAdvSelectUnit per entry and marks it
 * as already chosen when the matching bit of a_select_state is set.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Adv
{
	public class ConfirmAdvSelect : ConfirmBase
	{
		/// <summary>
		/// The new keyword hides the base Init, so this one runs only when called through this
		/// type. _unit needs at least a_param.Count entries.
		/// </summary>
		public new void Init( List<System.Collections.Generic.Dictionary<string, object>> a_param, int a_select_state=0 )
		{
			List<Sprite> sprites = new List<Sprite>() ;
			List<string> texts = new List<string>() ;

			if( _type == TYPE.NORMAL ) {
				// ノーマル.
				for( int i=0; i<a_param.Count; i++ ) {
					// Normal choices read their label from the "text" key and have no sprite.
					texts.Add((string)a_param[i]["text"]) ;
					sprites.Add(null) ;
				}
			}
			else if( _type == TYPE.ITEM ) {
				// アイテム.
				for( int i=0; i<a_param.Count; i++ ) {
					ItemManager.ItemData data_ = ItemManager.GetItemData((int)a_param[i]["item_id"]);
					// An unknown item id gives an empty label, but a sprite lookup is still made.
					string name_ = (data_ == null) ? string.Empty : data_._item_name;
					texts.Add(name_) ;
					sprites.Add(SpriteManager.SetSprite(Resource.GetScenarioItem((int)a_param[i]["item_id"]))) ;
				}
			}

			for( int i=0; i<a_param.Count; i++ ) {
				// Bit i marks choice i; for example, a state of 5 (binary 101) marks choices 0 and
				// 2 as already taken.
				bool is_already = !((a_select_state & (1 << i)) == 0);
				_unit[i].Init((string)a_param[i]["adv_id"], i, texts[i], sprites[i], gameObject);
				_unit[i].SetAlready(is_already);
			}
		}

		/// <summary>
		/// Unlike a guarded open, this runs the on callback and pauses both the ScrollInterface and
		/// Interface groups every time it is called.
		/// </summary>
		public override void On()
		{
			if( _on != null ) {
				_on();
			}
			Pauser.Pause("ScrollInterface", false, false);
			Pauser.Pause("Interface", false, false);
			gameObject.SetActive(true);
		}


		public enum TYPE
		{
			NORMAL,
			ITEM
		}
		[SerializeField] private TYPE _type;
		[SerializeField] private ConfirmAdvSelectUnit[] _unit;


		//=========================================================================
		// PRIVATE.
		//=========================================================================
		// アタッチされているオブジェクトがアクティブになった際に呼ばれます.
		void Awake()
		{
			base.Awake();
		}

		// Use this for initialization
		void Start()
		{
			base.Start();
		}

		// Update is called once per frame
		void Update()
		{
			base.Update();
		}
	}
}
