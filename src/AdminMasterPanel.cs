/*
 * Whenever enabled, opens a web view on the server's login page 100 units from the top; disabling
 * it or tapping close quits the application.
 */
using BestHTTP;
using UnityEngine;

public class AdminMasterPanel : MonoBehaviour
{
    public SampleWebView sampleWebView;
    public GameObject go;

    private void OnEnable()
    {
        sampleWebView.Url = Constants.ServerDetail.BaseURL + "/web-view/login";
        sampleWebView.TopDistance = 100;
        sampleWebView.StartWebViewFunction();
    }
    private void OnDisable()
    {
        OnCloseButtonTap();
    }

    public void OnCloseButtonTap()
    {
        Application.Quit();
    }
}
