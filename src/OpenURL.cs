/*
 * Opens web pages through Application.OpenURL. Each of the three Show methods stores the given URL
 * in selectedUrl and opens it at once. Pausing the application cancels any pending invoke of
 * WebCall.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour 
{

    public string facebookWebURL;
    public string twitterWebURL;
    public string instagramWebURL;

    private string selectedUrl = "";
    
    public void ShowFacebookPage(string url)
    {
        selectedUrl = url;
        Application.OpenURL(selectedUrl);
    }

    public void ShowTwitterPage(string url)
    {
        selectedUrl = url;
        Application.OpenURL(selectedUrl);
    }

    public void ShowInstagramPage(string url)
    {
        selectedUrl = url;
        Application.OpenURL(selectedUrl);
    }

    private void WebCall()
    {

        Application.OpenURL(selectedUrl);
        
    }

    private void OnApplicationPause(bool pauseStatus)
    {

        CancelInvoke("WebCall");

    }
}
