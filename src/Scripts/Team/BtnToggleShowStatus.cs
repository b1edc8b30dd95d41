/*
 * Toggle button that shows one of five status overlays and logs, then forwards, the base button
 * events.
 */
using UnityEngine;

namespace Team
{
    /// <summary>
    /// ステータス表示トグルボタン
    /// </summary>
    public class BtnToggleShowStatus : ButtonAction
    {
        [SerializeField]
        private GameObject _ratity;
        [SerializeField]
        private GameObject _power;
        [SerializeField]
        private GameObject _speed;
        [SerializeField]
        private GameObject _technic;
        [SerializeField]
        private GameObject _sense;
        private int _status_max = 5;  

        public void SetShowStatus(int type)
        {
            // The array order fixes the mapping: 0 _ratity, 1 _power, 2 _speed, 3 _technic, 4
            // _sense. A type outside 0–4 hides all five.
            GameObject[] status = new GameObject[] { _ratity, _power, _speed, _technic, _sense };
            // _status_max must not exceed the array's five entries.
            for(int now = 0; now < _status_max; ++ now)
            {
                if (type == now)
                {
                    status[now].SetActive(true);
                }
                else
                {
                   status[now].SetActive(false);
                }
            }
        }


        public override void Action()
        {
            Common.Log("Action() ----------------------------------------------------");

            base.Action();
        }

        public override void OnMouseDown()
        {
            Common.Log("OnMouseDown() ----------------------------------------------------");

            base.OnMouseDown();
        }

        public override void OnMouseUp()
        {
            Common.Log("OnMouseUp() ----------------------------------------------------");

            base.OnMouseUp();
        }

        public override void OnMouseDrag()
        {
            base.OnMouseDrag();
        }
	
	    /// <summary>
	    /// These methods hide the base lifecycle methods by name and call them, so the base Awake,
	    /// Start and Update still run.
	    /// </summary>
	    void Awake () 
        {
            base.Awake();
        }

        void Start() 
        {
            base.Start();
        }

        void Update() 
        {
            base.Update();
        }
    }
}
