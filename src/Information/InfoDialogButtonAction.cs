/*
 * A list row that shows an information title and, when pressed, asks the dialog to switch to view
 * 1 with this row's id and title. Its touch events are also passed to the list camera so dragging
 * on a row scrolls the list.
 */
using UnityEngine;

namespace Information
{
	/// <summary>
	/// お知らせダイアログの一覧の行（押すとそのお知らせの詳細を出す）
	/// </summary>
	public class InfoDialogButtonAction : ButtonAction
	{
		[SerializeField] private TextUnit _title_text;

		/// <summary>
		/// Assigned from code, not the inspector, and must be set before any touch or press reaches
		/// this row.
		/// </summary>
		[System.NonSerialized] public ScrollControlListCamera _scroll_list_camera;
		[System.NonSerialized] public InformationDialogManager _info_dialog;

		private int _id;
		private string _title;

		/// <summary>
		/// お知らせのIDとタイトルを設定
		/// </summary>
		public void Init(int a_id, string a_title)
		{
			_id = a_id;
			_title = a_title;
			_title_text.SetText(a_title);
		}

		public override void Action()
		{
			base.Action();
			_info_dialog.changeInformationView(1, _id, _title);
		}

		public override void OnMouseDown()
		{
			base.OnMouseDown();
			_scroll_list_camera.DragStart();
		}

		public override void OnMouseUp()
		{
			base.OnMouseUp();
			_scroll_list_camera.DragRelease();
		}

		public override void OnMouseDrag()
		{
			base.OnMouseDrag();
			_scroll_list_camera.Drag();
		}
	}
}
