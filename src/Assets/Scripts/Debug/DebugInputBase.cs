using UnityEngine;
using DebugCom;

/// <summary>
/// Base for the debug widgets. The page sets its position through setX and setY, and its default
/// size is 550x130, which subclasses may override.
/// </summary>
public class DebugInputBase : MonoBehaviour {

	protected int				_x = 0;		
	protected int				_y = 0;

	public void setX(int x) {
		_x = x;
	}

	public void setY(int y) {
		_y = y;
	}

	// Use this for initialization
	void Start ()
	{	
	}
		
	// Update is called once per frame
	void Update ()
	{
	}

	[System.Serializable]
	// Web側へ渡すハードのコードの名前とハードコードしている値
	protected struct DebugConstParam
	{
		public string key;
		public string param;
	}

	public virtual int getWidth(){
		return 550;
	}

	public virtual int getHeight(){
		return 130;
	}
}
