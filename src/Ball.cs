/*
 * Tracks where the ball is. While a Chara holds it, the position follows that Chara's x and y with
 * z set to zero; otherwise the stored _pos stands. SetParent and Update copy this into _pos, which
 * the map getters then convert.
 */
using UnityEngine;

namespace LeagueGame2
{
public class Ball
{
	public Chara		_parent;	//	もってるチャラ

	protected LeagueGame2	_league;

	public Vector3		_pos;	//	ボールの位置

public Ball()
{


}

// 初期化
public virtual void Startup( LeagueGame2 league )
{
	_league = league;
}

// 今の位置を得る
public Vector3 GetPos()
{
    if ( _parent != null ) {	//	親がいるかどうか（人にもたれてるか）
        Vector3 pos;
        pos.x = _parent._pos.x;
        pos.y = _parent._pos.y;
        pos.z = 0.0f;
		return pos;
    }
    return _pos;
}

public bool IsParent()
{
	if ( _parent != null ) {
		return true;
	}

	return false;
}

// ボールの親をセットする
public void SetParent( Chara chara )
{
    _parent = chara;
    // Copy the holder's position at once, because GetMapX and GetMapY read _pos directly.
    _pos = GetPos();
}

public float GetMapX()
{
    return LeagueGame2.GetMapX( _pos.x );
}

public float GetMapY()
{
    return LeagueGame2.GetMapY( _pos.y );
}

public void Update()
{
    _pos = GetPos();
}


}
}
