/*
 * Lists the cash tables the server offers. Each time the panel is enabled it requests the list and
 * creates one row from the prefab for each table under transParent. Each time it is disabled,
 * every row created is destroyed.
 */
using System.Collections.Generic;
using BestHTTP.SocketIO.Events;
using UnityEngine;
using UnityEngine.UI;

public class TableSelectionPanel : MonoBehaviour
{
    #region Shared

    [Header("Prefab")]
    public GameObject prefabTableList;

    [Header("Transform")]
    public Transform transParent;

    #endregion

    #region Private

    /// <summary>
    /// Tracks the rows this panel created, so ResetPanel can destroy exactly those rows; without
    /// it, reopening the panel would add a second copy of every row.
    /// </summary>
    private List<GameTypePanelRowObject> gameList = new List<GameTypePanelRowObject>();

    #endregion



    #region Unity Functions
    void OnEnable()
    {
        CallGetTableListEvent();
    }

    void OnDisable()
    {
        ResetPanel();
    }
    #endregion

    #region Event Functions

    /// <summary>
    /// Raises the close button tap event.
    /// </summary>
    public void OnCloseButtonTap()
    {
        this.Close();
    }

    #endregion

    #region Public

    /// <summary>
    /// Every call adds rows without clearing the old ones, so calling it again while the panel is
    /// open doubles the list.
    /// </summary>
    public void CallGetTableListEvent()
    {
        UIManager.Instance.DisplayLoader(Constants.Message.PleaseWait);
        APIManager.Instance.GetTableList((socket, packet, args) =>
            {
                UIManager.Instance.HideLoader();
                print("GetTableList Response:" + packet.ToString());

                JSONArray jsonArray = new JSONArray(packet.ToString());
                var responseData = JsonUtility.FromJson<EventResponse<TableListResponse>>(jsonArray.getString(jsonArray.length() - 1));

                if (responseData.status == Constants.Status.Success)
                {
                    foreach (var item in responseData.result.tables)
                    {
                        // The prefab must carry a GameTypePanelRowObject component; that row's
                        // data is then filled in from the server's table entry.
                        var row = Instantiate(prefabTableList, transParent).GetComponent<GameTypePanelRowObject>();
                        row.SetData(item);
                        gameList.Add(row);
                        row.Open();
                    }
                }
                else
                {
                    UIManager.Instance.DisplayMessagePanel(responseData.message);
                }
            });
    }

    #endregion


    void ResetPanel()
    {
        foreach (var item in gameList)
        {
            Destroy(item.gameObject);
        }

        // The list is cleared after the destroy calls, so the next enable starts with an empty
        // list.
        gameList.Clear();
    }
}
