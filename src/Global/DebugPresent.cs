/*
 * Builds and sends debug presents from an immediate-mode panel: the user picks a present type (0
 * or 1), an object type (2 item, 1 character, 7 character item), then an entry from scrolling
 * button lists. The list helpers write the chosen id into `_query_object_id` or
 * `_query_object_extra`, and later OnGUI passes read those fields to build the preview text. The
 * send button appears only once a preview string exists. The main and sub scroll vectors are
 * shared between the list helpers and the arrow buttons, so both move the same view. A separate
 * button posts an empty request to a fixed delete endpoint.
 */
using GameLib;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// デバッグプレゼント生成ツール
/// </summary>
public class DebugPresent : DebugInputBase
{
	// 「一般」か「運営」か
	private int _query_present_type = 0;

	// _labelTextを表示する際のラベルの幅
	[SerializeField]
	private string _labelText = string.Empty;
	[SerializeField]
	private int _labelLabelWidth = 400;

	// リクエストURL
	[SerializeField]
	private string _url = string.Empty;

	// プレゼント作成用
	private int _query_object_type = 2;
	/// <summary>
	/// Kept as a string because character ids are parsed with int.Parse and split by
	/// StdChara.CharaFormat, and costume selection writes a chara id followed by an appearance key
	/// into it.
	/// </summary>
	private string _query_object_id = "1";
	private int _query_object_num = 1;
	/// <summary>
	/// -1 means unset. For characters it holds a rarity value; for character items it holds the
	/// chosen character's chara id.
	/// </summary>
	private int _query_object_extra = -1;

	// リーグスクロール用
	private float scrol_spped		= 10.0f;
	/// <summary>
	/// Both speeds are recomputed on each OnGUI pass from the scaled height of the visible area, so
	/// these initial values only matter before the first list is drawn.
	/// </summary>
	private float scrol_spped_sub	= 10.0f;
	/// <summary>
	/// The main vector is shared by every main list and the four arrow buttons. The sub vector is
	/// shared by the costume list and the character-item list.
	/// </summary>
	private Vector2 scrollViewVector_main	= Vector2.zero;
	private Vector2 scrollViewVector_sub	= Vector2.zero;
	
	private void OnGUI()
	{
		// 共通部
		GUIStyle style = new GUIStyle();
		style.fontSize = (int)(40 * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());
		style.normal.textColor = Color.white;

		int ax = _x;
		int ay = _y;

		// ラベルを表示
		Rect labelRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax, ay + 2, _labelLabelWidth, 90);
		GUI.Label(labelRect, _labelText, style);

		// 生成データ表示
		string desc = null;
		// Only buttons that set 0 or 1 exist, so this gate fails only if the field is changed
		// elsewhere.
		if (_query_present_type == 0 || _query_present_type == 1)
		{
			// After a type switch the id is "-1", so a preview appears only if GetItemData returns
			// non-null for that id.
			if (_query_object_type == 2)
			{	
				// アイテムの検索
				ItemManager.ItemData item_data = ItemManager.GetItemData(int.Parse(_query_object_id));

				// 生成確認レーベル生成
				if (item_data != null)
				{
					desc = item_data._item_name + " × " + _query_object_num;
				}
			}
			else if (_query_object_type == 1)
			{
				// 指定なしの場合はデフォルト指定、もしくは範囲外の場合はリセット
				if (_query_object_extra == -1 || !StdChara.RARITY_NAME.ContainsKey((StdChara.RARITY)_query_object_extra))
				{
					// Resetting to a key present in RARITY_NAME keeps the RARITY_NAME lookup in
					// the description below from throwing KeyNotFoundException.
					_query_object_extra = (int)StdChara.RARITY.GENIUS; // 指定がない場合のデフォルト指定
				}
				
				// The composite id is split into chara_id, pose and costume entries, which are
				// then used for the master and appearance lookups.
				Dictionary<string, int> dct = StdChara.CharaFormat(int.Parse(_query_object_id));
				CharaMasterData c_data = GameMgr.GetInstance().GetCharaMasterData(dct["chara_id"]);

				if (c_data != null)
				{
					// The pose and costume values are recombined into the string key that
					// GetAppearanceData expects for this character.
					string appearance_data = StdChara.CharaFormat(dct["pose"], dct["costume"]);
					StdChara.AppearanceData a_data = GameMgr.GetInstance().GetAppearanceData(dct["chara_id"], appearance_data);
					
					if (a_data != null)
					{
						desc = c_data._name + "(" + a_data._name + ")\r\n【"  + StdChara.RARITY_NAME[(StdChara.RARITY)_query_object_extra] + "】";
					}

					// レアリティ
					StdChara.RARITY[] rarity = new StdChara.RARITY[] 
					{
						StdChara.RARITY.ROOKIE, 
						StdChara.RARITY.ELITE,
						StdChara.RARITY.GENIUS,
						StdChara.RARITY.FANTASISTA,
						StdChara.RARITY.LEGEND,
						StdChara.RARITY.VENUS,
						StdChara.RARITY.S_VENUS,
					};
					
					// Rarities whose numeric value exceeds the MAX_CHARA_RARITY constant get no
					// button. Rows are placed 50 apart starting at _y + 140, and a click stores
					// the rarity in `_query_object_extra` for the next preview.
					for(int i = 0; i < rarity.Length; ++i)
					{
						if((int)rarity[i] > int.Parse(Def.GetConstData(Def.MAX_CHARA_RARITY)))
							continue;

						Rect btnRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + 95, _y + 140 + (i * 50), 120, 40);
						if (GUI.Button(btnRect, StdChara.RARITY_NAME[rarity[i]]))
						{
							_query_object_extra = (int)rarity[i];
						}
					}
				}
			}
			else if (_query_object_type == 7)
			{
				// アイテムの検索
				ItemManager.ItemData item_data = ItemManager.GetItemData(int.Parse(_query_object_id));
				// `_query_object_extra` starts at -1 and is set only by the CharaDataEx list, so
				// the preview waits until both an item and a character are chosen.
				StdChara.CharaDataEx chara_data = GameMgr.GetInstance().GetCharaData_fromCharaId(_query_object_extra);

				if(item_data != null && chara_data != null)
				{
					desc = "["+ chara_data._name +"]" + item_data._item_name + " × " + _query_object_num;
				}
			}

			// 生成データ表示
			if(desc != null)
			{
				// A copy is used so that the smaller size and upper-left alignment do not change
				// the style used for the panel label.
				GUIStyle new_style = new GUIStyle(style);
				new_style.alignment = TextAnchor.UpperLeft;
				new_style.fontSize = (int)(24 * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());
				style.normal.textColor = Color.white;
				
				Rect previewRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + 660, ay + 350, 200, 20);
				
				// Any value other than 0 is labelled as the operations type.
				string element = _query_present_type == 0 ? "[一般]" : "[運営]";
				GUI.Label(previewRect, element + "\r\n" + desc, new_style);

				// プレゼント作成ボタン
				int button_width = 120;
				Rect createBtnRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (1000), ay + (420), button_width, 75);
				if (GUI.Button(createBtnRect, "プレゼント送信"))
				{
					// Each click creates its own loader and calls Startup, AddRequest and
					// StartRequest in that order. The response is not read here.
					HttpLoader loader = new HttpLoader();
					Dictionary<string, object> dic = new Dictionary<string, object>();

					dic["present_type"] = _query_present_type;
					dic["object_type"] = _query_object_type;
					dic["object_id"] = _query_object_id;
					dic["object_num"] = _query_object_num;
					dic["object_extra"] = _query_object_extra;
					dic["message"] = "[デバッグコマンド]";
					
					loader.Startup();
					loader.AddRequest( "php1", Common.GetWebServerURL(_url), dic, HttpRequest2.SIMPLE_MODE.NONE, true);
					loader.StartRequest();
				}
			}
		}

		// プレゼントタイプ
		if (GUI.Button(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (30), ay + (70), 120, 60), "一般"))
		{
			_query_present_type = 0;
		}
		if (GUI.Button(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (30 + 130), ay + (70), 120, 60), "運営"))
		{
			_query_present_type = 1;
		}

		// アイテムタイプ
		ay += 90;
		// These buttons use _y rather than ay, so the ay += 90 above moves only the quantity
		// field, which lands at _y + 160.
		if (GUI.Button(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (400), _y, 120, 60), "アイテム"))
		{
			_query_object_type = 2;
			// Resetting the id on a type switch keeps an id from one type from being looked up as
			// another. Characters also force the quantity to 1 because their quantity field is
			// hidden.
			_query_object_id = "-1";
		}
		if (GUI.Button(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (400 + 130), _y, 120, 60), "キャラクタ"))
		{
			_query_object_type = 1;
			_query_object_id = "-1";
			_query_object_num = 1;
		}
		if (GUI.Button(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (400 + 260), _y, 120, 60), "キャラアイテム"))
		{
			_query_object_type = 7;
			_query_object_id = "-1";
		}
		

		// ライブラリに登録されているアイテムを羅列
		Rect main_baseRect	= SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(0, 0, 0, 0);
		Rect main_viewRect	= SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(0, 0, 0, 0);
		float main_view_max = 0.0f;

		// idとスクロールビューの長さを計算
		if (_query_object_type == 2)
		{
			// A copy is filtered so removals do not touch ItemManager's dictionary. Keys are
			// collected first because removing entries while enumerating Keys throws
			// InvalidOperationException.
			Dictionary<int, ItemManager.ItemData> item_list = new Dictionary<int, ItemManager.ItemData>(ItemManager.GetItemDataArray());

			List<int> tmp = new List<int>();
			foreach(var key in item_list.Keys)
			{
				if(item_list[key]._item_category == ItemManager.CATEGORY.CHARA_TYPE || key == 14) // キャラアイテムは非表示、追加アイテムも非表示にしておく　2014/02/26
				{
					tmp.Add(key);
				}
			}
			foreach(var key in tmp)
			{
				item_list.Remove(key);
			}

			// スクロールビュー用
			main_baseRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (350), _y + (70), 320, 350); // スクロールビューのレイアウト作成
			// Content height is 50 units per entry, matching the row height passed to the list
			// helper; for example, 30 entries give a 1500-unit view.
			main_viewRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (350), _y + (70), 220, ItemManager.GetItemDataArray().Count * 50); // ビューの高さを設定してやる必要がある
			 main_view_max = (ItemManager.GetItemDataArray().Count * 50); // ビューの表示サイズがわかる変数をセーブ

			//スクロールスター
			scrol_spped = (main_baseRect.height / 7.0f); // 表示領域/７がスクロール速度になる
			CreateLeagueScrollViewItem(true, item_list, main_baseRect, main_viewRect, ax + 350, _y + 70, 250, 50);
		}
		else if(_query_object_type == 1)
		{
			// スクロールビュー用
			main_baseRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (350), _y + (70), 320, 350); // スクロールビューのレイアウト作成
			main_viewRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (350), _y + (70), 220, GameMgr.GetInstance().GetCharaMasterDataArray().Count * 50); // ビューの高さを設定してやる必要がある
			 main_view_max = (GameMgr.GetInstance().GetCharaMasterDataArray().Count * 50); // ビューの表示サイズがわかる変数をセーブ
			 
			//スクロールスター
			scrol_spped = (main_baseRect.height / 7.0f); 
			// The CharaMasterData overload lists only PLAYER characters and writes the selected
			// key into `_query_object_id`.
			CreateLeagueScrollViewChara(true, GameMgr.GetInstance().GetCharaMasterDataArray(), main_baseRect, main_viewRect, ax + 350, _y + 70, 250, 50);
		}
		else if(_query_object_type == 7)
		{
			// スクロールビュー用
			main_baseRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (350), _y + (70), 320, 350); // スクロールビューのレイアウト作成
			main_viewRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (350), _y + (70), 220, GameMgr.GetInstance().GetCharaDataArray().Count * 50); // ビューの高さを設定してやる必要がある
			 main_view_max = (GameMgr.GetInstance().GetCharaMasterDataArray().Count * 50); // ビューの表示サイズがわかる変数をセーブ
			 
			//スクロールスター
			scrol_spped = (main_baseRect.height / 7.0f); 
			// The CharaDataEx overload writes the selected chara id into `_query_object_extra`,
			// leaving the item id to the sub list.
			CreateLeagueScrollViewChara(true, GameMgr.GetInstance().GetCharaDataArray(), main_baseRect, main_viewRect, ax + 350, _y + 70, 250, 50);
		}
		
		/************************/
		//* スクロールボタンの設定
		//* メインスクロール制御
		/************************/
		if (GUI.Button(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + 410, _y + (70+375), 70, 60), "▲"))
		{
			// Upward moves are clamped at 0; the main downward buttons apply no upper clamp here.
			scrollViewVector_main.y = scrollViewVector_main.y - scrol_spped;
			if(scrollViewVector_main.y < 0) // スクロール数値の制御
			{
				scrollViewVector_main.y = 0;
			}
		}
		
		if (GUI.Button(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + 410 + 95, _y + (70+375), 70, 60), "▼"))
		{
			scrollViewVector_main.y = scrollViewVector_main.y + scrol_spped;
		}
		
		if (GUI.Button(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + 410 - 95, _y + (70+375), 70, 60), "△"))
		{
			scrollViewVector_main.y = scrollViewVector_main.y - (scrol_spped * 7);
			if(scrollViewVector_main.y < 0) // スクロール数値の制御
			{
				scrollViewVector_main.y = 0;
			}
		}
		
		if (GUI.Button(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + 410 + 190, _y + (70+375), 70, 60), "▽"))
		{
			scrollViewVector_main.y	= scrollViewVector_main.y + (scrol_spped * 7);
		}

		
		// キャラを指定された場合にはコスチュームのリストも表示
		if(_query_object_type == 1)
		{
			// The costume list is keyed by the chara_id decoded from the current selection, and is
			// shown only when the lookup returns a dictionary.
			Dictionary<string, int> dct		= StdChara.CharaFormat(int.Parse(_query_object_id));
			Dictionary<string, StdChara.AppearanceData>  a_list		= GameMgr.GetInstance().GetAppearanceDataArray(dct["chara_id"]);
			if(a_list != null)
			{
				// スクロールビュー用
				Rect sub_baseRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (350 + 350), _y + (70), 320, 250); // スクロールビューのレイアウト作成
				Rect sub_viewRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (350 + 350), _y + (70), 220, a_list.Count * 50); // ビューの高さを設定してやる必要がある
				float sub_view_max = (a_list.Count * 50); // ビューの表示サイズがわかる変数をセーブ

				//スクロールスター
				scrol_spped_sub = (sub_baseRect.height / 5.0f); // 表示領域/5がスクロール速度になる
				CreateClothScrollViewChara(false ,a_list, sub_baseRect, sub_viewRect, ax + 700, _y + 70, 250, 50);

				if (GUI.Button(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + 750 + 00, _y + 340, 70, 60), "▲"))
				{
					scrollViewVector_sub.y		= scrollViewVector_sub.y - scrol_spped_sub;
					if(scrollViewVector_sub.y < 0) // スクロール数値の制御
					{
						scrollViewVector_sub.y = 0;
					}
				}
				
				if (GUI.Button(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + 750 + 120, _y + 340, 70, 60), "▼"))
				{
					scrollViewVector_sub.y		= scrollViewVector_sub.y + scrol_spped_sub;
					// Downward moves are clamped to the content height.
					if(scrollViewVector_sub.y > sub_view_max)
					{
						scrollViewVector_sub.y = sub_view_max;
					}
				}
			}
		}

		// キャラアイテムを指定された場合には追加データアイテムのリストも表示
		if(_query_object_type == 7)
		{
			// スクロールビュー用
			Rect sub_baseRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(0, 0, 0, 0);
			Rect sub_viewRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(0, 0, 0, 0);
			float sub_view_max = 0.0f;

			// アイテムの検索
			Dictionary<int, ItemManager.ItemData> item_data = ItemManager.GetData_fromCategory(ItemManager.CATEGORY.CHARA_TYPE, -1, true);
			// Add throws ArgumentException if key 14 is already in the category result, so the
			// lookup must not return it.
			item_data.Add(14, ItemManager.GetItemData(14));

			// スクロールビュー用
			sub_baseRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (700), _y + (70), 300, 250); // スクロールビューのレイアウト作成
			sub_viewRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (700), _y + (70), 150, item_data.Count * 50); // ビューの高さを設定してやる必要がある
			sub_view_max = (item_data.Count * 50); // ビューの表示サイズがわかる変数をセーブ

			// In character-item mode the sub list chooses the item id, while the main list chooses
			// the character.
			CreateLeagueScrollViewItem(false ,item_data, sub_baseRect, sub_viewRect, ax + (700), _y + (70), 250, 50);

			// スクロールビュー用。とりあえずこれは簡易的に
			if (GUI.RepeatButton(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (700+320), _y + 70, 100, 100), "▲"))
			{
				scrollViewVector_sub.y		= scrollViewVector_sub.y - 10;
				if(scrollViewVector_sub.y < 0) // スクロール数値の制御
				{
					scrollViewVector_sub.y = 0;
				}
			}
			if (GUI.RepeatButton(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (700+320), _y + 70 + 150, 100, 100), "▼"))
			{
				scrollViewVector_sub.y		= scrollViewVector_sub.y + 10;
				if(scrollViewVector_sub.y > sub_view_max)
				{
					scrollViewVector_sub.y = sub_view_max;
				}
			}
		}

		// アイテムインプット
		if(_query_object_type != 1)
		{
			Rect baseRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (50), ay + (70), 200, 60);

			// This is the skin's own textField style, not a copy, so the font size, colour and
			// alignment set here apply to every control that uses the skin's text field.
			style = GUI.skin.textField;
			style.fontSize = (int)(32 * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());
			style.normal.textColor = Color.white;
			style.alignment = TextAnchor.LowerRight;
			

			string emptyWord	= string.Empty;
			
			// Input is capped at 10 characters. If TryParse fails (empty, non-numeric or beyond
			// int range), the quantity resets to 1 and the field is redrawn; for example, "abc"
			// becomes 1.
			emptyWord = GUI.TextField(baseRect, _query_object_num.ToString(), 10, style);

			if (!(Int32.TryParse(emptyWord, out _query_object_num)))
			{
				_query_object_num = 1;
				GUI.TextField(baseRect,_query_object_num.ToString(), 10, style);
			}
		}
		
		/*****************************************
		 * 個人宛アイテム削除(プレゼント全削除)
		 *****************************************/
		if (GUI.Button(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (20), _y + (70+375), 280, 60), "プレゼント削除（キャラのみ）"))
		{
			Common.Log2("push button!!!!", Common.LOG_WRITE_LV.NORMAL);
			// Posts an empty parameter set to a fixed path instead of `_url`.
			HttpLoader loader = new HttpLoader();
			Dictionary<string, object> dic = new Dictionary<string, object>();
			
			loader.Startup();
			loader.AddRequest( "php1", Common.GetWebServerURL("web/test/debug_present_delete.php"), dic, HttpRequest2.SIMPLE_MODE.NONE, true);
			loader.StartRequest();
		}
	}

	/// <summary>
	/// デバッグプレゼント用にスクロールビューを適応してアイテム
	/// </summary>
	/// <param name="a_data_list">A_data_list.</param>
	public void CreateLeagueScrollViewItem(bool a_main, Dictionary<int, ItemManager.ItemData> a_data_list, Rect a_position, Rect a_view_rect, int a_start_x, int a_start_y, int a_width, int a_height)
	{
		// スキン
		GUISkin skin			= GUI.skin;
		// The vertical bar style is copied before its width is fixed to 20, so the skin's
		// scrollbar keeps its own width.
		GUIStyle scroll_bar		= new GUIStyle(skin.verticalScrollbar);
		GUIStyle thumb			= skin.horizontalScrollbar;
		scroll_bar.fixedWidth   = 20;

		// Selects which shared scroll vector this view reads and writes back.
		if(a_main)
		{
			scrollViewVector_main = GUI.BeginScrollView(a_position, scrollViewVector_main, a_view_rect, thumb, scroll_bar);
		}
		else
		{
			scrollViewVector_sub = GUI.BeginScrollView(a_position, scrollViewVector_sub, a_view_rect, thumb, scroll_bar);
		}

		// ボタンコントロール
		int increment = 0;
		// Rows are laid out in scroll-view coordinates, 50 units apart in dictionary enumeration
		// order. Clicking a row replaces the selected item id.
		foreach(var key in a_data_list.Keys)
		{
			Rect rect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(a_start_x + 10, a_start_y + (increment * a_height), a_width, a_height );
			
			if (GUI.Button(rect , a_data_list[key]._item_name))
			{
				_query_object_id = key.ToString();
			}
			increment++;
		}
		GUI.EndScrollView();
	}

	/// <summary>
	/// デバッグプレゼント用にスクロールビューを適応してキャラ
	/// </summary>
	/// <param name="a_data_list">A_data_list.</param>
	public void CreateLeagueScrollViewChara(bool a_main, Dictionary<int, CharaMasterData> a_data_list, Rect a_position, Rect a_view_rect, int a_start_x, int a_start_y, int a_width, int a_height)
	{
		// スキン
		GUISkin skin			= GUI.skin;
		GUIStyle scroll_bar		= new GUIStyle(skin.verticalScrollbar);
		GUIStyle thumb			= skin.horizontalScrollbar;
		scroll_bar.fixedWidth   = 20;

		if(a_main)
		{
			scrollViewVector_main = GUI.BeginScrollView(a_position, scrollViewVector_main, a_view_rect, thumb, scroll_bar);
		}
		else
		{
			scrollViewVector_sub = GUI.BeginScrollView(a_position, scrollViewVector_sub, a_view_rect, thumb, scroll_bar);
		}

		// ボタンコントロール
		int increment = 0;
		foreach(var key in a_data_list.Keys)
		{
			// `increment` advances only for PLAYER rows, so filtered-out entries leave no gaps.
			if(StdChara.GetCharaType(key) == StdChara.CHARA_TYPE.PLAYER)
			{
				Rect rect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(a_start_x + 10, a_start_y + (increment * a_height), a_width, a_height );

				// ID表示
				string s = string.Format("[{0:D4}]{1}", a_data_list[key]._chara_id, a_data_list[key]._name);

				if (GUI.Button(rect , s))
				{
					_query_object_id = key.ToString();
				}
				increment++;
			}
		}
		GUI.EndScrollView();
	}

	/// <summary>
	/// デバッグプレゼント用にスクロールビューを適応してキャラ(キャラアイテム指定)
	/// </summary>
	/// <param name="a_data_list">A_data_list.</param>
	public void CreateLeagueScrollViewChara(bool a_main, Dictionary<int, StdChara.CharaDataEx> a_data_list, Rect a_position, Rect a_view_rect, int a_start_x, int a_start_y, int a_width, int a_height)
	{
		// スキン
		GUISkin skin			= GUI.skin;
		GUIStyle scroll_bar		= new GUIStyle(skin.verticalScrollbar);
		GUIStyle thumb			= skin.horizontalScrollbar;
		scroll_bar.fixedWidth   = 20;
		
		if(a_main)
		{
			scrollViewVector_main = GUI.BeginScrollView(a_position, scrollViewVector_main, a_view_rect, thumb, scroll_bar);
		}
		else
		{
			scrollViewVector_sub = GUI.BeginScrollView(a_position, scrollViewVector_sub, a_view_rect, thumb, scroll_bar);
		}
		
		// ボタンコントロール
		int increment = 0;
		foreach(var key in a_data_list.Keys)
		{
			if(StdChara.GetCharaType(a_data_list[key]._chara_id) == StdChara.CHARA_TYPE.PLAYER)
			{
				Rect rect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(a_start_x + 10, a_start_y + (increment * a_height), a_width, a_height );
				
				if (GUI.Button(rect , a_data_list[key]._name))
				{
					_query_object_extra = int.Parse(a_data_list[key]._chara_id.ToString());
				}
				increment++;
			}
		}
		GUI.EndScrollView();
	}

	/// <summary>
	/// デバッグプレゼント用にスクロールビューを適応してキャラコスチューム
	/// </summary>
	/// <param name="a_data_list">A_data_list.</param>
	public void CreateClothScrollViewChara(bool a_main, Dictionary<string, StdChara.AppearanceData> appearance_list, Rect a_position, Rect a_view_rect, int a_start_x, int a_start_y, int a_width, int a_height)
	{
		// スキン
		GUISkin skin			= GUI.skin;
		GUIStyle scroll_bar		= new GUIStyle(skin.verticalScrollbar);
		GUIStyle thumb			= skin.horizontalScrollbar;
		scroll_bar.fixedWidth   = 20;
		
		
		if(a_main)
		{
			scrollViewVector_main = GUI.BeginScrollView(a_position, scrollViewVector_main, a_view_rect, thumb, scroll_bar);
		}
		else
		{
			scrollViewVector_sub = GUI.BeginScrollView(a_position, scrollViewVector_sub, a_view_rect, thumb, scroll_bar);
		}

		// ボタンコントロール
		int increment = 0;
		foreach(var key in appearance_list.Keys)
		{
			// Only appearances that have at least one stage entry, and whose first entry's
			// `_adv_id` is not "-1", get a button.
			if(appearance_list[key]._stage_data.Count > 0 && appearance_list[key]._stage_data[0]._adv_id != "-1")
			{
				Rect rect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(a_start_x + 10, a_start_y + (increment * a_height), a_width, a_height );
				
				if (GUI.Button(rect , appearance_list[key]._name))
				{
					// Concatenates strings rather than adding numbers; for example, chara id 12
					// and key "05" give "1205", which later passes through int.Parse and
					// CharaFormat.
					_query_object_id = appearance_list[key]._chara_id.ToString() + key;
				}
				increment++;
			}
		}
		GUI.EndScrollView();
	}
}
