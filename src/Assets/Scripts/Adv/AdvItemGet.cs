/*
 * Shows a reward panel with an icon and a "name×count" label for one decoded object, then reveals
 * a button once its animation finishes. Init prepares the button and icon, then hides the panel
 * through Stop. Play re-hides the button, registers the animation callback and activates the
 * object, so Init must come before Play.
 */
namespace Adv
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public class AdvItemGet : MonoBehaviour
	{
        [SerializeField]
        private GameObject _obj_icon;
		private ObjectIcon _icon;

		[SerializeField]
		private TextUnit _text_name;

		[SerializeField]
		private AnimationCallback _anim_callback;

		[SerializeField]
		private ButtonAction _button;

		public void Init(string a_object, Action a_button_callback)
		{
			// ボタン初期化
			_button.SetDecisionState(ButtonAction.State.NONE);
			_button.SetActionFunction(()
				=>
				{
					a_button_callback();
				}
			);
			_button.gameObject.SetActive(false);

			// アイコン生成
			if (_icon == null)
			{
				// The icon is created only once per instance and placed at the icon anchor; later
				// Init calls reuse it.
				GameObject go = Instantiate(Resources.Load("Prefabs/Common/Icon")) as GameObject;
				go.transform.parent = _obj_icon.transform;
				go.transform.localPosition = Vector3.zero;
				_icon = go.GetComponent<ObjectIcon>();
				_icon.SetLayer("Effect", "front", 135);
			}

			// Only the first decoded entry is shown, so the list must hold at least one.
			List<ObjectManager.ObjectData> object_data = ObjectManager.DecodeObject(a_object);

			// アイコン表示
			_icon.SetIcon(object_data[0], ObjectIcon.SIZE.SIZE_96, ObjectIcon.FRAME.NOT_TOUCH);

			// データ取得
            GameLib.ObjectData data = GameLib.GameMgr.GetInstance().GetObjectData2(object_data[0]._type, (int)object_data[0]._id, (int)object_data[0]._num);

			// テキスト表示
			_text_name.SetText(data._object_name + "×"+ data._num);

			this.Stop();
		}
		
		/// <summary>
		/// 再生
		/// </summary>
		public void Play()
		{
			// 再生前に非表示にしておく
			_button.gameObject.SetActive(false);
			// Hidden again so that a repeated Play shows the button only after the new animation
			// ends.
			_button.SetState(ButtonAction.State.NONE);

			_anim_callback.SetCallbackAnimationFinish(()
                =>
                {
					_button.gameObject.SetActive(true);
				}
			);

            this.gameObject.SetActive(true);
        }

		/// <summary>
		/// 停止
		/// </summary>
		public void Stop()
		{
            this.gameObject.SetActive(false);
		}
    }
}
