/*
 * Holds per-character data for the scout production across scenes as a singleton. AddCharaTexture
 * registers one entry per character. LoadTexture then loads a face texture for each entry, plus
 * shared upper and lower body textures in field and GK variants. _scout_cnt is a cursor into
 * GameMgr's result list, advanced by NextScout. The "Now" getters map the cursor to a result, then
 * find the registered entry with the same character id. The index-based getters read entries in
 * the order they were registered.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLib;

//演出では必要のないデータがある為、分けます
public class ScoutProductionSaveData : Singleton<ScoutProductionSaveData> 
{
	/// <summary>
	/// Cursor into GameMgr.ScoutResultData._getList; NextScout advances it and ResetScoutCnt sets
	/// it back to 0.
	/// </summary>
	public int _scout_cnt = 0;
	public Texture[] _ssp_texture;

	/// <summary>
	/// Counts only entries added with scout_flg true; FinishScout compares against it.
	/// </summary>
	int _scout_num;
	List<ProductionOneData> _productionList = new List<ProductionOneData> ();
	public List<Texture2D> _tex_fase = new List<Texture2D> (); 	// 顔部分
	/// <summary>
	/// Index 0 is loaded from "uniform_00" and index 1 from "uniform_01"; the type parameter of the
	/// body getters selects between them.
	/// </summary>
	List<Texture2D> _tex_body = new List<Texture2D> (); 		// 体部分。キャラがす石者によって違います
	List<Texture2D> _tex_body_gk = new List<Texture2D> (); 		// GK体部分。キャラがす石者によって違います

	public static void DisposeInstance()
	{
		// Drops the stored instance together with its lists and texture references.
		_instance = null;
	}

	public void AddCharaTexture( int chara_id, bool scout_flg, int atari_level, bool gk_flg )
	{
		ProductionOneData oneData = new ProductionOneData ();
		oneData._charaId = chara_id;
		oneData._gk_flgs = gk_flg;
		oneData._scout_flg = scout_flg;
		oneData._atariLevel = atari_level;

		if( scout_flg ) _scout_num ++;

		_productionList.Add( oneData );
	}

	// 演出時に使うテクスチャの読み込み
	public void LoadTexture()
	{
		for( int i = 0 ; i < _productionList.Count; i ++ )
		{
			int cid = _productionList[ i ]._charaId;
			Texture2D texture = SpriteManager.SetSprite( Resource.GetPath( Resource.Type.CharaExtra, Resource.Kind.Head, cid  ), 0 ).texture;
			// The index is taken before the Add, so it points at the face texture added on the
			// next line.
			_productionList[ i ]._faceIndex = _tex_fase.Count;

			_tex_fase.Add( texture );
		}

		// Loads every Texture under the Resources folder "ScoutSSP/Texture".
		_ssp_texture = Resources.LoadAll<Texture>( "ScoutSSP/Texture" );

		// The first argument, 1 here and 2 below, selects what fills _tex_body versus
		// _tex_body_gk.
		Texture2D up_body = Singleton<GameLib.GameAssetMgr>.GetInstance().Load2_chara_uniform2<Texture2D>( 1, "uniform_00" );
		Texture2D under_body = Singleton<GameLib.GameAssetMgr>.GetInstance().Load2_chara_uniform2<Texture2D>( 1, "uniform_01" );
		_tex_body.Add( up_body );
		_tex_body.Add( under_body );

		// GK
		Texture2D up_body_gk = Singleton<GameLib.GameAssetMgr>.GetInstance().Load2_chara_uniform2<Texture2D>( 2, "uniform_00" );
		Texture2D under_body_gk = Singleton<GameLib.GameAssetMgr>.GetInstance().Load2_chara_uniform2<Texture2D>( 2, "uniform_01" );
		_tex_body_gk.Add( up_body_gk );
		_tex_body_gk.Add( under_body_gk );
	}
		
	/// <summary>
	/// 最後の新しい取得.
	/// </summary>
	public bool FinishScout()
	{
		// Example: with three scout-flagged entries, this is true once _scout_cnt reaches 2. With
		// none, it is true immediately, since -1 <= 0.
		return _scout_num - 1 <= _scout_cnt;
	}

	// 現在、取得しているキャラデータ
	List<ScoutResultData.ScoutCharaData> GetGetList()
	{
		GameMgr mgr = GameMgr.GetInstance();
		List<ScoutResultData.ScoutCharaData> getList = mgr.ScoutResultData._getList;
		return getList;
	}

	ProductionOneData GetProductionOneData( int scoutCnt )
	{
		// Throws if the cursor is past the end of the result list. When several entries share a
		// character id, the first registered entry is returned, and null is returned when none
		// matches.
		ScoutResultData.ScoutCharaData chara = GetGetList()[scoutCnt];
		for( int i = 0 ; i < _productionList.Count; i++ )
		{
			if( chara.CharaId == _productionList[ i ]._charaId ) return _productionList[ i ];
		}
		return null;
	}

	public Texture2D GetNowCharaTexFase()
	{
		ProductionOneData oneData = GetProductionOneData( _scout_cnt ); 
		return _tex_fase[ oneData._faceIndex ];
	}

	public Texture2D GetNowCharaTexBody( int type )
	{
		ProductionOneData oneData = GetProductionOneData( _scout_cnt );
		bool isGK = oneData._gk_flgs;
		if( isGK ) return _tex_body_gk[ type ];
		else return _tex_body[ type ];
	}

	public bool IsNowCharaAtari()
	{
		
		ProductionOneData oneData = GetProductionOneData( _scout_cnt ); 
		if( oneData._atariLevel > 0 )
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public int GetNowAtariLv()
	{
		// Scans the whole list rather than the cursor. It returns 1 if any scout-flagged entry has
		// a level above 0, otherwise 0.
		for ( int i = 0; i < _productionList.Count; ++i)
		{
			if ( _productionList[i]._atariLevel > 0 && _productionList[i]._scout_flg )
			{
				return 1; // ただのあたり
			} 
		}
		return 0;
	}

	public int GetAtariNum()
	{
		int num = 0;
		
		for ( int i = 0; i < _productionList.Count; ++i)
		{
			if ( _productionList[i]._atariLevel > 0 )
			{
				++num;
			}
		}
		return num;
	}

	public void NextScout()
	{
		_scout_cnt ++;
	}

	public void ResetScoutCnt()
	{
		_scout_cnt = 0;
	}

	public bool GetIsAtari( int index )
	{
		// Indexes _productionList in registration order, unlike the cursor-based getters, which go
		// through the result list.
		if ( _productionList[index]._atariLevel > 0 )
		{
			return true;
        }
		return false;
	}

	public Texture2D GetBodyTexture( int index, int type )
	{
		bool isGK = _productionList[index]._gk_flgs;
		if ( isGK ) {
			return _tex_body_gk[ type ];
		} else {
			return _tex_body[ type ];
		}
	}

	public void Clear()
	{
		// Only the face textures are cleared; body textures, entries and counters stay.
		_tex_fase.Clear();
	}

	public bool IsAtariRandom()
	{
		// Range(0, 100) with ints yields 0 to 99, so only 81 to 99 pass: 19 of 100 values.
		return (int)( UnityEngine.Random.Range( 0, 100 ) ) > 80;
	}

	private class ProductionOneData
	{
		public int _charaId;
		public bool _gk_flgs;
		public bool _scout_flg;	// 当たり背景とはずれ背景のどちらを表示するかのフラグ。
								// プロダクション最後の演出は別途フラグを用意

		public int _atariLevel;	// 当たり度 1 the Defaultの当たり、2 継承、3 フェス限。

		public int _faceIndex;	// 顔たちの_tex_faceを指し示すIndex
	}

	public enum SCOUT_RARITY
	{
		NONE = 0,
		LOW = 1,
		MID = 2,
		HIGH = 3
	}

}
