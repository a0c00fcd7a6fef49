/*
 * Watches the default socket for the OnNewLogin event while broadcasts are enabled. When that
 * event arrives, the handler unsubscribes itself, closes every panel and shows a message whose OK
 * button quits the application.
 */
using BestHTTP.SocketIO.Events;
using Constants;
using UnityEngine;
using UnityEngine.Events;


public class GlobalBroadcastManager : MonoBehaviour
{
    public static GlobalBroadcastManager Instance;
    public bool isBroadcastEnable = false;

    void Awake()
    {
        Instance = this;
    }

    public void EnableBroadcasts()
    {
        isBroadcastEnable = true;
        APIManager.Instance.defaultSocket.On(Events.OnNewLogin, OnNewLoginReceived);
    }

    public void DisableBroadcasts()
    {
        isBroadcastEnable = false;
        // Off receives the same method group used in On; delegates built from one method on one
        // instance compare equal, so the matching handler is removed.
        APIManager.Instance.defaultSocket.Off(Events.OnNewLogin, OnNewLoginReceived);
    }

    private void OnNewLoginReceived(BestHTTP.SocketIO.Socket socket, BestHTTP.SocketIO.Packet packet, params object[] arg)
    {
        print("OnNewLoginReceived: " + packet.ToString());
        DisableBroadcasts();
        UIManager.Instance.DisableAllPanel();
        UIManager.Instance.DisplayMessagePanel("Same user logged in from another device.", () =>
        {
            Application.Quit();
        });
    }
}
