/*
 * Makes the navigation character react to a tap. Start fills four lines of dialogue, and a tap on
 * an object with a NaviChara picks one line at random, gives the character a random face and shows
 * the line.
 */
using UnityEngine;
using System;
namespace OwnerRoom
{
  public class CharaMessage : MonoBehaviour
  {
    private string[] _chara_message_list;
    private int _rnd_index;
    private string[] _chara_face_list;
    private string _chara_tmp_message = string.Empty;

    // Use this for initialization
    void Start()
    {
      _chara_message_list = new string[4];
      _chara_message_list[0] = "在聯盟戰中把對手給\n痛打一頓吧！";
      _chara_message_list[1] = "嗯！\n有時也該經營一下\n如何！";
      _chara_message_list[2] = "真無聊！\n去看看選手的特訓吧\n～！";
      _chara_message_list[3] = "對手也變強了啊\n～！透過挖角補強選手\n吧！";

      _chara_face_list = new string[4];
      _chara_face_list[ 0 ] = "1";
      _chara_face_list[ 1 ] = "2";
      _chara_face_list[ 2 ] = "3";
      _chara_face_list[ 3 ] = "4";

      
    }

    private void OnMouseUpAsButton()
    {
      NaviChara tmp_chara_int = GetComponent<NaviChara>();

      if(tmp_chara_int != null)
      {
        int tmp = System.Environment.TickCount;
        System.Random rnd = new System.Random(tmp);
        // Next(4) yields 0 to 3, one index for each line filled in Start.
        _rnd_index = rnd.Next(4);

        _chara_tmp_message = _chara_message_list[_rnd_index];

        // The integer Range excludes its maximum, so the face id is "1" to "9".
        tmp_chara_int._chara.InitFace(UnityEngine.Random.Range(1,10).ToString());
        tmp_chara_int._msg.SetMessage( _chara_tmp_message );
      }
    }

  }
}
