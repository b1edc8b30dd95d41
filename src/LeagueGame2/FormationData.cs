/*
 * Turns one formation master entry into a player's spot. It stores the position id, the basic
 * position, the master layout point and a field point. It also classifies the spot into a
 * POSITION_TYPE by how far it lies from the center and how deep it sits.
 */
using UnityEngine;
using GameLib;

namespace LeagueGame2 {
	/// <summary>
	/// フォーメーション上の位置
	/// </summary>
	public class FormationData {
		private const float SIDE_LENGTH = 30.0f;		// 中央からこれ以上離れるとサイド（マスタの横位置 0～100）
		private const float CENTER_LENGTH = 15.0f;		// 中央からこれ以内なら中央
		private const float DMF_LINE = 55.0f;			// 中央のMFはこれより後ろならボランチ（マスタの縦位置 0～100）

		private int _formation_id;
		private string _position_id;					// 適性の "position1"～
		private StdChara.POSITION _position;
		private POSITION_TYPE _position_type;
		private Vector2 _list_pos;						// マスタの位置（メンバー交代の配置）
		private Vector2 _pos;							// フィールドの位置

		/// <summary>
		/// マスタの a_index 番目（1:GK～11）の位置
		/// マスタの縦位置 0～100 を自陣（ゴールからセンターライン）に、横位置 0～100 をフィールドの幅に置き、左へ攻める側は反転
		/// </summary>
		public FormationData(FormationMasterData.NODE a_node, int a_index, bool a_is_atk_right) {
			_formation_id = a_node.GetFormationId();
			_position_id = a_node.GetPositionId_fromPositionIndex(a_index);
			_position = a_node.GetPosition_fromPositionIndex(a_index);
			_list_pos = a_node._pos_ary[a_index - 1];

			// Master y (depth 0–100) becomes field x across half the field width, and master x
			// becomes field y across the full height; for example, master (50, 40) gives x = 0.2 ×
			// FIELD_W and y = 0.5 × FIELD_H.
			_pos = new Vector2(_list_pos.y * 0.01f * LeagueGame2.FIELD_W * 0.5f, _list_pos.x * 0.01f * LeagueGame2.FIELD_H);
			// For the team attacking left both axes are mirrored, so the same spot lands in the
			// other half.
			if (a_is_atk_right == false) {
				_pos = new Vector2(LeagueGame2.FIELD_W - _pos.x, LeagueGame2.FIELD_H - _pos.y);
			}

			// 横位置でサイドと中央を分け、中央のMFは縦位置でボランチとトップ下を分ける
			float side = Mathf.Abs(_list_pos.x - 50.0f);
			switch (_position) {
			case StdChara.POSITION.GK:
				_position_type = POSITION_TYPE.GK;
				break;
			case StdChara.POSITION.DF:
				_position_type = side >= SIDE_LENGTH ? POSITION_TYPE.DF_SB : (side <= CENTER_LENGTH ? POSITION_TYPE.DF_CB : POSITION_TYPE.DF);
				break;
			case StdChara.POSITION.MF:
				// Example: an MF at master x 55 has side 5, so it is central, and depth 60 is not
				// below 55, giving MF_OMF. At x 70 side is 20, between the two limits, so it stays
				// plain MF; at x 85 side is 35, giving MF_SMF.
				_position_type = side >= SIDE_LENGTH ? POSITION_TYPE.MF_SMF : (side <= CENTER_LENGTH ? (_list_pos.y < DMF_LINE ? POSITION_TYPE.MF_DMF : POSITION_TYPE.MF_OMF) : POSITION_TYPE.MF);
				break;
			default:
				_position_type = side >= SIDE_LENGTH ? POSITION_TYPE.FW_WG : (side <= CENTER_LENGTH ? POSITION_TYPE.FW_CF : POSITION_TYPE.FW);
				break;
			}
		}

		public int GetFormationId() {
			return _formation_id;
		}

		/// <summary>
		/// 適性の番号（"position1" なら 0）
		/// </summary>
		public int GetPositionIndex() {
			// Strips the "position" prefix and makes the number zero-based: "position3" gives 2.
			return int.Parse(_position_id.Substring("position".Length)) - 1;
		}

		public StdChara.POSITION ToStdCharaPosition() {
			return _position;
		}

		public POSITION_TYPE GetPositionType() {
			return _position_type;
		}

		public Vector2 GetListPos() {
			return _list_pos;
		}

		public Vector2 GetPos() {
			return _pos;
		}
	}
}
