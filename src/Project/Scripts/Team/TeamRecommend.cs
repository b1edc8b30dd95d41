using UnityEngine;

namespace Team
{
	public class TeamRecommend : MonoBehaviour 
	{
		// Use this for initialization
		void Start () 
		{
		
		}

		// Update is called once per frame
		void Update () 
		{
		
		}

		/// <summary>
		/// おすすめチームウインドウを表示する
		/// </summary>
		public void ShowWindow()
		{
			// Showing and hiding act on this component's own GameObject, so while hidden it
			// receives no Update.
			this.gameObject.SetActive( true );
		}

		/// <summary>
		/// おすすめチームウインドウを非表示にする
		/// </summary>
		public void HideWindow()
		{
			this.gameObject.SetActive( false );
		}
	}
}
