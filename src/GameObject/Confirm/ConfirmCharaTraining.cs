/*
 * Confirms running one or more training menus on a character, optionally paying a token cost. The
 * Open overloads all end in the list version. It lays out a reused icon pool, shows the token cost
 * and the coin totals, wires the buttons, and previews four parameters before and after the capped
 * gain. In tutorial mode the buttons close the dialog and call TutorialCharaManager instead of the
 * server. Otherwise ExeTraining posts the menus and token flag, then stores the returned training,
 * line and currency data and loads any staff character's assets. It then refreshes the
 * CharaTraining parent and opens the result with the menus' ssp names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLib;

namespace Chara
{
	public class ConfirmCharaTraining : ConfirmBase
	{
		//--------------

		[SerializeField]
		GameObject			_obj_icon;

		[SerializeField]
		NumberDisp			_token;

		[SerializeField]
		TextUnit			_text_menu;

		[SerializeField]
		ButtonAction		_button_normal;
		[SerializeField]
		ButtonAction		_button_token;
		[SerializeField]
		GameObject			_obj_button_token_ng;

		[SerializeField]
		TextUnit			_text_cost_token;	//成功率UP費用
		[SerializeField]
		TextUnit			_text_cost_token_ng;//成功率UP費用


		[SerializeField]
		TextUnit[] 			_text_param_before;
		[SerializeField]
		TextUnit[] 			_text_param_after_none;
		[SerializeField]
		TextUnit[] 			_text_param_after;
		
		[SerializeField]
		TextUnit[] 			_text_param_max;
		[SerializeField]
		GameObject[] 		_obj_pram_max;

		//--------------

		[SerializeField]
		GameObject			_obj_confirm_token;

		[SerializeField]
		ButtonAction		_button_confirm_close;
		
		[SerializeField]
		ButtonAction		_button_confirm_token;

		[SerializeField]
		TextUnit			_text_confirm_cost_token;	//成功率UP費用

		[SerializeField]
		TextUnit			_text_confirm_cost_before;	//支払い前
		[SerializeField]
		TextUnit			_text_confirm_cost_after;	//支払い後

		//--------------
		
		
		HttpLoader _http_loader = new HttpLoader();

		/// <summary>
		/// Cast to TutorialCharaManager when _tutorial_flg is set and to CharaTraining otherwise,
		/// so the object passed to Init must match the flag.
		/// </summary>
		object _object_param;
		bool _tutorial_flg = false;
		/// <summary>
		/// Makes ExeTrainingCoroutine return at once while an earlier request is still running.
		/// </summary>
		bool _isUnderWebAccess = false;


		/// <summary>
		/// Icons keyed by menu position and reused across Opens.
		/// </summary>
		Dictionary<int, ObjectIcon> _icon = new Dictionary<int, ObjectIcon>();

		public ConfirmCharaTraining()
		{
		}
		
		/// <summary>
		/// Must run before Open. It hides the secondary token-confirm panel and leaves the dialog
		/// closed.
		/// </summary>
		public void Init(object a_object_param, bool a_tutorial_flg = false)
		{
			_object_param = a_object_param;
			_tutorial_flg = a_tutorial_flg;

			_obj_confirm_token.SetActive(false);

			base.Off();
		}
		
		public void Open(int a_man_id, int a_menu_man_id)
		{
			Open(a_man_id, new int[]{a_menu_man_id});
		}
		
		/// <summary>
		/// Looks up each menu id in the training data. The ids themselves are passed on so the
		/// buttons can send them to the server.
		/// </summary>
		public void Open(int a_man_id, int[] a_menu_man_id)
		{
			StdChara.CharaDataEx chara_data = GameMgr.GetInstance().GetCharaData(a_man_id);
			
			TrainingData data = GameMgr.GetInstance().GetTrainingData();

			List<GameLib.TrainingData.TrainingMenu> menu_data_list = new List<GameLib.TrainingData.TrainingMenu>();
			foreach (int menu_id in a_menu_man_id)
			{
				menu_data_list.Add(data._menu_list[menu_id]);
			}
			
			int menu_num = 0;
			
			Open(chara_data, menu_data_list, a_man_id, a_menu_man_id, menu_num);
		}
		
		public void Open(StdChara.CharaDataEx a_chara_data, GameLib.TrainingData.TrainingMenu a_menu_data, int a_man_id = -1, int[] a_menu_man_id = null, int a_menu_num = -1)
		{
			Open(a_chara_data, new List<GameLib.TrainingData.TrainingMenu>{a_menu_data}, a_man_id, a_menu_man_id, a_menu_num);
		}

		/// <summary>
		/// a_man_id and a_menu_man_id are used only by the non-tutorial button closures to build
		/// the server request.
		/// </summary>
		public void Open(StdChara.CharaDataEx a_chara_data, List<GameLib.TrainingData.TrainingMenu> a_menu_data, int a_man_id = -1, int[] a_menu_man_id = null, int a_menu_num = -1)
		{
			int current_coin = GameMgr.GetInstance().GetVirtualCurrancySum();

			_token.updateDisp();

			//アイコン都合数分更新
			foreach (var icon in _icon)
			{
				// All pooled icons are hidden first and only the first a_menu_data.Count are
				// reactivated. For example, after a 3-menu Open, a 1-menu Open shows icon 0 and
				// leaves icons 1 and 2 hidden.
				icon.Value.gameObject.SetActive(false);
			}

			for (int i = 0; i < a_menu_data.Count; i++)
			{
				if (_icon.ContainsKey(i) == false)
				{
					// Created the first time an index is needed, parented under _obj_icon and
					// spaced 1.01 units along x per index.
					GameObject objIcon = Instantiate(Resources.Load("Prefabs/Common/Icon")) as GameObject;
					objIcon.transform.parent = _obj_icon.transform;
					objIcon.transform.localPosition = new Vector3(i * 1.01f, 0.0f, 0.0f);
					_icon[i] = objIcon.GetComponent<ObjectIcon>();
					_icon[i].SetLayer("Confirm", "middle", 30);
				}
				_icon[i].gameObject.SetActive(true);
				_icon[i].SetIconTraining(a_menu_data[i]._menu, ObjectIcon.SIZE.SIZE_96, ObjectIcon.FRAME.NOT_TOUCH);
			}


			//Tokenコスト計算
			int hope_not_failure = int.Parse(Def.GetConstData(Def.COST_TRAINING_NOT_FAILURE));
			_text_cost_token.SetText(hope_not_failure.ToString(), 0, false);
			_text_cost_token_ng.SetText(hope_not_failure.ToString(), 0, false);
			
			_text_confirm_cost_token.SetText(hope_not_failure.ToString(), 0, false);

			_text_confirm_cost_before.SetText(current_coin.ToString(), 0, true);
			// For example, 1000 coins and a token cost of 300 show 1000 and 700.
			_text_confirm_cost_after.SetText((current_coin - hope_not_failure).ToString(), 0, true);

			// The token button and the confirm panel's handlers are bound only when the coins
			// cover the cost. Otherwise _obj_button_token_ng is shown in the button's place.
			if (current_coin >= hope_not_failure)
			{
				_button_token.gameObject.SetActive(true);
				_obj_button_token_ng.SetActive(false);
				
				_button_token.SetDecisionState(ButtonAction.State.NONE);
				_button_token.SetActionFunction(()=>
				{
					// In tutorial mode the token button only swallows the tap; the tutorial result
					// is reached through the confirm or normal button.
					if (_tutorial_flg)
					{
						//何も出来ない
					}
					else
					{
						_obj_confirm_token.SetActive(true);
					}
				});
	
				_button_confirm_token.SetDecisionState(ButtonAction.State.NONE);
				_button_confirm_token.SetActionFunction(()=>
				{
					if (_tutorial_flg)
					{
						base.Off();
						((TutorialCharaManager)_object_param).OpenConfirmTrainingResult();
					}
					else
					{
						_obj_confirm_token.SetActive(false);
						// Token flag 1 marks the paid request; the normal button below sends 0.
						ExeTraining(a_man_id, a_menu_man_id, 1);
					}
				});
	
				_button_confirm_close.SetDecisionState(ButtonAction.State.NONE);
				_button_confirm_close.SetActionFunction(()=>
				{
					_obj_confirm_token.SetActive(false);
				});
			}
			else
			{
				_button_token.gameObject.SetActive(false);
				_obj_button_token_ng.SetActive(true);
			}


			_button_normal.SetDecisionState(ButtonAction.State.NONE);
			_button_normal.SetActionFunction(()=>
			{
				if (_tutorial_flg)
				{
					base.Off();
					((TutorialCharaManager)_object_param).OpenConfirmTrainingResult();
				}
				else
				{
					ExeTraining(a_man_id, a_menu_man_id, 0);
				}
			});
			
			
			//トレーニング予測後の能力値
			int[] pram_list = new int[]{0, 1, 2, 3};
			//現状値
			var before_value = new Dictionary<int, int>();
			// The current value is base plus training gain, for parameter ids 0 to 3. The four
			// text arrays and _obj_pram_max need at least four entries.
			foreach (int param in pram_list)
			{
				before_value[param] = a_chara_data._base_param[param] + a_chara_data.GetTrainingParam(param);
			}
			//制限を加味した成長値
			var after_value = new Dictionary<int, int>();
			foreach (int param in pram_list)
			{
				int add_value = 0;
				// Gains from all menus are summed per parameter, e.g. +2 and +3 give 5, and
				// GetBaseParamLimit turns that into the previewed value.
				foreach (GameLib.TrainingData.TrainingMenu data in a_menu_data)
				{
					add_value += data._param._param[param];
				}
				after_value[param] = a_chara_data.GetBaseParamLimit(param, add_value);
			}
			for (int i = 0; i < pram_list.Length; i++)
			{
				_text_param_before[i].SetText(before_value[(int)pram_list[i]].ToString());


				// When the preview equals the current value, the plain "none" text is shown
				// instead of the after text.
				if (before_value[(int)pram_list[i]] == after_value[(int)pram_list[i]])
				{
					_text_param_after[i].gameObject.SetActive(false);
					_text_param_after_none[i].gameObject.SetActive(true);
					_text_param_after_none[i].SetText(after_value[(int)pram_list[i]].ToString());
				}
				else
				{
					_text_param_after[i].gameObject.SetActive(true);
					_text_param_after[i].SetText(after_value[(int)pram_list[i]].ToString());
					_text_param_after_none[i].gameObject.SetActive(false);
				}
					
				
				
				_text_param_max[i].SetText("/" + a_chara_data.GetParamMax(pram_list[i]));
				// The max marker shows when IsBaseParamLimit returns true for the previewed value.
				_obj_pram_max[i].SetActive(a_chara_data.IsBaseParamLimit(pram_list[i], after_value[(int)pram_list[i]]));
			}
			
			
			base.On();
		}
		
		public void ExeTraining(int a_man_id, int a_menu_man_id, int a_token_flg = 0)
		{
			ExeTraining(a_man_id, new int[]{a_menu_man_id}, a_token_flg);
		}
		
		public void ExeTraining(int a_man_id, int[] a_menu_man_id_list, int a_token_flg = 0)
		{
			GameMgr.GetInstance().StartIndicatorPanel();
			StartCoroutine(ExeTrainingCoroutine(a_man_id, a_menu_man_id_list, a_token_flg));
		}
		
		private IEnumerator ExeTrainingCoroutine(int a_man_id, int[] a_menu_man_id_list, int a_token_flg)
		{
			if (_isUnderWebAccess == true)
			{
				yield break;
			}
			
			_isUnderWebAccess = true;
			
			TrainingData training_data = GameMgr.GetInstance().GetTrainingData();
			
			List<string> ssp_name = new List<string>();
			// Ssp names are collected from the current training data before the request, in menu
			// order, for the result view.
			foreach (int menu_man_id in a_menu_man_id_list)
			{
				ssp_name.Add(training_data._menu_list[menu_man_id]._param._ssp_name);
			}
			
			
			_http_loader.Startup();
			// Menu ids go as one comma-joined string, e.g. {3, 5} becomes "3,5".
			var data = new Dictionary<string, object>()
			{
				{"man_id", a_man_id},
				{"training", Common.JoinText(new List<int>(a_menu_man_id_list), ",")},
				{"token_flg", a_token_flg}
			};
			_http_loader.AddRequest("exe_chara_training", 
			                        Common.GetWebServerURL("web/chara/exe_chara_training.php"),
			                        data,
			                        HttpRequest2.SIMPLE_MODE.NONE);
			
			_http_loader.StartRequest();
			
			while (_http_loader.IsCmpAll()==false)
			{
				yield return 0;
			}
			
			//トレーニングデータ
			Dictionary<string, object> ret_data = _http_loader.GetResponceData("exe_chara_training");
			// The training_data key is required; the Dictionary indexer throws
			// KeyNotFoundException without it. Line and currency data are applied only if present.
			GameMgr.GetInstance().SetTrainingData(new TrainingData(ret_data["training_data"]));
			if (ret_data.ContainsKey("serif_data"))
			{
				GameMgr.GetInstance().SetSerifData(ret_data["serif_data"]);
			}
			//仮想通貨
			if (ret_data.ContainsKey("virtual_currancy_data"))
			{
				GameMgr.GetInstance().SetVitrualCurrancyData(ret_data["virtual_currancy_data"]);
			}

			
			// Re-read so that _exe_result comes from the data just stored.
			training_data = GameMgr.GetInstance().GetTrainingData();
			// A staff id of -1 means no staff character. Otherwise that character's chara, pose
			// and costume assets load under the CharaManager tag.
			if(training_data._exe_result._staff_chara_id != -1){
				StdChara.CharaDataEx chara_data = GameMgr.GetInstance().GetCharaData_fromCharaId(training_data._exe_result._staff_chara_id);
				var asset = Singleton<GameAssetMgr>.GetInstance();
				asset.StartLoadAsset_Chara(this, chara_data._chara_id, chara_data._pose, chara_data._costume, "CharaManager");
			}
			
			// Both waits finish before the parent is reloaded, so the result view has its assets.
			while (Singleton<GameAssetMgr>.GetInstance().IsEndLoadAsset("CharaManager") == false)
			{
				yield return 0;
			}
			
			while (GameMgr.GetInstance().IsLoading_Chara() == true)
			{
				yield return 0;
			}





			//データ群を読み直してからコールバック実行
			((CharaTraining)_object_param).UpdateData(-1);
			((CharaTraining)_object_param).ResetBuyFlg();
			((CharaTraining)_object_param).ResetTrainingState();
			
			// The indicator ends before the result opens, and the guard flag is cleared only after
			// that.
			base.Off();

			GameMgr.GetInstance().EndIndicatorPanel();

			((CharaTraining)_object_param).OpenConfirmTrainingResult(ssp_name);


			_isUnderWebAccess = false;
		}
		
		
		// Use this for initialization
		void Awake()
		{
			// These Unity message methods forward to ConfirmBase so its startup and per-frame
			// logic still run.
			base.Awake();
		}
		
		// Use this for initialization
		void Start()
		{
			base.Start();
		}
		
		// Update is called once per frame
		void Update()
		{
			base.Update();
		}
	}
}
