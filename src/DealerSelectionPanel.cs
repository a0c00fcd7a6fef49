using UnityEngine;
using System.Collections.Generic;

public class DealerSelectionPanel : MonoBehaviour
{
    [Header("Dealer Prefab")]
    public GameObject prefabDealerPanel;

    [Header("Transform")]
    public Transform transformDealerContainer;

    private List<DealerRowObject> dealerList = new List<DealerRowObject>();

    #region UNITY API

    private void OnEnable()
    {
        // Old rows are destroyed first so that reopening the panel does not add duplicates.
        Reset();
        GenerateDealers();
    }
    #endregion


    #region UI

    public void OnCloseButtonTap()
    {
        this.Close();
    }
    #endregion

    #region HELPER FUNCTION

    /// <summary>
    /// One row per sprite in UIManager's dealer list, passing each index and a price that rises by
    /// 100 from a free first row, e.g. the third row costs 200.
    /// </summary>
    private void GenerateDealers()
    {
        int price = 0;
        for (int i = 0; i < UIManager.Instance.spriteDealerList.Count; i++)
        {
            DealerRowObject dealerRow = Instantiate(prefabDealerPanel, transformDealerContainer).GetComponent<DealerRowObject>();
            dealerRow.SetData(i, price);
            dealerList.Add(dealerRow);
            price = price + 100;
        }
    }

    private void Reset()
    {
        foreach (DealerRowObject dealerObj in dealerList)
        {
            Destroy(dealerObj.gameObject);
        }
        dealerList.Clear();
    }
    #endregion
}
