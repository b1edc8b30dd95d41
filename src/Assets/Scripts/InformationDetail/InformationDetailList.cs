/*
 * A detail row component whose fields are set right after Instantiate. Start reads those fields
 * only once. It puts the text on two labels, colours them and, depending on the transition, shows
 * either the button label or the plain one and wires the button to load a scene or open a URL. It
 * then loads the image sprite and wires the same button for image rows.
 */
using UnityEngine;

namespace InformationDetail
{
    public class InformationDetailList : MonoBehaviour
    {
		[SerializeField]
		public TextUnit _detail_title;

		[SerializeField]
		public SpriteRenderer _detail_img;
 
		[SerializeField]
		public TextUnit _detail_text;

		[SerializeField]
		public ButtonAction _detail_banner_s;

		[SerializeField]
		public TextUnit _detail_text_no_button;


        /// <summary>
        /// Start treats the empty string as meaning "not set" for each of these fields.
        /// </summary>
        public string _detail = string.Empty;
        public string _img = string.Empty;
        public string _color = string.Empty;
        public string _transition = string.Empty;
        public int _outside_flg;

		void Start()
		{


            if (_detail != string.Empty)
            {
    			_detail_text.SetText(_detail);
                _detail_text_no_button.SetText(_detail);

                // All transition handling for text rows sits inside this block. A text row with an
                // empty _color therefore gets no button wiring, and both labels keep their prefab
                // active state.
                if (_color != string.Empty)
                {
                    // Only the ten listed names change the colour. Any other string leaves the
                    // prefab colours.
                    if (_color == "black")
                    {
                        _detail_text.SetColor(Color.black);
                        _detail_text_no_button.SetColor(Color.black);

                    }
                    else if (_color == "blue")
                    {
                        _detail_text.SetColor(Color.blue);
                        _detail_text_no_button.SetColor(Color.blue);
                    }
                    else if (_color == "cyan")
                    {
                        _detail_text.SetColor(Color.cyan);
                        _detail_text_no_button.SetColor(Color.cyan);
                    }
                    else if (_color == "gray")
                    {
                        _detail_text.SetColor(Color.gray);
                        _detail_text_no_button.SetColor(Color.gray);
                    }
                    else if (_color == "green")
                    {
                        _detail_text.SetColor(Color.green);
                        _detail_text_no_button.SetColor(Color.green);
                    }
                    else if (_color == "grey")
                    {
                        _detail_text.SetColor(Color.grey);
                        _detail_text_no_button.SetColor(Color.grey);
                    }
                    else if (_color == "magenta")
                    {
                        _detail_text.SetColor(Color.magenta);
                        _detail_text_no_button.SetColor(Color.magenta);
                    }
                    else if (_color == "red")
                    {
                        _detail_text.SetColor(Color.red);
                        _detail_text_no_button.SetColor(Color.red);
                    }
                    else if (_color == "white")
                    {
                        _detail_text.SetColor(Color.white);
                        _detail_text_no_button.SetColor(Color.white);
                    }
                    else if (_color == "yellow")
                    {
                        _detail_text.SetColor(Color.yellow);
                        _detail_text_no_button.SetColor(Color.yellow);
                    }

                    // The button is disabled and shrunk no further, and the plain label takes the
                    // place of the button label.
                    if (_transition == string.Empty || _transition == " ")
                    {
                        //Colorとしては存在しているので、ボタンだけ殺しておく
                        _detail_banner_s._invalid_flg = true;
                        _detail_banner_s._scale_flg = false;
                        _detail_banner_s.SetActive(false);
                        _detail_text.gameObject.SetActive(false);
                        _detail_text_no_button.gameObject.SetActive(true);
                    }
                    else if (_transition != string.Empty && _transition!=" "&& _outside_flg ==0)
                    {
                        _detail_text.gameObject.SetActive(true);
                        _detail_text_no_button.gameObject.SetActive(false);
                
                        _detail_banner_s.SetActionFunction(() =>
                        {
                            SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel(_transition, 0.2f, -0.2f);
                        });
                    }
                    else if (_transition != string.Empty && _transition != " " && _outside_flg == 1)
                    {
                        _detail_text.gameObject.SetActive(true);
                        _detail_text_no_button.gameObject.SetActive(false);
                
                        _detail_banner_s.SetActionFunction(() =>
                        {

                            Application.OpenURL(_transition);
                            
                        });
                    }


                }


            }

		    // The image row takes its sprite from SpriteManager, looked up by the _img string. The
		    // button action uses the same choice between 0 and 1, with the transition checked only
		    // against the empty string.
		    if (_img != string.Empty)
		    {
                var nowURL = _img;
                if (nowURL != string.Empty)
                {
                    _detail_img.sprite = SpriteManager.SetSprite(nowURL);
                        if (_transition != string.Empty && _outside_flg ==0)
                        {
                            _detail_banner_s.SetActionFunction(() =>
                                    {
                                        SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel(_transition, 0.2f, -0.2f);
                            
                                    });
                        }
                        else if (_transition != string.Empty && _outside_flg == 1)
                        {

                            _detail_banner_s.SetActionFunction(() =>
                            {

                                Application.OpenURL(_transition);
                            
                            });
                        }
                }
		    }
		}
		
		void Update()
		{
		
		}
		

	}

}
