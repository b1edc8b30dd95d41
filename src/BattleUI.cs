/*
 * Owns the battle screen's two player gauges and the success-ratio panel. Startup finds the "left"
 * and "right" children and attaches a BattleCharaGauge to each, so it must run before any other
 * call. Set1P and Set2P then bind a Chara to a side or hide that side, and damage calls are routed
 * by player index.
 */
using UnityEngine;

namespace LeagueGame2
{
public class BattleUI : MonoBehaviour
{
	LeagueGame2		_league;
	BattleCharaGauge _gauge_1p;
	BattleCharaGauge _gauge_2p;

	GameObject		_success_ratio;

public BattleUI()
{
}

public void Startup( LeagueGame2 league )
{
	_league = league;
	

	_success_ratio = Common.GetFindGameObj_formPath( gameObject, "successRatio" );
	
	GameObject left;
	GameObject right;
	left = Common.GetFindGameObj_formPath( gameObject, "left" );
	right = Common.GetFindGameObj_formPath( gameObject, "right" );

	_gauge_1p = Common.Add_OR_GetComponent<BattleCharaGauge>( left );
	_gauge_2p = Common.Add_OR_GetComponent<BattleCharaGauge>( right );
}

public void Reset()
{
	_gauge_1p.Reset();
	_gauge_2p.Reset();
}

public void SetInfo( string info_text )
{
	Common.SetFindTextVal( _success_ratio, "text_skillName",  info_text, 0 );
}

public void SetSuccessPer( int success_per1000 )
{
	NumericObj no = Common.Add_OR_GetComponent<NumericObj>( _success_ratio );
	no.SetNum( success_per1000, null );
}

public void SetActive( bool enable )
{
	gameObject.SetActive( enable );
}

public void Set1P( Chara a_1p )
{
	if ( a_1p != null ) {
		_gauge_1p.gameObject.SetActive( true );
		// Startup runs again on every bind. It finds the children again and sets up the gauge for
		// the new Chara, marked as the left side.
		_gauge_1p.Startup( _league, a_1p, true );
	}else{
		_gauge_1p.gameObject.SetActive( false );
	}
}

public void Set2P( Chara a_2p )
{
	if ( a_2p != null ) {
		_gauge_2p.gameObject.SetActive( true );
		_gauge_2p.Startup( _league, a_2p, false );
	}else{
		_gauge_2p.gameObject.SetActive( false );
	}
}

public void SetDamage( int player_index, int damage_val )
{
	// Index 0 selects the left gauge. Any other value, not only 1, goes to the right.
	if ( player_index == 0 ) {
		_gauge_1p.SetDamage( damage_val );
	}else{
		_gauge_2p.SetDamage( damage_val );
	}
}

public void SetApplyDamage( int player_index )
{
	// Only shows what an earlier SetDamage call stored for the same index.
	if ( player_index == 0 ) {
		_gauge_1p.SetApplyDamage();
	}else{
		_gauge_2p.SetApplyDamage();
	}
}



}
}
