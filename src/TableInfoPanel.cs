/*
 * Shows the current table's boot amount, chaal limit, pot limit and max blind. Each property
 * setter stores the value and writes it to its label straight away, so the labels always match the
 * last value assigned. Boot, chaal and pot are longs; max blind is an int.
 */
using UnityEngine;
using UnityEngine.UI;

public class TableInfoPanel : MonoBehaviour
{
    #region Shared
    public Text txtBootAmount;
    public Text txtChaalLimit;
    public Text txtPotLimit;
    public Text txtMaxBlind;

    #endregion

    #region Private
    private long _bootAmount;
    private long _chaalLimit;
    private long _potLimit;
    private int _maxBlind;
    #endregion

    #region Event functions

    /// <summary>
    /// Raises the close button tap event.
    /// </summary>
    public void OnCloseButtonTap()
    {
        this.Close();
    }

    #endregion

    #region Properties

    public long BootAmount
    {
        get
        {
            return _bootAmount;
        }
        set
        {
            _bootAmount = value;
            // The label shows the raw number with no formatting, e.g. 1000 shows "1000".
            txtBootAmount.text = value.ToString();
        }
    }

    public long ChaalLimit
    {
        get
        {
            return _chaalLimit;
        }
        set
        {
            _chaalLimit = value;
            txtChaalLimit.text = value.ToString();
        }
    }

    public long PotLimit
    {
        get
        {
            return _potLimit;
        }
        set
        {
            _potLimit = value;
            txtPotLimit.text = value.ToString();
        }
    }

    public int MaxBlind
    {
        get
        {
            return _maxBlind;
        }
        set
        {
            _maxBlind = value;
            txtMaxBlind.text = value.ToString();
        }
    }

    #endregion

}
