/*
 * Animates a polyline on a LineRenderer one segment at a time. SetParam stores the points and a
 * callback and places the first vertex, and SetStartDrawFlg(true) starts drawing. Each Update then
 * extends the current segment toward its end point and reports the tip position to the callback
 * every frame while drawing. SetParam must run first, because Update uses the list, renderer and
 * callback it sets.
 */
using GameLib;
using System.Collections.Generic;
using UnityEngine;

namespace League2Select {

public class League2WinPointLine : MonoBehaviour
{
	/// 勝利ポイントのデータクラス型の文字列
	const string  ASSET_CTRL_KEY_TEAM = "LeagueManagerTeam";


	/// 線を引くオブジェクト
	[SerializeField]
	GameObject	_line_obj;

	/// 先っぽ丸い部分のオブジェクト
	[SerializeField]
	GameObject  _line_point_obj;

	[SerializeField]
	Vector3		_line_start_pos;

	[SerializeField]
	Vector3		_line_end_pos;

	[SerializeField]
	float		_line_draw_speed;


	LineRenderer _line_renderer;

	List<Vector3>	_line_pos_list;

	int				_line_pos_idx;

	/// <summary>
	/// Length of the current segment, distance drawn along it, and the Lerp parameter that
	/// Mathf.Lerp clamps to 0..1.
	/// </summary>
	float			_how_long;
	float			_now_x;
	float			_count;
	bool			_start_draw_flg = false;
	/// <summary>
	/// True when the next segment still needs its start, end and length loaded.
	/// </summary>
	bool			_set_param_flg  = false;

	Vector3 _endPos;	// 線の先端の座標

	// コールバック(引数:先端座標(Vector3))
	UpdateLineCallback _callback;
	public delegate void UpdateLineCallback(Vector3 nowEndPos);


	//==============================================================

	void  Update()
	{
		if (_start_draw_flg == true)
		{

			if (_line_pos_idx < _line_pos_list.Count)
			{
				if (_set_param_flg == true)
				{
					// Adds a vertex for the segment being drawn and pins the previous vertex
					// exactly on its list point.
					_line_renderer.SetVertexCount(_line_pos_idx+1);
					_line_renderer.SetPosition(_line_pos_idx-1, _line_pos_list[_line_pos_idx-1]);
					_line_start_pos = _line_pos_list[_line_pos_idx-1];
					_line_end_pos = _line_pos_list[_line_pos_idx];
					_how_long = Vector3.Distance(_line_start_pos, _line_end_pos);
					_now_x = 0;
					_count = 0; 
					Common.Log("LeagueWinPointLine set param how_long:" + _how_long);
					_set_param_flg = false;
				}
				
				UpdateLineRenderer(_line_pos_idx, _line_start_pos, _line_end_pos, _how_long);
			}
			else
			{
				Common.Log("LeagueWinPointLine all end!!!!!!!");
				_start_draw_flg = false;
			}

			// 先端座標を呼び出しもとへ通知する
			_callback(_endPos);	// 呼び出しもとのイベントを起動する
		}
	}

    //=========================
    public void  UpdateLineRenderer(int a_pos_idx, Vector3 a_line_start_pos, Vector3 a_line_end_pos, float a_how_long)
    {
		if (_now_x < a_how_long)
		{
			// The step is per frame, not per second: with _line_draw_speed 1, _count rises by 0.1
			// each frame, so a segment takes about ten frames before the else branch finishes it.
			_count += 0.1f / _line_draw_speed;
			_now_x = Mathf.Lerp(0.0f, a_how_long, _count);
			Vector3 new_pos = (_now_x * Vector3.Normalize(a_line_end_pos - a_line_start_pos))  + a_line_start_pos;
			_line_renderer.SetPosition(a_pos_idx, new_pos);
			_endPos = new_pos;
		}
		else
		{
			// Snaps the tip exactly onto the end point, then moves to the next segment. A
			// zero-length segment comes straight here, because Normalize of a zero vector yields
			// zero and the tip stays at the start.
			Vector3 new_pos = (a_how_long * Vector3.Normalize(a_line_end_pos - a_line_start_pos))  + a_line_start_pos;
			_line_renderer.SetPosition(a_pos_idx, new_pos);
			_endPos = new_pos;
			++_line_pos_idx;
			_set_param_flg = true;
		}
    }

	public void SetParam(List<Vector3> a_pos, UpdateLineCallback callback)
	{
		Common.Log("LeagueWinPointLine SetParam() ------------------------------- " + a_pos.Count);

		_line_pos_list = a_pos;
		// Vertex 0 is the first point, so drawing starts with segment 1. The list needs at least
		// one point; with exactly one, Update stops on its first drawing frame.
		_line_pos_idx = 1;

        _line_renderer = gameObject.GetComponent<LineRenderer>();
		_line_renderer.SetWidth(0.01f, 0.01f);
		_line_renderer.SetVertexCount(1);
		_line_renderer.SetPosition(0, _line_pos_list[0]);
		if (_line_pos_list.Count >= 2)
		{
			_set_param_flg = true;
		}
		else
		{
			_set_param_flg = false;
		}
		_start_draw_flg = false;
		_count = 0;

		_callback = callback;
	}

	public void SetStartDrawFlg(bool a_start_draw_flg)
	{
		Common.Log("LeagueWinPointLine Start() ------------------------------------------- " + (a_start_draw_flg ? 1:0 ));
		_start_draw_flg = a_start_draw_flg;
	}

}       // class League2WinPointLine
}       // namespace League2Select
