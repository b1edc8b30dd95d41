using UnityEngine;

namespace Team
{
    /// <summary>
    /// Switches the lower right area between a navigation panel and a character detail panel,
    /// keeping exactly one of the two active. Init and ShowRightUnderNavi produce the same
    /// navigation state.
    /// </summary>
    public class TeamRightDetail : MonoBehaviour
    {
        [SerializeField]
        GameObject _under_navi;
        [SerializeField]
        GameObject _under_chara;

        public void Init()
        {
            _under_navi.SetActive(true);
            _under_chara.SetActive(false);
        }

        public void ShowRightUnderCharaDetail(StdChara.CharaDataEx chara_data)
        {
            _under_chara.SetActive(true);
            _under_navi.SetActive(false);

            // The detail object must carry a TeamCharaDetail, which receives the data as passed.
            TeamCharaDetail team_chara_detail = _under_chara.GetComponent<TeamCharaDetail>();
            team_chara_detail.SetCharaDetail(chara_data);
        }

        public void ShowRightUnderNavi()
        {
            _under_navi.SetActive(true);
            _under_chara.SetActive(false);
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
