/*
 * Runs the final league result sub-window: the panel for the rental-team owner, the
 * friend-application flow and the rental point gauge. tmp_startup reads the friend and rental
 * point data from _root, builds the owner panel, and starts the rental point item and its intro
 * animation. Only when the gauge finishes does the "go to league" button appear. A full-screen
 * TouchScreen button calls Skip, which fast-forwards the gauge only when no intro or application
 * animation is still playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace League2Result
{
	public class SubWnd4 : SubWnd
	{
		private Coroutine				_anim_coroutine;
		/// <summary>
		/// Added to the rentalPoint object at setup, and used later by StartRentalPointAnim and
		/// Skip.
		/// </summary>
		private RentalPointItem			_rental_point_item; //レンタルポイントアイテム

		public override void StartWnd()
		{
			tmp_startup();
		}

		private void tmp_startup()
		{
			GameObject fukidashi_ryou = Common.GetFindGameObj_formPath(_root.gameObject, "SDChara/fukidashi_reward_confirm");
			fukidashi_ryou.SetActive(false);

			GameObject fukidashi_friend = Common.GetFindGameObj_formPath(_root.gameObject, "SDChara/fukidashi_friend_request");
			fukidashi_friend.SetActive(true);


			//レンタル用ユーザデータ
			int friend_num = _root.GetResultFrindData().GetFriendNum();
			int friend_max = _root.GetResultFrindData().GetFriendMax();
			bool is_frined = _root.GetResultFrindData().GetIsFriend();


			setup_rental_user(friend_num, friend_max, is_frined);

			//フレンドのレンタル用ポイントイベント
			int point_before = _root.GetRentalPointData().GetBeforeRentalPoint();
			int point_after = _root.GetRentalPointData().GetAfterRentalPoint();
			bool reward_get_flg = _root.GetRentalPointData().GetRewardGetFlg();
			bool multi_get_flg = _root.GetRentalPointData().GetMultiGetFlg();


			setup_rental_point_item(point_before, point_after, reward_get_flg, multi_get_flg);

			//ランキングへ行くボタン
			ButtonAction btn = Common.GetFindGameObj_formPath(this.gameObject, "btn_go_league").GetComponent<ButtonAction>();
			btn.SetActionFunction( () =>
			{
				_root.MoveNextScene("league2_select");
			});
			// Hidden until the rental point item's completion callback shows it.
			btn.gameObject.SetActive(false);

			// 処理終了
			gameObject.SetActive(true);

			ButtonAction btn_touch = Common.GetFindGameObj_formPath(this.gameObject, "TouchScreen").GetComponent<ButtonAction>();
			btn_touch.transform.gameObject.SetActive(true);
			btn_touch.SetActionFunction( () =>
			{
				Skip();
			});
		}

		// レンタル時の相手ユーザステータス画面
		public void setup_rental_user(int friend_num, int friend_max, bool is_frined)
		{
			League2UserInfoData rental_owner_data = _root.GetRentalOwnerData();


			League2DivisionDataM league2_division_data_m = null;
			if (rental_owner_data != null)
			{
				league2_division_data_m = _root.GetRentalUserDeepestDivisionM(rental_owner_data.GetOwnerUserId());
			}

			GameObject wnd_not_friend_rentaled = Common.GetFindGameObj_formPath(this.gameObject, "_case_not_friend_rentaled");
			GameObject wnd_friend_rentaled = Common.GetFindGameObj_formPath(this.gameObject, "_case_friend_rentaled");
			GameObject wnd_target = null;
			if (rental_owner_data == null)
			{
				wnd_not_friend_rentaled.SetActive(false);
				wnd_friend_rentaled.SetActive(false);
			}
			else
			{
				if (is_frined)
				{
					wnd_not_friend_rentaled.SetActive(false);
					wnd_friend_rentaled.SetActive(true);
					wnd_target = Common.GetFindGameObj_formPath(this.gameObject, "_case_friend_rentaled/friend_owner");
				}
				else
				{
					wnd_not_friend_rentaled.SetActive(true);
					wnd_friend_rentaled.SetActive(false);
					wnd_target = Common.GetFindGameObj_formPath(this.gameObject, "_case_not_friend_rentaled/friend_owner");

					//仲間人数
					Common.SetFindTextVal2(wnd_target, "animation_root/friend_count/_dytext_friend_count", friend_num.ToString());
					Common.SetFindTextVal2(wnd_target, "animation_root/friend_count/_dytext_friend_max", friend_max.ToString());

					//仲間ボタン
					GameObject casege_applicate_obj = Common.GetFindGameObj_formPath(wnd_target, "animation_root/buttons/_case_applicate(仲間枠に余裕のある時)");
					GameObject cannot_applicate_obj = Common.GetFindGameObj_formPath(wnd_target, "animation_root/buttons/_case_cannot_applicate(仲間枠いっぱい時)");

					// A full friend list, for example 50 of 50, shows the "cannot apply" button
					// instead. Counts above the maximum are treated the same way.
					if (friend_num >= friend_max)
					{
						casege_applicate_obj.SetActive(false);
						cannot_applicate_obj.SetActive(true);
					}
					else
					{
						casege_applicate_obj.SetActive(true);
						cannot_applicate_obj.SetActive(false);

						ButtonAction btn = Common.GetFindGameObj_formPath(casege_applicate_obj, "btn_applicate").GetComponent<ButtonAction>();
						btn.SetActionFunction( () =>
						{
							StartCoroutine(UpdateApplicateFriend());
						});
					}
				}

				setup_rental_user_info(rental_owner_data, league2_division_data_m, wnd_target, ObjectIcon.SIZE.SIZE_96);
			}
		}

		// レンタルユーザー情報表示ウィンドウの設定
		// ユーザー名を指定している部分は動的ではないので注意
		public void setup_rental_user_info(League2UserInfoData user_info_data, League2DivisionDataM division_data, GameObject wnd_obj, ObjectIcon.SIZE icon_size)
		{
			if (user_info_data == null)
			{
				return;
			}

			//名前
			Common.SetFindTextVal2(wnd_obj, "animation_root/_dytext_friend_name", user_info_data.GetOwnerName());

			//リーグ
			string tmp_league = string.Empty;
			if(division_data != null)
			{
				// The label is the league name followed directly by the division name. Without
				// division data, an empty string is written.
				tmp_league = GameLib.GameMgr.GetInstance().GetLeagueDataM(division_data._league_id)._name + division_data._name;
			}
			Common.SetFindTextVal2(wnd_obj, "animation_root/_dytext_friend_ranking", tmp_league);

			//ログイン
			Common.SetFindTextVal2(wnd_obj, "animation_root/_dytext_friend_last_logintime", user_info_data.GetOwnerLoginTimeStr());

			//ユーザーのLvを表示
			Common.SetFindTextVal2(wnd_obj, "animation_root/_dytext_friend_lv", user_info_data.GetOwnerLvStr());

			//キャプテンキャラ
			ObjectIcon episode_icon = Common.GetFindGameObj_formPath(wnd_obj, "animation_root/Icon").GetComponent<ObjectIcon>();
			episode_icon.SetIcon(ObjectIcon.TYPE.CHARA_ICON, icon_size, user_info_data.GetCaptainCharaId(), user_info_data.GetCaptainCharaPose(), user_info_data.GetCaptainCharaCostume(), ObjectIcon.FRAME.NOT_TOUCH);
		}

		/// <summary>
		/// タッチされるまで待機
		/// </summary>
		private IEnumerator tmp_wait_touch_coroutine()
		{
			// Binds the same action again every frame until the button is pressed, then returns on
			// the next frame check.
			ButtonAction touch_act = Common.GetFindGameObj_formPath(this.gameObject, "TouchScreen").GetComponent<ButtonAction>();
			var is_loop = true;
			while(is_loop)
			{
				touch_act.SetActionFunction( () =>
				{
					is_loop = false;
				});

				yield return null;
			}
		}

		// レンタルポイント取得演出オブジェクトセットアップ
		public void setup_rental_point_item(int start_point, int end_point, bool reward_get_flg, bool multi_get_flg)
		{
			GameObject rental_point_obj = Common.GetFindGameObj_formPath(this.gameObject, "rentalPoint");
			// AddComponent adds a new RentalPointItem on each call, so this setup is meant to run
			// once for each window.
			_rental_point_item = rental_point_obj.AddComponent<RentalPointItem>();
            rental_point_obj.SetActive(true);
			// The completion callback is the point where the result can be left. It shows the
			// league button, keeps the footer menu active and hides TouchScreen, so Skip can no
			// longer be triggered.
			_rental_point_item.Startup(_root, start_point, end_point, reward_get_flg, multi_get_flg, () =>
			{
				GameObject go_league_obj = Common.GetFindGameObj_formPath(this.gameObject, "btn_go_league");
				go_league_obj.SetActive(true);

				//ホーム画面下部のメニューを有効のままに
				_root.ActiveFooter();
				_root.StartCoroutine(_root.UpdateSDCharaPos());


                GameObject touch_obj = Common.GetFindGameObj_formPath(this.gameObject, "TouchScreen");
                touch_obj.SetActive(false);
			});

			StartCoroutine(StartRentalPointAnim());
		}

		private IEnumerator StartRentalPointAnim()
        {
			Animator anim = Common.GetFindGameObj_formPath(this.gameObject, "rentalPoint/animation_root").GetComponent<Animator>();
			// Waits until the intro animation's first layer has run past normalizedTime 1 before
			// the gauge starts counting.
			while(true)
			{
				AnimatorStateInfo animInfo = anim.GetCurrentAnimatorStateInfo(0);
				if (animInfo.normalizedTime > 1.0f)
				{
					break;
				}
				yield return null;
			}
			_rental_point_item.StartAnim();
			yield return null;
		}

		/// <summary>
		/// Sends a friend request for the rental owner to the server and waits each frame until the
		/// loader finishes. The request counts as successful only if the response has exe_result
		/// equal to 1. The league state is reset to the start of round one whatever the result. On
		/// success a sound and the end animation play, and then only the apply button is hidden.
		/// </summary>
		private IEnumerator UpdateApplicateFriend()
		{
			bool is_success = false;

			League2UserInfoData rental_user_data = _root.GetRentalOwnerData();
	
			string use_web_url = string.Empty;

			use_web_url = "web/friend/exe_friend_applicate.php";

			//クエリ用データ
			Dictionary<string, object> set_query = new Dictionary<string, object>();
			set_query["target_user_id"] = rental_user_data.GetOwnerUserId();

			HttpLoader scene_loader = new HttpLoader();
			scene_loader.Startup();
			scene_loader.AddRequest("scene_request", Common.GetWebServerURL(use_web_url), set_query, HttpRequest2.SIMPLE_MODE.NONE, true);
			scene_loader.StartRequest();
			while (!scene_loader.IsCmpAll())
			{
				yield return 0;
			}

			Dictionary<string, object> result_data = scene_loader.GetResponceData("scene_request");

			// The cast to int assumes the response stores exe_result as a boxed int.
			if (result_data.ContainsKey("exe_result") && ((int)result_data["exe_result"] == 1))
			{
				is_success = true;
			}

			//最初のページに戻す
			GameLib.GameMgr.GetInstance().SetLeagueState( GameLib.GameMgr.LEAGUE_STATE.START_1R );
			
			//フレンド申請画面の終了演出
			if (is_success)
			{
				AudioManager.PlaySe("se_0101");

				GameObject scout_end_anim_obj = Common.GetFindGameObj_formPath(this.gameObject, "scout_end(ページ移動はせず、申請ボタンだけ非表示にする)");
				Animator scout_end_anim = Common.GetFindGameObj_formPath(scout_end_anim_obj, "animation_base").GetComponent<Animator>();
				scout_end_anim_obj.gameObject.SetActive(true);

				while(true)
				{
					AnimatorStateInfo animInfo = scout_end_anim.GetCurrentAnimatorStateInfo(0);
					if (animInfo.normalizedTime > 1.0f)
					{
						break;
					}
					yield return null;
				}
				scout_end_anim_obj.gameObject.SetActive(false);

				GameObject friend_owner = Common.GetFindGameObj_formPath(this.gameObject, "_case_not_friend_rentaled/friend_owner");
				GameObject casege_applicate = Common.GetFindGameObj_formPath(friend_owner, "animation_root/buttons/_case_applicate(仲間枠に余裕のある時)");
				casege_applicate.SetActive(false);
			}

			yield return null;
		}
		
		/// <summary>
		/// 演出の途中で、演出完了状態にしたい
		/// </summary>
		private void Skip()
		{
			//ポイントのアニメーション
			bool is_skip = true;

			Animator anim1 = Common.GetFindGameObj_formPath(this.gameObject, "rentalPoint/animation_root").GetComponent<Animator>();
			AnimatorStateInfo animInfo1 = anim1.GetCurrentAnimatorStateInfo(0);
			if (animInfo1.normalizedTime < 1.0f)
			{
				is_skip = false;
			}

			GameObject scout_end_anim = Common.GetFindGameObj_formPath(this.gameObject, "scout_end(ページ移動はせず、申請ボタンだけ非表示にする)");
			Animator anim2 = Common.GetFindGameObj_formPath(scout_end_anim, "animation_base").GetComponent<Animator>();
			AnimatorStateInfo animInfo2 = anim2.GetCurrentAnimatorStateInfo(0);
			if (scout_end_anim.activeSelf && animInfo2.normalizedTime < 1.0f)
			{
				is_skip = false;
			}

			if (is_skip)
			{
				_rental_point_item.SkipGauge();
			}
		}

	}
}
