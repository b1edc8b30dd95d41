/*
 * A list entry button that shows _title on its label. On Action it stores _id and _title in
 * StdInformation's static selection and fades to the information_detail scene. It also passes
 * press, release and drag on to a ScrollListCamera, so dragging across a button scrolls the list.
 */
using UnityEngine;

namespace Information
{
	public class InformationButtonAction : ButtonAction
	{
	    [SerializeField]
	    public int _id;
	    
	    [SerializeField]
	    public string _title;
	    
        [SerializeField]
        private TextUnit _category_name;

		[SerializeField]
		public ScrollListCamera _scroll_list_camera;

		public InformationButtonAction()
		{

		}

		void Awake ()
		{
			base.Awake();
			_category_name.SetText(_title);
		}

		// Use this for initialization
		void Start ()
		{
			base.Start();
			_category_name.SetText(_title);
		}
		
		// Update is called once per frame
		void Update ()
		{
			base.Update();
			// The label is set again every frame, so a _title written after Awake and Start, as
			// InformationManager.GetInfoSuccess does, still appears.
			_category_name.SetText(_title);
		}
		
        public override void Action()
        {
			base.Action();
			StdInformation._select_id = _id;
			StdInformation._select_title = _title;
					
			SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("information_detail", 0.2f, -0.2f);

		}
		// マウスダウン
		void OnMouseDown()
		{
			base.OnMouseDown();
			_scroll_list_camera.UpdateDown();
		}
		
		// マウスアップ
		void OnMouseUp()
		{
			base.OnMouseUp();
			_scroll_list_camera.UpdateUp();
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
			_scroll_list_camera.UpdateDrag();

		}
	}

}
