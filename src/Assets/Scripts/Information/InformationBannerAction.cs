/*
 * A banner button that passes mouse press, release and drag on to a shared ScrollControl, so
 * pressing on a banner also drives the banner strip. On Action it either fades to a scene or opens
 * a URL in the browser, depending on _outside_flg, but only while that strip is at rest at one
 * position.
 */
using UnityEngine;

namespace Information
{
	public class InformationBannerAction : ButtonAction
	{
		[SerializeField]
		public string		_transition;
        /// <summary>
        /// 0 means _transition is a scene name for FadeManager.LoadLevel. Any other value means
        /// _transition is a URL for Application.OpenURL. InformationManager sets it from the
        /// transition prefix.
        /// </summary>
        public int _outside_flg = 0;
        [SerializeField]
        public ScrollControl _banner_camera;
        [SerializeField]
        public Texture2D _tex;   // バナー画像

		public InformationBannerAction()
		{

		}

		void Awake()
		{
			base.Awake();
		}

		// Use this for initialization
		void Start ()
		{
			base.Start();
		}
		
		// Update is called once per frame
		void Update ()
		{
			base.Update();
		}

		void OnMouseDown()
		{
			base.OnMouseDown();
			_banner_camera.OnMouseDown();
		}
		
		// マウスアップ
		void OnMouseUp()
		{
			base.OnMouseUp();
			_banner_camera.OnMouseUp();
		}
		
		// マウス離脱
		void OnMouseExit()
		{
			base.OnMouseExit();
		}
		
		// マウス到着
		void OnMouseEnter()
		{
			base.OnMouseEnter();
        }

		// マウスオーバー
		void OnMouseOver()
		{
			base.OnMouseOver();
		}
		
		// マウスドラッグ
		void OnMouseDrag()
		{
			base.OnMouseDrag();
			_banner_camera.OnMouseDrag();
		}
		
		public override void Action()
		{
			base.Action();
            if (_outside_flg == 0)
            {
                float posx = _banner_camera.transform.localPosition.x;
                // The transition runs only when the banner camera's local x is exactly 4.45, the
                // same step InformationManager uses to space the banners. At any other position
                // the tap does nothing beyond base.Action.
                if (posx == 4.45f)
                {
                    SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel(_transition, 0.2f, -0.2f);
                }

            }
            else
            {

                float posx = _banner_camera.transform.localPosition.x;
                if (posx == 4.45f)
                {
                    Application.OpenURL(_transition);

                }


            }
		}
	}

}
