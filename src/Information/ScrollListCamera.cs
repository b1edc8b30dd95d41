/*
 * Exposes the base camera's drag start, drag and release as public down, drag and up calls.
 */
namespace Information
{
	/// <summary>
	/// お知らせのリストを見るカメラ（リストの行のタッチでスクロールさせる）
	/// </summary>
	public class ScrollListCamera : ScrollControlListCamera
	{
		public void UpdateDown()
		{
			DragStart();
		}

		public void UpdateDrag()
		{
			Drag();
		}

		public void UpdateUp()
		{
			DragRelease();
		}
	}
}
