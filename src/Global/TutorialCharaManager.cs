/*
 * Runs a fixed character tutorial of steps 0 to 4 shown as pages of a scroll list. InitScene
 * starts GetDataCoroutine, which fetches the tutorial character and training menu from the web
 * server, and IsStartSceneOK reports false until it sets _loaded. StartScene creates the confirm
 * dialogs and wires their close callbacks to StepNext or EndCharaTutorial. InitScene_Step2 queues
 * character, item, background and sound loads, IsStartSceneOK_Step2 waits for them, and
 * StartScene_Step2 calls ParamInit. ParamInit reads the downloaded data, so it needs the coroutine
 * to have finished. _step is the shared cursor: StepNext advances it, scrolls the list to it and
 * sets up that page through InitStep.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Chara;

using GameLib;

public class TutorialCharaManager : CommonManager
{
	[SerializeField]
	private ScrollControl _scroll;

	/// <summary>
	/// Set true only as the last line of GetDataCoroutine, after _chara_data and _training_menu are
	/// filled.
	/// </summary>
	private bool _loaded;
	/// <summary>
	/// Current tutorial page, used both as the scroll list index and as the InitStep case. It only
	/// grows, because StepNext increments it and nothing decrements it.
	/// </summary>
	private int _step;

	private StdChara.CharaDataEx _chara_data;
	private TrainingData.TrainingMenu _training_menu;
	private TrainingData _training_data;
	private ItemManager.ItemData _present_item_data;
	private StdChara.AppearanceData _appearance_data;

	[SerializeField]
	private NaviChara _1_navi_chara;
	[SerializeField]
	private CharaStatusInfo _1_chara_info;
	[SerializeField]
	private ButtonAction _1_button;

	[SerializeField]
	private NaviChara _2_navi_chara;
	[SerializeField]
	private CharaTrainingMenuUnit _2_training_menu;
	[SerializeField]
	private ButtonAction _2_button_training;
	[SerializeField]
	private ConfirmCharaTraining _2_confirm_training;
	private ConfirmCharaTrainingResult _2_confirm_result;

	[SerializeField]
	private NaviChara _3_navi_chara;
	[SerializeField]
	private CharaItemUnit _3_present_item;
	private ConfirmCharaPresent _3_confirm_present;
	private ConfirmCharaResult _3_confirm_result;

	[SerializeField]
	private NaviChara _4_navi_chara;
	[SerializeField]
	private CharaAppearanceUnit _4_appearance;
	[SerializeField]
	private ConfirmCharaHelp _4_confirm_help;

	private HttpLoader _http_loader = new HttpLoader();

	/// <summary>
	/// Fixed tutorial inputs. _chara_id and _menu are sent to the server. _present_item is the item
	/// shown and given. StdChara.CharaAppearance turns _appearance into the "pose" and "costume"
	/// values.
	/// </summary>
	private int _chara_id = 3001;
	private int _menu = 1;
	private int _present_item = 401;
	private int _present_item_num = 1;
	private string _appearance = "0001";

	[SerializeField]
	private float _wait_time = 0.7f;
	
	/// <summary>
	/// Builds the training outcome locally instead of asking the server: result 1, token flag 0,
	/// staff id -1, one menu, and for each of the six params the current value plus the menu's gain
	/// as _param_up. It then resolves the present item and the tutorial appearance, and shows step
	/// 0 through InitStep.
	/// </summary>
	public void ParamInit()
	{
		_training_data = new TrainingData();
		_training_data._exe_chara_id = _chara_id;
		_training_data._exe_chara_param = new List<int>();
		int[] param_list = {0, 1, 2, 3, 4, 5};
		foreach(int param in param_list)
		{
			// These values have already had the menu gain subtracted in GetDataCoroutine. For
			// example, a server param of 50 with a gain of 5 is stored here as 45, and _param_up
			// records the 5.
			_training_data._exe_chara_param.Add( _chara_data._param[param] );
		}
		_training_data._exe_menu = new List<int>(){_menu};

		_training_data._exe_result = new TrainingData.TrainingResult();
		_training_data._exe_result._result = 1;
		_training_data._exe_result._token_flg = 0;
		_training_data._exe_result._staff_chara_id = -1;
		_training_data._exe_result._param_up = new Dictionary<int, int>();
		foreach(int param in param_list)
		{
			_training_data._exe_result._param_up.Add( param , _training_menu._param._param[param] );
		}


		_present_item_data = ItemManager.GetItemData(_present_item);

		_appearance_data = GameMgr.GetInstance().GetAppearanceData( _chara_id, _appearance );
		// Gives the appearance its skill data, and gives that skill a link back to the tutorial
		// character.
		_appearance_data._skill_data = GameMgr.GetInstance().GetSkillData( _appearance_data._skill_id ); 
		_appearance_data._skill_data._chara_data = _chara_data;


		InitStep();

		// Moves the scroll list to the page for the current step, which is 0 here.
		_scroll.ListMoveIndex( _step , 0.0f );
	}
	
	
//=============================================================================
// Coroutine
//=============================================================================
	private readonly string[] _load_se = {
		"se_0021",
		"se_0022",
		"se_0023",
		"se_0024",
		"se_0025",
		"se_0026",
		"se_0027",
		"se_0028",
		"se_0029",
		"se_0030",
		"se_0031",
		"se_0032",
		"se_0033",
		"se_0034",
		"se_0035",
		"se_0036",
		"se_0037",
		"se_0103",
		"se_0105",
		"se_0109",
		"se_0113"
	};


	/// <summary>
	/// Sends chara_id and menu to get_tutorial, then waits one frame per check until every queued
	/// request has completed. It then parses chara_data and training_menu from the response.
	/// </summary>
	private IEnumerator GetDataCoroutine()
	{
		_http_loader.Startup();
		
		_http_loader.AddRequest("get_tutorial", Common.GetWebServerURL( "web/chara/get_tutorial.php" ), 
		                                        new Dictionary<string, object>(){{"chara_id",_chara_id},{"menu",_menu}}
		                                       , HttpRequest2.SIMPLE_MODE.NONE, true );
		
		_http_loader.StartRequest();
		
		while(!_http_loader.IsCmpAll()){
			yield return 0;
		}
		
		Dictionary<string, object> ret_data;
		ret_data = _http_loader.GetResponceData("get_tutorial");
		
		_chara_data = new StdChara.CharaDataEx(ret_data["chara_data"] as Dictionary<string, object>, true);
		_training_menu = new TrainingData.TrainingMenu();
		_training_menu._param = new TrainingData.TrainingMenuParam(ret_data["training_menu"] as Dictionary<string, object>);
		_training_menu._menu = _training_menu._param._menu;


		// Takes the menu gain off both _param and _base_param for indices 0 to 5. The character
		// therefore starts from the values before the training, and the local result built in
		// ParamInit adds the same gain back.
		int[] param_list = {0, 1, 2, 3, 4, 5};
		foreach(int param in param_list)
		{
			_chara_data._param[param] -= _training_menu._param._param[param];
			_chara_data._base_param[param] -= _training_menu._param._param[param];
		}
		
		_loaded = true;
	}
	
//=============================================================================
// Func
//=============================================================================
	public override void InitScene()
	{
		// The coroutine runs across frames, so _loaded is still false when this method returns.
		StartCoroutine( GetDataCoroutine() );

		// The scroll list is only initialised when it is assigned and active.
		if( _scroll != null && _scroll.gameObject.activeSelf)
		{
			_scroll.Init(0,true);
			_scroll.ScrollIn(0);
		}
	}

	public override bool IsStartSceneOK()
	{
		if(_loaded  == false){
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Each dialog is created here once and reused. Closing the training result moves the tutorial
	/// from page 1 to 2. Closing the present result moves it from 2 to 3. Closing the help dialog
	/// ends the tutorial.
	/// </summary>
	public override void StartScene()
	{

		// ķżŖ|ŚäéŹéŁ½ŚóČ¬üXŚéŠōĢ
		_2_confirm_training.Init(this, true);


		// ¤ **** ķŚóŹü[ź`é­ź┌ægé▌×ć *** 

		// R1:ij³ # ķŚóŹü[ź`Śäé­ź┌ÜqËČéĶŪ╩é╝ė─▓ 
		GameObject train_result;
		train_result = Instantiate(Resources.Load("Prefabs/Confirm/DialogCharaTrainingResult")) as GameObject;
		_2_confirm_result = train_result.GetComponent<Chara.ConfirmCharaTrainingResult>();
		// The close callback records the tutorial training event before it advances the step.
		_2_confirm_result.Init(this, "TutorialCharaManager", delegate()
		                       {
		// ķŚóŹū╔┴üüŁ
		AdvertiseTapjoy.GetInstance().TrackEvent(AdvertiseTapjoy.CATEGORY_VEV, "tutorial_tokkun", 1);
		StepNext();
		}

		);
		
		
		//¤ ****  ūTśpśéšŗEÜŁ **** 

		// ¦ä1:¶Ģ# ūTśpŠÄé­¤³Żūe?Śé┐ē─▓ 
		GameObject present;
		present = Instantiate(Resources.Load("Prefabs/Confirm/DialogCharaPresent")) as GameObject;
		_3_confirm_present = present.GetComponent<Chara.ConfirmCharaPresent>();
		_3_confirm_present.Init (true);
		
		GameObject present_result;
		present_result = Instantiate(Resources.Load("Prefabs/Confirm/DialogCharaResult")) as GameObject;
		_3_confirm_result = present_result.GetComponent<Chara.ConfirmCharaResult>();
		_3_confirm_result.Init();
		_3_confirm_result.SetFunctionCloseButton(
		delegate(){
			StepNext();
		});


		//¤ **** ╔ŪŁp¦süXŚ EŚ½ *** 

		// R1:ij³  # ╔ŪŁp¦süXŚūe?Śé┐ē─▓ 
		_4_confirm_help.Init();
		_4_confirm_help.SetFunctionCloseButton(
			delegate(){
				EndCharaTutorial();
		});
	}

	/// <summary>
	/// Every load is tagged "TutorialCharaManager", so IsStartSceneOK_Step2 can wait for them as a
	/// group and DestoryScene can release them as a group. The character is loaded both in pose and
	/// costume 0,0 and in the pose and costume of the tutorial appearance.
	/// </summary>
	public override void InitScene_Step2()
	{
		LoadBGAsset( "TutorialCharaManager" ); 
		NaviChara.LoadSerifData( this, new List<int>(){ _chara_id }, -1, false );
		
		
		Dictionary<string, int> appearance = StdChara.CharaAppearance( _appearance );

		GameAssetMgr.GetInstance().StartLoadAsset_Chara(this, _chara_id, 0, 0, "TutorialCharaManager");
		GameAssetMgr.GetInstance().StartLoadAsset_Chara(this, _chara_id, appearance["pose"], appearance["costume"], "TutorialCharaManager");
		GameAssetMgr.GetInstance().StartLoadAsset_CharaIcon(this, _chara_id, 0, 0, "TutorialCharaManager");
		
		// Item 801 is loaded together with the present item.
		int[] items = {801, _present_item};
		foreach(int item_id in items){
			GameAssetMgr.GetInstance().StartLoadAsset_Item(this, item_id, "TutorialCharaManager" );
		}

		// Every id in _load_se is loaded here and unloaded in DestoryScene, so the two stay
		// matched. se_0103 is played later in ChangeAppearanceCoroutine.
		foreach(string id in _load_se){
			AudioManager.LoadSe( id );
		}

	}
	
	/// <summary>
	/// Reports true only when the serif data, the character loading and the tagged assets have all
	/// finished.
	/// </summary>
	public override bool IsStartSceneOK_Step2()
	{
		if( NaviChara.IsLoadingSerifData() ){
			return false;
		}

		if( GameMgr.GetInstance().IsLoading_Chara() ){
			return false;
		}
		
		if( ! GameAssetMgr.GetInstance().IsEndLoadAsset("TutorialCharaManager") ){
			return false;
		}

		return true;
	}

	public override void StartScene_Step2()
	{
		SetupBG();

		// ParamInit needs the data from GetDataCoroutine and the assets loaded for this step, and
		// it ends by showing step 0.
		ParamInit();
	}
	
	/// <summary>
	/// Releases what InitScene_Step2 loaded: each sound effect, the character, the tagged assets
	/// and the serif data.
	/// </summary>
	public override void DestoryScene()
	{

		foreach(string id in _load_se){
			AudioManager.UnloadSe( id );
		}


		GameMgr.GetInstance().ReleaseChara();
		GameAssetMgr.GetInstance().ReleaseAsset( "TutorialCharaManager", false );

		NaviChara.ReleaseAssetSerifData();
	}

	/// <summary>
	/// Called by the step 0 button, by the dialog callbacks and by EndSceneTutorial. There is no
	/// upper bound, so values above 4 match no case in InitStep and set up nothing.
	/// </summary>
	public void StepNext()
	{
		_step++;
		_scroll.ListMoveIndex( _step , 0.0f );

		InitStep();
	}

//=============================================================================
// Step
//=============================================================================

	public void InitStep()
	{
		// Pages 0 to 3 configure their own navi character and widget. Page 4 opens the costume
		// help dialog instead, and closing it calls EndCharaTutorial.
		switch (_step) {
		case 0:
			_1_button.SetDecisionState( ButtonAction.State.NONE );
			_1_button.SetActionFunction(delegate() {
				StepNext();
			});
			_1_navi_chara.SetChara( _chara_data, StdChara.FACE.BASIC, false ); 
			_1_chara_info.SetParam( _chara_data , 0);
			break;

		case 1:
			_2_navi_chara.SetChara( _chara_data, StdChara.FACE.BASIC, false ); 
			_2_button_training.SetDecisionState( ButtonAction.State.NONE );
			_2_button_training.SetActionFunction(delegate() {
				OpenConfirmTraining();
			});

			_2_training_menu.Init( _training_menu, -1, CharaTraining.TAB.TRAINING, this , true );
			break;

		case 2:
			_3_navi_chara.SetChara( _chara_data, StdChara.FACE.BASIC, false ); 
			_3_present_item.Init( _present_item_data, -1, this, true );
			_3_present_item.UpdateData( _present_item_data , _chara_data , _present_item_num);
			break;
			
		case 3:
			// Sets favor to its maximum, replacing the item effect value written by
			// OpenConfirmCharaPresentResult, and clears the appearance lock before the appearance
			// unit is shown.
			_chara_data._now_appearance_data._favor = _chara_data._now_appearance_data._max_favor;
			_appearance_data._lock = 0;
			_4_navi_chara.SetChara( _chara_data, StdChara.FACE.BASIC, false ); 
			_4_appearance.Init( this , _appearance_data , false , _chara_data, null, true );
			break;
		case 4:
			// ƒEŪ╦┴ķŚóŹý
			AdvertiseTapjoy.GetInstance().TrackEvent(AdvertiseTapjoy.CATEGORY_VEV, "tutorial_wear_chg", 1);
			_4_confirm_help.Open(ConfirmCharaHelp.TYPE.COSTUME);
			break;

		}

	}

	public void UpdateTrainingState()
	{
		// The training button is invalid whenever the menu unit's training state is anything other
		// than ON.
		_2_button_training._invalid_flg = !(_2_training_menu.GetTraining() == CharaTrainingMenuUnit.BUTTON_STATE.ON );
	}

	public void OpenConfirmTraining()
	{
		_2_confirm_training.Open(_chara_data, _training_menu, -1, null , -1);
	}

	public void OpenConfirmTrainingResult()
	{
		// Shows the result that ParamInit built locally, so ParamInit has to have run first.
		_2_confirm_result.Open(_training_data, _chara_data, null, _training_menu._param._ssp_name );
	}

	public void OpenConfirmCharaPresent()
	{
		_3_confirm_present.Open( -1 , _present_item , this , _chara_data , _present_item_num);
	}
	
	public void OpenConfirmCharaPresentResult()
	{
		// Assigns the item's effect value as the favor instead of adding it to the existing favor.
		_chara_data._now_appearance_data._favor = _present_item_data._effect; 
		_3_confirm_result.Open(_chara_data, _present_item, null);
	}

	public void ChangeAppearance()
	{
		StartCoroutine( ChangeAppearanceCoroutine() );
	}

	/// <summary>
	/// Applies the pose and costume to the character data, starts the effect, and waits _wait_time
	/// (0.7 s by default). It then plays se_0103, redraws the character and hides the appearance
	/// unit. It does not change _step.
	/// </summary>
	private IEnumerator ChangeAppearanceCoroutine()
	{
		Dictionary<string, int> appearance = StdChara.CharaAppearance( _appearance );
		_chara_data._pose = appearance["pose"];
		_chara_data._costume = appearance["costume"];
		
		_4_navi_chara.SetEffect( NaviChara.EFFECT.OTHER , true );
		
		yield return new WaitForSeconds( _wait_time );

		AudioManager.PlaySe( "se_0103", null, false, null );

		_4_navi_chara.SetChara( _chara_data, StdChara.FACE.BASIC, false ); 
		_4_appearance.gameObject.SetActive( false );
	}

	public void EndCharaTutorial()
	{
		// Marks Training as the next opening tutorial step before loading the next Adv level.
		Singleton<OpeningTutorial>.GetInstance().SetStartOpeningStep( OpeningTutorial.OpeningTutorialStep.Training );
		Adv.StdAdv.LoadLevel( "90010002" ,"login_bonus", 0.2f, -0.2f);
	}

	/// <summary>
	/// Advances one page whenever a scene tutorial reports its end. Both arguments are ignored.
	/// </summary>
	public override void EndSceneTutorial( string sceneName , int sceneNum )
	{
		StepNext();
	}
	
}
