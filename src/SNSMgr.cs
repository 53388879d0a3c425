/*
 * Opens the game's store page and two community pages, preferring the installed app for each page
 * and falling back to the web address otherwise. Each community call first asks the database
 * manager to update data and time.
 */
using UnityEngine;

public class SNSMgr : MonoBehaviour
{
    protected const string Bundle_NaverCafe = "com.nhn.android.navercafe";
    protected const string Bundle_FB = "com.facebook.katana";

    // Manager Component
    [Header ("Manager Component")]
    public ConnectDBMgr cmpConnectDBMgr;
    public TapChefPluginMgr cmpPluginMgr;

    public void OpenStoreItem ()
    {
        Application.OpenURL ("market://details?id=com.example.samplegame");
    }

    public void OpenCafe ()
    {
        cmpConnectDBMgr.UpdateDataAndTime ();

        // Decides between the app's own link scheme and the web page by checking whether the
        // bundle is installed.
        if (cmpPluginMgr.IsAppInstalled (Bundle_NaverCafe))
        {
            Application.OpenURL (string.Format ("navercafe://cafe?cafeUrl=samplegame&appId=com.naver.android.cafe"));
        }
        else
        {
            Application.OpenURL ("https://cafe.naver.com/samplegame");
        }
    }

    public void OpenFBPage ()
    {
        cmpConnectDBMgr.UpdateDataAndTime ();

        if (cmpPluginMgr.IsAppInstalled (Bundle_FB))
        {
            Application.OpenURL ("fb://page/PAGE_ID_PLACEHOLDER");
        }
        else
        {
            Application.OpenURL ("https://www.facebook.com/samplegame/");
        }
    }
}
