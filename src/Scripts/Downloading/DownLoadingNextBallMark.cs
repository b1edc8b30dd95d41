/*
 * Shows the next three ball types as a queue fed by DownloadingManager.getNextBallType.
 * initBallSet fills all three slots. getNextBalltype returns the front type, moves the other two
 * forward and fills the last slot with a new type.
 */
using UnityEngine;

namespace Downloading {
public class DownLoadingNextBallMark : MonoBehaviour {
	[SerializeField] private DownLoadingNextBallSymbol _next_ball_1;
	[SerializeField] private DownLoadingNextBallSymbol _next_ball_2;
	[SerializeField] private DownLoadingNextBallSymbol _next_ball_3;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	//アップ開始時にボール3つ分の情報取得
	public void initBallSet()
	{
		int _b_1 = DownloadingManager.Instance.getNextBallType();
		int _b_2 = DownloadingManager.Instance.getNextBallType();
		int _b_3 = DownloadingManager.Instance.getNextBallType();
		
		_next_ball_1.init();
		_next_ball_2.init();
		_next_ball_3.init();
		
		_next_ball_1.setBallsymbol(_b_1);
		_next_ball_2.setBallsymbol(_b_2);
		_next_ball_3.setBallsymbol(_b_3);
		
		return;
	}
	
	//ゲーム開始時にすでにボールが出現しているので、次のボールを取り出しておく
	public int getNextBalltype()
	{
		int _next_b = 0;
		_next_b = _next_ball_1.getBallType();
		
		// Example: slots 2, 5, 1 with a new type 3 return 2 and become 5, 1, 3.
		_next_ball_1.setBallsymbol( _next_ball_2.getBallType() );
		_next_ball_2.setBallsymbol( _next_ball_3.getBallType() );
		_next_ball_3.setBallsymbol( DownloadingManager.Instance.getNextBallType() );
		
		return _next_b;
	}
}
}
