/*
 * Shows an item sprite whose position, scale, rotation and colour follow a TransUnit2D. Update
 * copies those values to the transform and renderer every frame while _trans_active is set.
 */
using UnityEngine;

public class AdvItem : MonoBehaviour
{
	public	TransUnit2D	_trans			= null;

	[SerializeField]
	bool		_trans_active	= true;

	public void Init(int a_item_id, Sprite a_sprite)
	{
		// An id of -1 clears the sprite whatever a_sprite holds.
		if (a_item_id == -1)
		{
			(base.GetComponent<Renderer>() as SpriteRenderer).sprite = null;
		}
		else
		{
			(base.GetComponent<Renderer>() as SpriteRenderer).sprite = a_sprite;
		}
	}

	void Awake()
	{
		// When none is assigned, one is added and seeded from the current x and y so the first
		// Update keeps the object in place.
		if (_trans == null)
		{
			this.gameObject.AddComponent<TransUnit2D>();
			_trans = this.gameObject.GetComponent<TransUnit2D>();
			_trans.SetPos(this.gameObject.transform.position.x, this.gameObject.transform.position.y);
			_trans.SetScale(Vector2.one);
			_trans.SetRotate(Vector3.zero);
			_trans.SetColor(Color.white);
		}
	}
	void Start()
	{
	}

	void Update()
	{
		if (_trans_active)
		{
			this.gameObject.transform.position = _trans.GetPos(this.gameObject);
			this.gameObject.transform.localScale = _trans.GetScale(this.gameObject);
			this.gameObject.transform.eulerAngles = _trans.GetRotate(this.gameObject);
			(base.GetComponent<Renderer>() as SpriteRenderer).color = _trans.GetColor(this.gameObject);
		}
	}
}
