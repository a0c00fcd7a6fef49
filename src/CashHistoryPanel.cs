/*
 * Shows the player's cash history in a web view opened on enable from a server page built from the
 * base URL and player id, and closes the view whenever the panel is disabled or closed.
 */
using UnityEngine;

public class CashHistoryPanel : MonoBehaviour
{
    #region UNITY API
    public SampleWebView sampleWebView;
    public GameObject go;

    private void OnEnable()
    {
        sampleWebView.Url = Constants.ServerDetail.BaseURL + "/game/cashHistory/" + UserManager.Instance.PlayerId;
        sampleWebView.TopDistance = 100;
        sampleWebView.StartWebViewFunction();
    }

    private void OnDisable()
    {
        OnCloseButtonTap();
    }
    #endregion


    #region UI
    public void OnCloseButtonTap()
    {
        sampleWebView.CloseWebView();
        this.Close();
    }
    #endregion
}
