/*
 * Holds the card prefab, the card-back sprite and one sprite list per suit, all reached through
 * the static Instance assigned in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardManager : MonoBehaviour
{
    public static CardManager Instance;

    [Header("Card")]
    public GameObject prefabCard;
    public Sprite cardBackSprite;

    public List<Sprite> spadesCardsList, diamondsCardsList, clubsCardsList, heartsCardsList;

    void Awake()
    {
        Instance = this;
    }
}
