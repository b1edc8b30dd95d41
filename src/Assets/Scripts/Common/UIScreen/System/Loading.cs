/*
 * Shows a blocking mask and a "Loading..." indicator while named loading tasks are queued, using
 * one lazily created instance built from a Resources prefab. AddLoadingTask turns the mask and
 * indicator on when the queue goes from empty to non-empty, and runs a task at once only if it is
 * the sole entry. RemoveLoadingTask and SetLoadingTask drop a name and then run whichever task the
 * dictionary now yields first, hiding the mask and indicator once nothing remains. The same
 * instance forwards retry and cancel setup to the ErrorPanel component on _error_panel.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ローディング
/// </summary>
public class Loading : MonoBehaviour {

	/// <summary>
	/// GetLoading()で持っている変数
	/// </summary>
	private static GameObject _loading_obj;
	/// <summary>
	/// Cached instance shared by every static entry point; once set, no second prefab copy is
	/// created.
	/// </summary>
	private static Loading _loading = null;

	/// <summary>
	/// ロード完了までユーザーからの処理をブロックする
	/// </summary>
	[SerializeField] protected GameObject 			_error_panel;
	[SerializeField] protected GameObject 			_obj_mask;
	[SerializeField] protected Color 				_color_mask = new Color(0, 0, 0, 1/2f);
	protected Indicator 							_indicator;
	/// <summary>
	/// Queue of pending work keyed by task name; its count decides when the mask is shown and
	/// hidden.
	/// </summary>
	protected Dictionary<string, System.Action> 	_loading_task = new Dictionary<string, System.Action>();

	/// <summary>
	/// エラーを出して、ユーザーにリトライかキャンセルを促す
	/// </summary>
	/// <param name="is_retry">リトライ強制か</param>
	/// <param name="retry_btn_func">リトライ処理</param>
	/// <param name="cancel_btn_func">リトライしない処理</param>
	public void SetupErrorPanel(bool is_retry, System.Action retry_btn_func, System.Action cancel_btn_func){
		var ui_panel = _error_panel.GetComponent<ErrorPanel>();
		ui_panel.Setup(is_retry, retry_btn_func, cancel_btn_func);
	}
	public void StartErrorPanel(){
		var ui_panel = _error_panel.GetComponent<ErrorPanel>();
		ui_panel.StartErrorPanel();
	}
	public void EndErrorPanel(){
		var ui_panel = _error_panel.GetComponent<ErrorPanel>();
		ui_panel.EndErrorPanel();
	}

	/// <summary>
	/// Loadingクラスを取得
	/// </summary>
	/// <param name="a_debug">LoadingPrefabが重複でインスタンスされた時にエラーを出すかどうか</param>
	/// <returns>ローディング</returns>
	public static Loading GetLoading(bool a_debug = false) 
	{
		// ※ローディング画像を非アクティブにした時に_initがfalse,activeがtrueになる。アクティブ化する時にInstantiateすると、ローディングが２つ発生し、２回目以降処理しない
		if (_loading == null)
		{
			// The new object's mask starts hidden and only appears once the first task is added.
			_loading_obj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Common/Loading")) as GameObject;
			_loading = _loading_obj.GetComponent<Loading>();
			_loading._obj_mask.SetActive(false);

			_loading._indicator = Indicator.GetIndicator();
		}
		return _loading;
	}

	/// <summary>
	/// ローディングタスクを追加
	/// </summary>
	public static void AddLoadingTask(string a_task_name, System.Action a_func)
	{
		Loading loading 	= Loading.GetLoading();
		if (loading != null)
		{
			// Only the empty-to-non-empty transition resets and starts the indicator, so later
			// additions leave it running.
			if (loading._loading_task.Count == 0)
			{
				loading._obj_mask.SetActive(true);
				loading._indicator.ExeClear();
				loading._indicator.SetIndicator(Indicator.INDICATOR_TYPE.TYPE2, string.Empty, "Loading...");
				loading._indicator.StartIndicator();
			}
			// Dictionary.Add throws on a name that is already queued, so each concurrent task
			// needs a unique name.
			loading._loading_task.Add(a_task_name, a_func);
			// With other tasks already queued, the new one waits until removals bring it to the
			// front.
			if (loading._loading_task.Count == 1)
				loading.StartLoadingTask();
		}
	}
	/// <summary>
	/// ローディングタスクを削除：実行待ちタスク→タスクの実行中、処理中権→コントローラーの処理中権という風に処理待ちがある場合は細かく処理権を渡していく
	/// </summary>
	public static void RemoveLoadingTask(string a_task_name)
	{
		SetLoadingTask(a_task_name);
	}

	/// <summary>
	/// ロードを行っていいかどうかをあげる(状態遷移処理中はロード行わない)
	/// </summary>
	public static void SetLoadingTask(string a_task_name, bool a_task = true)
	{
		Loading loading 	= Loading.GetLoading();
		if (loading != null)
		{
			// An unknown name is ignored, but the head task is still invoked below.
			if (loading._loading_task.ContainsKey(a_task_name))
			{
				loading._loading_task.Remove(a_task_name);
			}

			// タスクがゼロならマスク終了
			if (loading.StartLoadingTask() == false)
			{
				loading._obj_mask.SetActive(false);
				loading._indicator.StopIndicator();
			}
		}
	}

	/// <summary>
	/// Editor-only hook that tints the mask sprite with _color_mask, by default black at half
	/// alpha.
	/// </summary>
	void OnValidate()
	{
		if( _obj_mask != null)
		{
			(_obj_mask.GetComponent<Renderer>() as SpriteRenderer).color = _color_mask;
		}
	}

	/// <summary>
	/// 次の処理実行
	/// </summary>
	/// <returns>true...処理がある,false...処理なし</returns>
	public bool StartLoadingTask()
	{
		// Runs only the first entry the dictionary enumerates and returns right away, so a task
		// that adds or removes tasks does not disturb this loop.
		foreach(string task_name in _loading_task.Keys)
		{
			if(_loading_task[task_name] != null)
				_loading_task[task_name]();
			
			return true;
		}
		return false;
	}

	public virtual void Awake() { }
	public virtual void Start() { }
	public virtual void Update() { }
}
