/*
 * Places its debug controls in a two-column grid when it awakes and can show or hide all of them
 * together.
 */
using UnityEngine;

public class DebugPage : DebugInputButton
{
    [SerializeField]
    private DebugInputBase[] _debugInputAry;

    [SerializeField]
    private int _offset_x = 0;
    [SerializeField]
    private int _offset_y = 0;

    void Awake()
    {
        int y = 10;
        int x = 0;
        // Even indexes go in the left column and advance x by their width. Odd indexes go in the
        // right column, then reset x to 0 and move y down by their own height. For example, item 0
        // is at (0, 10), item 1 is at (w0, 10), and item 2 is at (0, 10 + h1), with the offsets
        // added to each.
        for (int i=0;i<_debugInputAry.Length;i++)
        {
            DebugInputBase debugInput = _debugInputAry[i];
            debugInput.setX(x + _offset_x);
            debugInput.setY(y + _offset_y);
            int mod = i % 2;
            if (mod == 0)
            {
                x += debugInput.getWidth();
            }else
            {
                x = 0;
                y += debugInput.getHeight();
            }
        }

    }

    public void Init()
    {
        
    }

    /// <summary>
    /// Only the listed controls are switched; the page's own object is left as it is.
    /// </summary>
    public void SetPageActive(bool act)
    {
        for (int i = 0; i < _debugInputAry.Length; i++)
        {
            _debugInputAry[i].gameObject.SetActive(act);
        }
    }
}
