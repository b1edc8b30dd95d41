/*
 * Lays a deck out on prebuilt child slots named member1.. for starters and bench1.. for bench
 * players. Each shown slot gets a TeamEditNode that draws the player's icon, name, selection frame
 * and, optionally, condition. A tap on a slot is forwarded to the icon action set by
 * SetIconAction, which must be set before any tap. PresetCondition turns on one of six condition
 * markers or the injury marker, and PresetSkillListAndCloth writes up to four learned skill names
 * and the current outfit name.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLib;

namespace League2Select
{
	/// <summary>
	/// チームの選手アイコンを押したときの動作
	/// </summary>
	public interface TeamEditTeam_IconActInterface
	{
		void OnClick(ButtonAction btn_act, TeamEditNode edit_node);
		void OnClickPressed(ButtonAction btn_act, TeamEditNode edit_node);
	}

	/// <summary>
	/// チームの選手1人のアイコン（member1..11、bench1..）
	/// </summary>
	public class TeamEditNode : MonoBehaviour
	{
		private League2DeckNode		_deck_node;

		public League2DeckNode GetDeckNode() { return _deck_node; }

		public void Setup(League2DeckNode deck_node, bool enable_condition)
		{
			_deck_node	= deck_node;
			StdChara.CharaDataEx	chara_data	= deck_node.GetCharaDataEx();
			Common.GetFindGameObj_formPath(gameObject, "Icon").GetComponent<ObjectIcon>().SetIcon(chara_data, ObjectIcon.SIZE.SIZE_76, ObjectIcon.FRAME.TOUCH);
			Common.SetFindTextVal2(gameObject, "_dytext_name", chara_data._name);
			GameObject	condition_obj	= Common.GetFindGameObj_formPath(gameObject, "Condition");
			// With condition display off, the child is only hidden and its component is not
			// touched.
			condition_obj.SetActive(enable_condition);
			if(enable_condition)
			{
				PresetCondition	condition	= Common.Add_OR_GetComponent<PresetCondition>(condition_obj);
				condition.SetupFindConditionObj();
				condition.SetCondition(chara_data);
			}
			// Every setup starts unselected.
			SetSelect(false);
		}

		public void SetSelect(bool is_select)
		{
			Common.GetFindGameObj_formPath(gameObject, "select").SetActive(is_select);
		}
	}

	/// <summary>
	/// デッキの選手を並べるチーム表示
	/// </summary>
	public class TeamEditTeam : MonoBehaviour
	{
		/// <summary>
		/// Both flags default to on and are read only by StartWnd, so their setters must be called
		/// before it.
		/// </summary>
		private bool							_enable_bench		= true;
		private bool							_enable_condition	= true;
		private TeamEditTeam_IconActInterface	_icon_act;
		private List<TeamEditNode>				_node_list			= new List<TeamEditNode>();

		/// <summary>
		/// 初期化（a_team_no：0=自分側、a_parent_wnd：置かれたウインドウ、a_is_edit：自分のデッキか）
		/// </summary>
		public void Startup(int a_team_no, SubWnd a_parent_wnd, bool a_is_edit)
		{
			_node_list.Clear();
		}
		public void SetEnableBenchMember(bool enable)						{ _enable_bench		= enable; }
		public void SetEnableIconCondition(bool enable)						{ _enable_condition	= enable; }
		public void SetIconAction(TeamEditTeam_IconActInterface icon_act)	{ _icon_act			= icon_act; }
		public List<TeamEditNode> GetTeamEditNodeList()						{ return _node_list; }

		/// <summary>
		/// デッキの選手を並べる（スタメンはmember、ベンチはbench）
		/// </summary>
		public void StartWnd(League2DeckData deck)
		{
			// Rebuilt from scratch on each call, in deck order.
			_node_list.Clear();
			int	member_no	= 0;
			int	bench_no	= 0;
			foreach(League2DeckNode deck_node in deck.GetNodeList())
			{
				// Starters and bench are numbered separately in deck order: nodes [starter, bench,
				// starter] map to member1, bench1, member2.
				string		name	= deck_node.IsBench() ? "bench" + (++bench_no) : "member" + (++member_no);
				GameObject	obj		= Common.GetFindGameObj_formPath(gameObject, name);
				// A slot is shown only if it exists, holds a player, and is not a bench slot while
				// the bench is disabled.
				bool		is_show	= obj != null && deck_node.GetCharaDataEx() != null && (_enable_bench || ! deck_node.IsBench());
				if(obj == null)
				{
					// A deck with more players than prebuilt slots skips the extra ones, but the
					// numbering has already advanced.
					continue;
				}
				obj.SetActive(is_show);
				// Hidden slots stay out of _node_list, so the list holds only visible players.
				if(! is_show)
				{
					continue;
				}
				TeamEditNode	node	= Common.Add_OR_GetComponent<TeamEditNode>(obj);
				node.Setup(deck_node, _enable_condition);
				ButtonAction	btn		= Common.Add_OR_GetComponent<ButtonAction>(obj);
				btn.SetDecisionState(ButtonAction.State.NONE);
				// _icon_act is read at tap time, so a later SetIconAction still takes effect.
				btn.SetActionFunction(() => { _icon_act.OnClick(btn, node); });
				_node_list.Add(node);
			}
		}
	}

	/// <summary>
	/// コンディション（6段階）か怪我の表示
	/// </summary>
	public class PresetCondition : MonoBehaviour
	{
		/// <summary>
		/// One object per condition level, found as condition_0 to condition_5.
		/// </summary>
		private GameObject[]	_condition_obj	= new GameObject[6];
		private GameObject		_injury_obj;

		public void SetupFindConditionObj()
		{
			for(int i = 0; i < _condition_obj.Length; i++)
			{
				_condition_obj[i]	= Common.GetFindGameObj_formPath(gameObject, "condition_" + i);
			}
			_injury_obj	= Common.GetFindGameObj_formPath(gameObject, "injury");
		}

		public void SetCondition(StdChara.CharaDataEx chara_data)
		{
			// The children are looked up lazily if SetupFindConditionObj was never called; a null
			// injury object is the trigger.
			if(_injury_obj == null)
			{
				SetupFindConditionObj();
			}
			// The condition level is used as the index of the marker to show, so level 3 shows
			// only condition_3.
			int	condition	= (int)StdChara.GetCondition(chara_data.GetCondition());
			for(int i = 0; i < _condition_obj.Length; i++)
			{
				// An injured player shows none of the condition markers, only the injury one.
				_condition_obj[i].SetActive(! chara_data.IsInjury() && i == condition);
			}
			_injury_obj.SetActive(chara_data.IsInjury());
		}
	}

	/// <summary>
	/// 選手の習得スキルと衣装の表示
	/// </summary>
	public class PresetSkillListAndCloth : MonoBehaviour
	{
		public void SetParam(StdChara.CharaDataEx chara_data)
		{
			// Always four skill slots: two learned skills fill skill1 and skill2, and skill3 and
			// skill4 show "-".
			for(int i = 0; i < 4; i++)
			{
				Common.SetFindTextVal2(gameObject, "_dytext_skill" + (i + 1), i < chara_data._lern_skill.Count ? chara_data._lern_skill[i]._skill_name : "-");
			}
			// Without a current outfit the text is left empty.
			Common.SetFindTextVal2(gameObject, "_dytext_cloth", chara_data._now_appearance_data != null ? chara_data._now_appearance_data._name : string.Empty);
		}
	}
}
