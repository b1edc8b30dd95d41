/// <summary>
/// オープニングチュートリアル（初回のリーグ戦→医局→キャラ育成→ログインボーナス）の進行
/// 進行段階はサーバのユーザーデータ（opening_step）を UserData に持つ
/// </summary>
public class OpeningTutorial : Singleton<OpeningTutorial>
{
	/// <summary>
	/// 進行段階（opening_step の値）
	/// </summary>
	public enum OpeningTutorialStep
	{
		Start		= 0,	// 開始（チュートリアルのリーグ戦）
		GameResult	= 1,	// リーグ戦の結果を見た（医局・キャラ育成へ）
		Training	= 2,	// キャラ育成を終えた（終了）
		Skip		= 3,	// スキップした（終了）
	}

	/// <summary>
	/// オープニングチュートリアル中か
	/// </summary>
	public bool IsNowOpening()
	{
		return UserData.GetOpeningStep() < (int)OpeningTutorialStep.Training;
	}

	/// <summary>
	/// 進行段階を設定
	/// </summary>
	public void SetStartOpeningStep(OpeningTutorialStep a_step)
	{
		UserData.SetOpeningStep((int)a_step);
	}

	/// <summary>
	/// 今の段階で進むシーン名
	/// </summary>
	public string GetSceneName()
	{
		switch ((OpeningTutorialStep)UserData.GetOpeningStep()) {
		case OpeningTutorialStep.Start:
			return "league2_select";
		case OpeningTutorialStep.GameResult:
			return "tutorial_chara";
		case OpeningTutorialStep.Training:
			return "login_bonus";
		default:
			return "ownerroom";
		}
	}
}
