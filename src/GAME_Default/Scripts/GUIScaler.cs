using UnityEngine;

/// <summary>
/// GUIのrectに直接table書いてる場合以下のような命令文を
/// Rect buttonRect = new Rect(30, 20, 120, 30);  
/// 
/// GUIScalermanager.cs のIn Awakeで
/// _GUIScaler.Init(width, height, isPortrait);
/// をして
/// 
/// 以下のように変更して
/// Rect buttonRect = _GUIScaler.GetRect( 30 , 20 , 120 , 30 );
/// 
/// もしくはRectそのものを変えたいようならこっち
/// guiRect = _GUIScaler.GetRect( setX , setY , _windowWidth , _windowHight );
/// </summary>
public class GUIScaler : SingletonMonoBehaviour<GUIScaler>
{
	//====================================================
	// メンバ変数
	//====================================================
	
	/// <summary>
	/// スケールレート
	/// </summary>
    private float _scale;

	/// <summary>
	/// オフセット
	/// </summary>
    private Vector2 _offset;
	
	//====================================================
	// 基本メソッド
	//====================================================
	
	/// <summary>
	/// スケーリング情報をセットする
	/// </summary>
	/// <param name="fixWidth">設計サイズただし横の長さ</param>
	/// <param name="fixHeight">設計サイズただし縦の長さ</param>
	/// <param name="isPortrait">縦なのか</param>
	public void Init( int fixWidth = 640 , int fixHeight = 960 , bool isPortrait = false )
	{
        // Init must run before any GetRect or GetScaleRate call, because until then _scale is 0
        // and every rect collapses to size 0 at the origin. The screen size is read only here, so
        // a resolution change needs another Init.
        Calc( fixWidth , fixHeight , isPortrait );
    }
    	
	//====================================================
	// 計算
	//====================================================
	
	/// <summary>
	/// スケーリング情報を作る
	/// </summary>
	/// <param name="w">横のサイズ</param>
	/// <param name="h">縦のサイズ</param>
	/// <param name="portrait">縦か</param>
    private void Calc( int w , int h , bool portrait )
    {
        // In portrait the design width and height swap before the aspect is taken.
        float width = (float) ( portrait ? h : w );
        float height = (float) ( portrait ? w : h );
        float aspect = width / height;
        float aspect_display = (float) Screen.width/ (float) Screen.height;
        // For example, a 640x960 design (aspect 0.667) on a 1080x1920 screen (aspect 0.5625) gives
        // ratio 0.84375. Below 1 means the screen is narrower than the design.
        float ratio = aspect_display / aspect;

        Rect screen = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

		if( 1 > ratio )
		{
			screen.x = 0.0f;
            screen.width = 1.0f;
            // The design fills the width and the bars go top and bottom. With ratio 0.84375, y is
            // 0.078125 and _scale is 1080/640 = 1.6875, so 960 design pixels become 1620.
            screen.y = (1.0f - ratio) / 2.0f;
            screen.height = ratio;
            _scale = Screen.width / width;
        }
        else
        {
			// A wider screen gives ratio of 1 or more, which is inverted back to 1 or less so the
			// bars go left and right. Equal aspects give ratio 1 and no offset.
			ratio = 1.0f / ratio;
            screen.x = (1.0f - ratio) / 2.0f;
            screen.width = ratio;
            screen.y = 0.0f;
            screen.height = 1.0f;
			_scale = Screen.height / height;
        }

        // This converts the bar fraction to pixels, for example 0.078125 * 1920 = 150 per bar, and
        // 150 + 1620 + 150 = 1920.
        _offset.x = screen.x * Screen.width;
        _offset.y = screen.y * Screen.height;
    }

	/// <summary>
	/// 現在表示のスケールした場所座標を返す
	/// x,y,widthとheightからより変換
	/// </summary>
	/// <returns>現在表示のスケールした座標</returns>
	/// <param name="x">変更したいx</param>
	/// <param name="y">変更したいy</param>
	/// <param name="width">変更したいwidth</param>
	/// <param name="height">変更したいheight</param>
	public Rect GetRect( float x, float y, float width, float height )
    {
        Rect rect = new Rect( _offset.x + x * _scale , _offset.y + y * _scale , width * _scale , height * _scale );
        return rect;
    }
		
	/// <summary>
	/// 現在表示のスケールした場所座標を返す
	/// Rectから変換
	/// </summary>
	/// <returns>現在表示のスケールした座標</returns>
	/// <param name="rect">変更したいRect</param>
	public Rect GetRect( Rect rect )
    {
		return GetRect( rect.x , rect.y , rect.width , rect.height);
    }

	/// <summary>
	/// 現在表示のスケールした場所座標を返す
	/// x,y,widthとheightから半分の値で変換
	/// </summary>
	/// <returns>現在表示のスケールした座標</returns>
	/// <param name="x">変更したいx</param>
	/// <param name="y">変更したいy</param>
	/// <param name="width">変更したいwidth</param>
	/// <param name="height">変更したいheight</param>
	public Rect GetRectHalf( float x, float y, float width, float height )
   	{        
		// The offset is halved too, so the whole rect maps into half-resolution space, not just
		// its size.
		Rect rect = new Rect( (_offset.x + x * _scale) / 2 , (_offset.y + y * _scale) / 2 , width * _scale / 2 , height * _scale / 2 );
        return rect;
    }

	/// <summary>
	/// 現在表示のスケールした場所座標を返す
	/// Rectから半分の値で変換
	/// </summary>
	/// <returns>現在表示のスケールした座標</returns>
	/// <param name="rect">変更したいRect</param>
	public Rect GetRectHalf( Rect rect )
	{
		return GetRectHalf( rect.x , rect.y , rect.width , rect.height);
	}

	/// <summary>
	/// 現在表示のスケールレートを返す
	/// </summary>
	/// <returns>現在表示のスケールレート</returns>
	public float GetScaleRate()
	{
		return _scale;
	}

 	/// <summary>
	/// 改行を消す処理
	/// 文字列から改行を消す
	/// </summary>
	/// <param name="a_str">変換したい文字列</param>
	public string SetNoLineBreakString( string a_str )
	{
		// \r and \n are removed separately, which also strips \r\n pairs. A null a_str throws.
		return a_str.Replace( "\r" , string.Empty ).Replace( "\n" , string.Empty );
		
	}
}
