/*
 * Stores the current table's room id, boot amount, chaal and pot limits, max blind and dealer,
 * reached through the static Instance.
 */
using UnityEngine;

public class TableManager : MonoBehaviour
{
    public static TableManager Instance;

    public string RoomId { get { return _roomId; } set { _roomId = value; } }
    public long BootAmount { get { return _bootAmount; } set { _bootAmount = value; } }
    public long ChaalLimit { get { return _chaalLimit; } set { _chaalLimit = value; } }
    public long PotLimit { get { return _potLimit; } set { _potLimit = value; } }
    public int MaxBlind { get { return _maxBlind; } set { _maxBlind = value; } }
    /// <summary>
    /// Setting DealerId also swaps the game panel's dealer image, so the value must index
    /// spriteDealerList; for example, 2 needs at least three sprites.
    /// </summary>
    public int DealerId { get { return _dealerId; } set { _dealerId = value; UIManager.Instance.gamePanel.imgDealer.sprite = UIManager.Instance.spriteDealerList[value]; } }

    public string _roomId;
    long _bootAmount, _chaalLimit, _potLimit;
    int _maxBlind, _dealerId;

    void Awake()
    {
        Instance = this;
    }
}
