/*
 * Surrounds a rect with four box colliders covering the rest of the 11.38 x 6.4 virtual screen, so
 * only the rect stays open. The colliders are added once and then resized on each call.
 */
using UnityEngine;

public class OutSideCollider : MonoBehaviour 
{
	private const float VIRTUAL_SCREEN_H = 640 / 100f;
	private const float VIRTUAL_SCREEN_W = 1138 / 100f;
	
	private BoxCollider2D[] _colliders = new BoxCollider2D[4];

	public void SetupWithRect(Rect rect)
	{
		if(_colliders[0] == null)
		{
			_colliders[0] = this.gameObject.AddComponent<BoxCollider2D>();
			_colliders[1] = this.gameObject.AddComponent<BoxCollider2D>();
			_colliders[2] = this.gameObject.AddComponent<BoxCollider2D>();
			_colliders[3] = this.gameObject.AddComponent<BoxCollider2D>();
		}
		
		float offsetX = 0f;
		float offsetY = 0f;
		float sizeW = VIRTUAL_SCREEN_W;			
		// Top strip, running from rect.yMax to the top edge. For example, yMax 1 gives a height of
		// 3.2 - 1 = 2.2 and an offset of 3.2 - 1.1 = 2.1.
		float sizeH = VIRTUAL_SCREEN_H/2f - rect.yMax;
		offsetY = VIRTUAL_SCREEN_H/2f - sizeH/2f;
		_colliders[0].size = new Vector2(sizeW, sizeH);
		_colliders[0].offset = new Vector2(offsetX, offsetY);
		
		offsetX = 0f;
		sizeW = VIRTUAL_SCREEN_W;
		sizeH = rect.yMin - (-VIRTUAL_SCREEN_H/2f);
						offsetY = -VIRTUAL_SCREEN_H/2f + sizeH/2f;
		_colliders[1].size = new Vector2(sizeW, sizeH);
		_colliders[1].offset = new Vector2(offsetX, offsetY);
		
		// The left and right strips use the full screen height, so they overlap the top and bottom
		// strips at the corners.
		sizeW = rect.xMin - (-VIRTUAL_SCREEN_W/2f);
						offsetX = -VIRTUAL_SCREEN_W/2f + sizeW/2f;
		offsetY = 0f;
		sizeH = VIRTUAL_SCREEN_H;
		_colliders[2].size = new Vector2(sizeW, sizeH);
		_colliders[2].offset = new Vector2(offsetX, offsetY);
		
		sizeW = VIRTUAL_SCREEN_W/2f - rect.xMax;
		offsetX = VIRTUAL_SCREEN_W/2f - sizeW/2f;
		offsetY = 0f;
		sizeH = VIRTUAL_SCREEN_H;
		_colliders[3].size = new Vector2(sizeW, sizeH);
		_colliders[3].offset = new Vector2(offsetX, offsetY);
		
		
	}
}
