/*
 * Holds up to TEAM_DEFENCE_NUM Chara slots for defenders. AddDefenceChara fills the first empty
 * slot. When every slot is full, it first removes the defender farthest from the ball holder.
 * Update runs each defender's attack AI and then empties every slot, so defenders must be added
 * again before each Update.
 */
using UnityEngine;

namespace LeagueGame2
{
public class TeamAI
{
	public static int	TEAM_DEFENCE_NUM	= 2;

	LeagueGame2			_league;

	Chara[]				_defence_ary;

public TeamAI()
{
}

public void Startup( LeagueGame2 league )
{
	_league = league;

	_defence_ary = new Chara[ TEAM_DEFENCE_NUM ];
}

public int GetDefenceCharaNum()
{
	int cnt = 0;
	for ( int i = 0; i < _defence_ary.Length; i++ ) {
		if ( _defence_ary[i] != null ) {
			cnt++;
		}
	}

	return cnt;
}

/// <summary>
/// Returns the first empty slot, or -1 when all are taken.
/// </summary>
int GetFreeIndex()
{
	for ( int i = 0; i < _defence_ary.Length; i++ ) {
		if ( _defence_ary[i] == null ) {
			return i;
		}
	}
	
	return -1;
}

public void AddDefenceChara( Chara chara )
{
	int num = GetDefenceCharaNum();
	if ( num >= TEAM_DEFENCE_NUM ) {
		// Frees one slot so the new Chara can take it.
		RemoveDefenceChara_FarChara();
	}
	int idx = GetFreeIndex();
	if( idx >= 0 ){
		_defence_ary[ idx ] = chara;
	}
}

public void RemoveDefenceChara( Chara chara )
{
	for ( int i = 0; i < _defence_ary.Length; i++ ) {
		if ( _defence_ary[i] == null ) {
			continue;
		}
		
		// Clears every slot holding this Chara, so a second entry of the same Chara goes too.
		if ( _defence_ary[i] == chara ) {
			_defence_ary[i] = null;
		}
	}
}

public void RemoveDefenceChara_Index( int index )
{
	_defence_ary[ index ] = null;
}

public void RemoveDefenceChara_FarChara()
{
	float length = 0.0f;
	Chara ball_chara = _league.GetBallChara();
	int index = 0;
	for ( int i = 0; i < _defence_ary.Length; i++ ) {
		if ( _defence_ary[i] == null ) {
			continue;
		}
		
		// Squared distance is enough to compare. Because of >=, a tie goes to the later slot. If
		// every slot is empty, index stays 0.
		float dis = Common.GetCalcPointLengthSqr( ball_chara._pos, _defence_ary[i]._pos );
		if ( dis >= length ) {
			length = dis;
			index = i;
		}
	}

	RemoveDefenceChara_Index( index );
}

public Chara[] GetDefenceCharaAry()
{
	return _defence_ary;
}



//============================================================
// Update
//============================================================

//------------------------------
public void Update()
{
	for ( int i = 0; i < _defence_ary.Length; i++ ) {
		if ( _defence_ary[i] == null ) {
			continue;
		}

		_defence_ary[i].GetCharaAI().Update_Attack();
	}

	// Clearing after the AI pass means the set lasts for one Update only.
	ClearDefenceAry();
}

void ClearDefenceAry()
{
	for ( int i = 0; i < _defence_ary.Length; i++ ) {
		_defence_ary[i] = null;
	}
}


}
}
