/*
 * Holds the bench character slots, at most four: SetBenchMember rebuilds _bench_member from deck
 * data so that list index equals deck slot. SetMemberDetail and SetSelectCursor then address slots
 * by that index.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLib;
using static GameLib.StdChara;

namespace Team
{
    public class BenchMember : MonoBehaviour
    {
        [SerializeField] private List<GameObject> _bench_member;
        public const int BENCH_MAX = 4;

	    // デッキ０のキャラ情報設定
        public void SetBenchMember( List<int> deck_data )
        {
            // Clearing first keeps list indices aligned with deck positions; entries past
            // BENCH_MAX are dropped, so six ids fill only member1 to member4.
            _bench_member.Clear();
	        for( int now = 0 , now_max = deck_data.Count ; now < now_max ; ++ now )
	        {
		        if( now >= BENCH_MAX )
		        {
			        break;
		        }

                // Children must be named member1, member2 and so on; a missing child makes
                // FindChild return null and .gameObject throw.
                GameObject a_member = transform.FindChild("member" + (now + 1)).gameObject;
		        // An id of -1 or less marks an empty slot, which stays in the list for indexing
		        // but is not initialised.
		        if( deck_data[now] <= -1 )
		        {
                    _bench_member.Add(a_member);
			        continue;
		        }

                TeamCharaUnit a_member_script = a_member.GetComponent<TeamCharaUnit>();
		        
                int user_charaid = deck_data[now];
                CharaDataEx chara_data_ex = GameLib.GameMgr.GetInstance().GetCharaData( user_charaid );
		        // An id with no character data passes chara id -1 to Init.
		        int chara_id = ( chara_data_ex != null ) ? chara_data_ex._chara_id : -1;

                a_member_script.Init(chara_id, "Default", "front", 50, now, true);

                _bench_member.Add(a_member_script.gameObject);
	        }

	    }
	    
        // 詳細画面にセットする
        public void SetMemberDetail(CharaDataEx chara_data, int deck_num)
        {
            // deck_num must be below the number of slots SetBenchMember filled.
            GameObject a_member = _bench_member[deck_num];
            TeamCharaUnit a_member_script = a_member.GetComponent<TeamCharaUnit>();

            a_member_script.UpdateIcon(chara_data,true);
        }

        // 選択カーソル表示
        public void SetSelectCursor( int select_num = -1　, bool is_bench = true,int mode = 0 )
        {
            // Stops at the filled slot count; the default select_num of -1 turns every cursor off.
            for (int now = 0, now_max = BENCH_MAX; now < now_max; ++now)
            {
                if (now >= BENCH_MAX)
                {
                    break;
                }

                if (_bench_member.Count <= now)
                {
                    break;
                }
                TeamCharaUnit a_unit = _bench_member[now].GetComponent<TeamCharaUnit>();
                if (select_num == now)
                {
                    a_unit.SetCursor(true);
                }
                else
                {
                    a_unit.SetCursor(false);
                }
            }

        }

	    // Use this for initialization
	    void Start () 
        {
	    }
	
	    // Update is called once per frame
	    void Update () 
        {
	    }
	
	
	
    }
}
