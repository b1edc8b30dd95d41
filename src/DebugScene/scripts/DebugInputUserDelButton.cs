/*
 * Draws a label and a "go" button in the debug screen's immediate-mode GUI; pressing the button
 * sends a GET request for the current user to the configured server path, and when the request
 * finishes it deletes the local save file and clears the user data.
 */
using UnityEngine;

public class DebugInputUserDelButton : DebugInputBase
{
    [SerializeField]
    private DebugInputBase.DebugConstParam[] _constParam;

    [SerializeField]
    private string _labelText = string.Empty;
    [SerializeField]
    private int _labelLabelWidth = 200;

    [SerializeField]
    private string _url = "web/test/user_del.php";


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        //ラベル表示
        GUIStyle style = new GUIStyle();
        style.fontSize = (int)(40 * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());
        style.normal.textColor = Color.white;
        int x = 0;
        int y = _y;
        // The label is placed at x = 0 rather than at the inherited _x, so only the row offset _y
        // from the page layout moves it.
        Rect position = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x, y + 2, _labelLabelWidth, 30);
        GUI.Label(position, _labelText, style);
        x += _labelLabelWidth;

        int button_width = 120;
        // The button starts 30 units to the right of the label. With the default width of 200, it
        // sits at x = 230.
        Rect position1 = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x + 30, y, button_width, 120);
        if (GUI.Button(position1, "go"))
        {
            // With an empty _url no request is made, and the press is only logged.
            if (!string.IsNullOrEmpty(_url))
            {
                string url = _url;
                // The user id is appended as a query parameter, so the server path in _url must
                // accept user_id.
                url = Common.AddURLGetQuery(url, "user_id=" + UserData.GetUserId());

                HttpSimple http_simple = new HttpSimple(this, Common.GetWebServerURL(url));
                http_simple.Timeout = 200.0f;
                // The callback does not inspect the response before it deletes anything. The save
                // file and the user data are removed once OnDone fires, after the response has
                // been logged.
                http_simple.OnDone = (WWW www) =>
                {
                    Common.Log(www);

                    // save_file.
                    string file_path = Common.GetLocalFilePath("user_data.dat");
                    System.IO.File.Delete(file_path);

                    // user_file
                    UserData.DeleteUserData();
                };
                http_simple.Request();
            }
            else
            {
                Common.Log2("btn press");
            }
        }
    }
}
