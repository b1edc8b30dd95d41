/*
 * Opens a web page in a web view laid over the camera's viewport, and hides it on request. Each
 * open resolves the URL, replaces any earlier web view object, loads the page, then sets margins
 * from the camera and screen sizes.
 */
using UnityEngine;
using UnityEngine.UI;

public class WebView : MonoBehaviour
{
    string _file_path;    //接続URL

    WebViewObject webViewObject;  //webViewObject

    //　ウィンドウの位置調整用
    [SerializeField] int _addMargin;
    [SerializeField] int _marginVertical = 50;
    [SerializeField] int _marginHorizontal = 150;

    //webViewオブジェクト起動
    public void OpenWebPageWindow(string url)
    {
        //外部リンクサイトかStorageかどうかの判断
        if (url.Substring(0, 3) != "htt")
        {
            // A URL not starting with "htt" is treated as a relative path on the request domain.
            _file_path = Common.RequestDomainPage + url;
        }
        else
        {
            _file_path = url;
        }

        if (webViewObject != null)
        {
            // Destroying the previous object keeps only one web view alive.
            Destroy(webViewObject.gameObject);
        }
        webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
        webViewObject.Init(null);

        int _cameraWidth = Camera.main.pixelWidth;
        int _cameraHeight = Camera.main.pixelHeight;
        int _screenWidth = Screen.width;
        int _screenHeight = Screen.height;

        // Integer division runs first, e.g. screen 1920, camera 1600: 320/2=160, plus
        // 1600*0.035=56, giving 216.
        int left = (int)((_screenWidth - _cameraWidth) / 2 + _cameraWidth * 0.035);
        int right = (int)((_screenWidth - _cameraWidth) / 2 + _cameraWidth * 0.093);
        int top = (int)((_screenHeight - _cameraHeight) / 2 + _cameraHeight * 0.035);
        int bottom = (int)((_screenHeight - _cameraHeight) / 2 + _cameraHeight * 0.035);

        webViewObject.LoadURL(_file_path);

        if (_addMargin != 0)
        {
            // _addMargin is a percentage of camera height, e.g. 10 at height 1000 adds 100 pixels
            // to the bottom margin.
            int marginVertical = (int)((_cameraHeight) * (_addMargin / 100f));
            webViewObject.SetMargins(left, top, right, bottom + marginVertical);
        }
        else
        {
            webViewObject.SetMargins(left, top, right, bottom);
        }

        webViewObject.SetVisibility(true);
    }

    void Start()
    {

    }

    public void CloseWebView() {
        // This only hides the view; the next open destroys it.
        webViewObject.SetVisibility(false);
    }
}
