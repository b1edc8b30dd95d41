/*
 * Acts as a button that shows an event special-point total. When pressed, it opens a popup listing
 * the total and the FW, MF, DF and GK bonuses as percentages. SetPointNum caches the values and
 * updates the number panel, and SetDetailWindow copies the cached values into the texts when the
 * popup opens, so values set while it is open appear only on the next opening. Start runs Init,
 * which hides the popup and binds the press to SetDetailWindow. Update closes the popup when a
 * click lands on a 2D collider named "Mask", but not while the web view object is active.
 */
using UnityEngine;
using SpriteUtil;
using GameLib;

namespace Team
{
	public class EventSpPointManager : ButtonAction
	{
		[Header("■特攻ポイント")]
		[SerializeField] private NumericObj _specialPointNumObj;
		[Header("■ポイント詳細ウィンドウ")]
		[SerializeField] private GameObject _specialPointWindow;					// 特攻ポイント、全体の詳細ウィンドウ
		[Header("■詳細ウィンドウマスク")]
		[SerializeField] private GameObject _windowMask;
		/// <summary>
		/// While this object is active, clicks on the mask leave the popup open.
		/// </summary>
		[SerializeField]
		[Header("■WebViewオブジェクト")]
		private GameObject _webViewConfirmObj;
		[Header("■合計ポイント")]
		[SerializeField] private TextUnit _textTotalPoint;								// 合計ポイント
		[Header("■FWポイント")]
		[SerializeField] private TextUnit _textPoint_FW;							// FWポイント
		[SerializeField]
		[Header("■MFポイント")]
		private TextUnit _textPoint_MF;							// MFポイント
		[SerializeField]
		[Header("■DFポイント")]
		private TextUnit _textPoint_DF;							// DFポイント
		[SerializeField]
		[Header("■GKポイント")]
		private TextUnit _textPoint_GK;							// GKポイント
		[SerializeField] private GameObject _btnObj;							// 矢印マークボタンオブジェクト

		/// <summary>
		/// Cached by SetPointNum and read only when the popup opens.
		/// </summary>
		private int _point_total;		// 合計ポイント
		private int _point_fw;			// FWポイント
		private int _point_mf;			// MFポイント
		private int _point_df;			// DFポイント
		private int _point_gk;			// GKポイント


		/// <summary>
		/// 初期化
		/// </summary>
		public void Init()
		{
			// 数値初期化
			_specialPointNumObj.Startup();

			// ウィンドウ初期化
			_specialPointWindow.SetActive(false);
			_windowMask.SetActive(false);

			// ウィンドウマスクのZ座標を下げる
			_windowMask.transform.position = new Vector3(0,0,-5);

			// ボタンアクション設定
			SetActionFunction(()=>{
				SetDetailWindow();
			});
		}
		
		/// <summary>
		/// ポイント数をセット
		/// </summary>
		public void SetPointNum(int total_val, int fw_val, int mf_val, int df_val, int gk_val)
		{
			// ポイント数をキャッシュ
			_point_total = total_val;
			_point_fw = fw_val;
			_point_mf = mf_val;
			_point_df = df_val;
			_point_gk = gk_val;

			// 数字パネルをセット
			_specialPointNumObj.SetNum(total_val, Common.GetFindGameObj_formPath(_specialPointNumObj.gameObject, "+(3ケタの時のみ使用)"));
		}
		
		/// <summary>
		/// 詳細ウィンドウをセット
		/// </summary>
		public void SetDetailWindow()
		{
			// 詳細ウィンドウアクティベート
			_specialPointWindow.SetActive(true);
			GameObject detailWindowObj = Common.GetFindGameObj_formPath(_specialPointWindow.gameObject, "skill_detail_window");
			if(detailWindowObj != null)
			{
				detailWindowObj.SetActive(true);
			}
			_windowMask.SetActive(true);

			// 全ポイント文章アタッチ
			_textTotalPoint.SetText("合計" + " ＋" + _point_total.ToString() + "％");
			_textPoint_FW.SetText("＋" + _point_fw.ToString() + "％");
			_textPoint_MF.SetText("＋" + _point_mf.ToString() + "％");
			_textPoint_DF.SetText("＋" + _point_df.ToString() + "％");
			_textPoint_GK.SetText("＋" + _point_gk.ToString() + "％");
		}
		
		/// <summary>
		/// 詳細ウィンドウクローズ
		/// </summary>
		public void CloseDetailWindow()
		{
			_specialPointWindow.SetActive(false);
			_windowMask.SetActive(false);
		}

		#region 通常処理
		
		/// <summary>
		/// Awake this instance.
		/// </summary>
		new void Awake ()
		{
			// Each lifecycle method hides the base one with "new" and forwards to it, so Unity
			// calls this class's version.
			base.Awake ();
		}
		
		/// <summary>
		/// Start this instance.
		/// </summary>
		new void Start ()
		{
			base.Start ();
			// Init runs after the base start-up, and at that point it binds the press action.
			Init();
		}
		
		/// <summary>
		/// Update this instance.
		/// </summary>
		new void Update ()
		{
			base.Update ();

			// 特攻詳細ウィンドウ表示中
			if (_specialPointWindow.activeSelf == true && _webViewConfirmObj.activeSelf == false)
			{
				// マスクの押下で、ポップアップを消す処理
				if (Input.GetMouseButtonDown(0))
				{
					Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					// OverlapPoint returns a single collider at the click point, and the popup
					// closes only when that collider's object is named "Mask".
					Collider2D hitCol = Physics2D.OverlapPoint (mousePos);
					
					if (hitCol)
					{
						// ボタン名取得
						GameObject hitButton = hitCol.transform.gameObject;
						
						// 詳細ウィンドウを閉じる
						if (hitButton.name == "Mask")
						{
							CloseDetailWindow();
						}
					}
				}
			}
		}
		#endregion
		
		#region タッチ処理
		/// <summary>
		/// These touch overrides only forward to ButtonAction.
		/// </summary>
		public override void Action()
		{
			base.Action();
		}
		public override void OnMouseDown ()
		{
			base.OnMouseDown ();
		}
		public override void OnMouseUp ()
		{
			base.OnMouseUp ();
		}
		public override void OnMouseOver ()
		{
			base.OnMouseOver ();
		}
		public override void OnMouseEnter ()
		{
			base.OnMouseEnter ();
		}
		public override void OnMouseExit ()
		{
			base.OnMouseExit ();
		}
		public override void OnMouseDrag ()
		{
			base.OnMouseDrag ();
		}
		#endregion
	}
}
