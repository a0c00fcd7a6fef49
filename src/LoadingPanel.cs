/*
 * Runs the startup loading screen. A five-second progress bar fills while two HTTP calls run one
 * after the other: first an IP lookup, then a precheck. The login panel opens only when the bar is
 * full and both callbacks have set their flags. A precheck result of update or blocked shows a
 * message whose button opens the store link or quits the app, and the loading screen keeps
 * waiting.
 */
using BestHTTP;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : MonoBehaviour
{
    public Image imgLoadingBarFill;
    public Text txtLoadingValue;
    /// <summary>
    /// Set after the IP lookup callback runs, whether or not the lookup succeeded.
    /// </summary>
    private bool APICallbackBool;
    /// <summary>
    /// Set only when the precheck reports success.
    /// </summary>
    private bool APIPreCheckCallbackBool;

    void Start()
    {
        CallIpAddressAPI();
    }

    void OnEnable() {
        StartCoroutine(DisplayLoadingBar(5));
    }

    private void CallIpAddressAPI() {
        APIManager.Instance.GetIPAPI((HTTPRequest request, HTTPResponse response) =>
        {
            print("GetIPAPI: " + response.DataAsText);
            IpAPICallResponse apiCallResponse = JsonUtility.FromJson<IpAPICallResponse>(response.DataAsText);
            if (apiCallResponse.status == "success") {
                UserManager.Instance.IpAddress = apiCallResponse.query;
                UserManager.Instance.Latitude = apiCallResponse.lat;
                UserManager.Instance.Longitude = apiCallResponse.lon;
            } else {
            }
            // The precheck starts only after the IP response arrives, so the two calls always run
            // in order.
            CallPreCheckAPI();
            this.APICallbackBool = true;
        });
    }

    private void CallPreCheckAPI() {
        APIManager.Instance.PreCheckAPI((HTTPRequest request, HTTPResponse response) => {
            print("PreCheckAPI: " + response.DataAsText);
            PreCheckAPICallResponse preCheckAPICall = JsonUtility.FromJson<PreCheckAPICallResponse>(response.DataAsText);
            if (preCheckAPICall.status == Constants.Status.Success) {
                APIPreCheckCallbackBool = true;
            }
            else if (preCheckAPICall.result.type == PreCheckAPITypes.update.ToString()) {
                UIManager.Instance.DisplayCustomMessagePanel(preCheckAPICall.message, () => {
                    Application.OpenURL(preCheckAPICall.result.android);
                });
            }
            else if (preCheckAPICall.result.type == PreCheckAPITypes.blocked.ToString()) {
                UIManager.Instance.DisplayCustomMessagePanel(preCheckAPICall.message, () => {
                    Application.Quit();
                });
            }
            
        });
    }

    private IEnumerator DisplayLoadingBar(float time)
    {
        float i = 0.0f;
        while (i < 1.0f)
        {
            // Each frame adds deltaTime divided by time. With time 5 at 60 fps, i grows by about
            // 0.0033 per frame and reaches 1 after about 300 frames.
            i += Time.deltaTime / time;
            imgLoadingBarFill.fillAmount = Mathf.Lerp(0.0f, 1.0f, i);
            txtLoadingValue.text = "Loading " + (int)(Mathf.Lerp(0.0f, 1.0f, i) * 100) + " %";
            yield return 0;
        }

        // Polled every half second; if the precheck never succeeds, the login panel never opens.
        while (this.APICallbackBool == false || this.APIPreCheckCallbackBool == false) {
            yield return new WaitForSeconds(0.5f);
        }
        MyExtension.Open(UIManager.Instance.loginPanel);
    }
}
