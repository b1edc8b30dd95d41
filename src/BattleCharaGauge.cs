/*
 * Drives one side's stamina gauge and damage readout. Startup finds child objects by path and
 * attaches the gauge and number components. SetDamage only stores a pending value. SetApplyDamage
 * then shows it, refreshes the gauge from the Chara, plays this side's damage animation and picks
 * one of two number displays. Reset clears the pending value and hides the readout.
 */
using UnityEngine;

namespace LeagueGame2
{
public class BattleCharaGauge : MonoBehaviour
{
	LeagueGame2		_league;

	int				_damage_val;

	CharaGauge		_gauge;

	NumericObj		_damage1;
	NumericObj		_damage2;


	GameObject		_damage_obj;

	GameObject		_stamina_motion_base;

	Chara			_chara;
	
	bool			_is_left;


public BattleCharaGauge()
{
}

public void Startup( LeagueGame2 league, Chara chara, bool is_left )
{
	_league = league;
	_is_left = is_left;

	_stamina_motion_base = Common.GetFindGameObj_formPath( gameObject, "stamina_motion_base" );
	GameObject a;
	GameObject b = Common.GetFindGameObj_formPath( gameObject, "stamina_motion_base/playerStamina/PlayerNameStamina" );
	_gauge = Common.Add_OR_GetComponent<CharaGauge>( b );
	_gauge.Startup( _league, chara, null );


	_damage_obj = Common.GetFindGameObj_formPath( gameObject, "damage_motion_base" );
	a = Common.GetFindGameObj_formPath( gameObject, "damage_motion_base/damage/countBase/odd" );
	_damage1 = Common.Add_OR_GetComponent<NumericObj>( a );
	a = Common.GetFindGameObj_formPath( gameObject, "damage_motion_base/damage/countBase/even" );
	_damage2 = Common.Add_OR_GetComponent<NumericObj>( a );
	_damage_obj.SetActive( false );
	
	_chara = chara;
}

public void Reset()
{
	_damage_val = 0;
	
	// Guarded because Reset can run before Startup has found the damage object.
	if ( _damage_obj != null ) {
		_damage_obj.SetActive( false );
	}
}

public void SetApplyDamage()
{
	// Zero or negative damage shows nothing, so SetDamage must first store a positive value.
	if ( _damage_val <= 0 ) {
		return;
	}

	_damage_obj.SetActive( true );

	_gauge.SetGaugeVal_fromChara( _chara );

	Animator a = _stamina_motion_base.GetComponent<Animator>();
	if ( a != null ) {
		if ( _is_left ) {
        	a.Play( "playerStamina_left--damaged" );
		}else{
        	a.Play( "playerStamina_right--damaged" );
		}
	}



	// Values of 1000 or more go to the "even" display and smaller ones to "odd". For example, 250
	// shows on odd and 1200 on even.
	if ( _damage_val >= 1000 ) {
		_damage1.SetActive( false );
		_damage2.SetActive( true );

		_damage2.SetNum( _damage_val, null );
	}else{
		_damage2.SetActive( false );
		_damage1.SetActive( true );
		
		_damage1.SetNum( _damage_val, null );
	}
}

public void SetDamage( int damage_val )
{
	_damage_val = damage_val;
}


}
}
