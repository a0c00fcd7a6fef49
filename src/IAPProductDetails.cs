/*
 * Shows one chip pack's title, description and price from values set in the Inspector; the title
 * is the chip quantity.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPProductDetails : MonoBehaviour
{
    #region Shared

    [Header("Text")]
    public Text txtProductTitle;
    public Text txtProductDescription;
    public Text txtProductPrice;

    [Header("Values")]
    public int chipsQty;
    public string description;
    public string price;

    #endregion

    #region Unity Functions

    public void Start()
    {
        txtProductTitle.text = chipsQty.ToString();
        txtProductDescription.text = description;
        txtProductPrice.text = price;
    }

    #endregion

    public void Enable()
    {
        // Repeats what Start does, so values changed after Start can be shown again.
        txtProductTitle.text = chipsQty.ToString();
        txtProductDescription.text = description;
        txtProductPrice.text = price;
    }

    public void OnBuyButtonTap()
    {
    }

}
