/*
 * Hands out the bet-chip prefab through BetChips, which first swaps the prefab's coin image to the
 * icon for the player's account type, so later instances copy it.
 */
using UnityEngine;

public class PrefabManager : MonoBehaviour
{
    public static PrefabManager Instance;

    [Header("Bet - Chip Prefab")]
    public GameObject prefabBetChip;

    void Awake()
    {
        Instance = this;
    }

    public GameObject BetChips { get { prefabBetChip.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = UIManager.Instance.CoinIconSprite; return prefabBetChip; } }
}
