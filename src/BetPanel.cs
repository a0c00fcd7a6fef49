/*
 * Drives the betting controls for a player's turn: each action button disables every control,
 * sends one request through APIManager, and in its reply closes the panel on success or turns the
 * controls back on otherwise. The chaal amount switches between a minimum and a maximum set by
 * SetMinMaxChaalValue, with the plus and minus buttons and the isMinChaalBtnAvailable flag
 * recording which end is chosen. OnEnable turns every button on, so the stepper states chosen by
 * SetMinMaxChaalValue hold only when it is called after the panel is enabled. Disabling the panel
 * clears the amounts and the flag.
 */
using UnityEngine;
using UnityEngine.UI;
using BestHTTP.SocketIO.Events;

public class BetPanel : MonoBehaviour
{
    [Header("Buttons")]
    public Button btnPack;
    public Button btnShow;
    public Button btnSideShow;
    public Button btnChaal;
    public Button btnBlind;
    public Button btnMinusChaal;
    public Button btnPlusChaal;
    [Header("Text")]
    public Text txtChaalValue;

    private long _chaalAmount;
    private long _minChaal;
    private long _maxChaal;

    /// <summary>
    /// True once plus has moved the amount to MaxChaal. It survives SetMinMaxChaalValue calls, so a
    /// later call keeps the chosen end, and it is sent with chaal and blind requests.
    /// </summary>
    private bool isMinChaalBtnAvailable = false;

    #region GETTER / SETTER

    public long ChaalAmount
    {
        get { return _chaalAmount; }
        // Every write also updates txtChaalValue, so setting the amount is what refreshes the
        // display, including the reset to 0 in OnDisable.
        set { _chaalAmount = value; txtChaalValue.text = _chaalAmount.ToString(); }
    }

    public long MinChaal
    {
        get { return _minChaal; }
        set { _minChaal = value; }
    }

    public long MaxChaal
    {
        get { return _maxChaal; }
        set { _maxChaal = value; }
    }
    #endregion


    #region UNITY API

    private void OnEnable()
    {
        TurnOnAllButtonEvents();
    }

    private void OnDisable()
    {
        // Resets the bounds, the shown amount and the toggle so the next opening starts at the
        // minimum end.
        MinChaal = 0;
        MaxChaal = 0;
        ChaalAmount = 0;
        btnMinusChaal.interactable = true;
        btnPlusChaal.interactable = true;
        isMinChaalBtnAvailable = false;
    }
    #endregion



    #region PUBLIC FUNCTION

    /// <summary>
    /// Picks the amount from the new bounds. A max of 0 disables both steppers and shows the min,
    /// e.g. (50, 0) shows 50. Otherwise the remembered end decides: with the flag false, (50, 100)
    /// shows 50 with only plus usable, and with it true it shows 100 with only minus usable.
    /// </summary>
    public void SetMinMaxChaalValue(long minChaal, long maxChaal)
    {
        MinChaal = minChaal;
        MaxChaal = maxChaal;

        if (MaxChaal == 0)
        {
            btnMinusChaal.interactable = false;
            btnPlusChaal.interactable = false;
            ChaalAmount = MinChaal;
        }
        else if (!isMinChaalBtnAvailable)
        {
            btnMinusChaal.interactable = false;
            btnPlusChaal.interactable = true;
            ChaalAmount = MinChaal;
        }
        else if (isMinChaalBtnAvailable)
        {
            btnMinusChaal.interactable = true;
            btnPlusChaal.interactable = false;
            ChaalAmount = MaxChaal;
        }
    }
    #endregion


    #region UI

    /// <summary>
    /// Call when user tap on Pack Button
    /// </summary>
    public void OnPackButtonTap()
    {
        TurnOffAllButtonEvents();
        APIManager.Instance.PlayerActionPack((socket, packet, args) =>
        {
            // The reply is a JSON array whose last element is the EventResponse string, and only
            // its status is checked.
            JSONArray data = new JSONArray(packet.ToString());
            EventResponse response = JsonUtility.FromJson<EventResponse>(data.getString(data.length() - 1));
            // On success the panel closes with its controls still off. On any other status every
            // button, steppers included, is turned back on so the player can act again.
            if (response.status == Constants.Status.Success)
            {
                this.Close();
            }
            else
            {
                TurnOnAllButtonEvents();
            }
        });
    }

    /// <summary>
    /// Call when user tap on Show Button
    /// </summary>
    public void OnShowButtonTap()
    {
        TurnOffAllButtonEvents();
        // Show and side show send MinChaal rather than the chosen ChaalAmount.
        APIManager.Instance.PlayerActionShow(MinChaal, (socket, packet, args) =>
        {
            JSONArray data = new JSONArray(packet.ToString());
            EventResponse response = JsonUtility.FromJson<EventResponse>(data.getString(data.length() - 1));
            if (response.status == Constants.Status.Success)
            {
                this.Close();
            }
            else
            {
                TurnOnAllButtonEvents();
            }
        });
    }

    /// <summary>
    /// Call when user tap on SideShow Button
    /// </summary>
    public void OnSideShowButtonTap()
    {
        TurnOffAllButtonEvents();
        APIManager.Instance.PlayerActionSideShow(MinChaal, (socket, packet, args) =>
        {
            JSONArray data = new JSONArray(packet.ToString());
            EventResponse response = JsonUtility.FromJson<EventResponse>(data.getString(data.length() - 1));
            if (response.status == Constants.Status.Success)
            {
                this.Close();
            }
            else
            {
                TurnOnAllButtonEvents();
            }
        });
    }

    /// <summary>
    /// Call when user tap on Chaal Button
    /// </summary>
    public void OnChaalButtonTap()
    {
        TurnOffAllButtonEvents();
        APIManager.Instance.PlayerActionChaal(ChaalAmount, isMinChaalBtnAvailable, (socket, packet, args) =>
        {
            JSONArray data = new JSONArray(packet.ToString());
            EventResponse response = JsonUtility.FromJson<EventResponse>(data.getString(data.length() - 1));
            if (response.status == Constants.Status.Success)
            {
                this.Close();
            }
            else
            {
                TurnOnAllButtonEvents();
            }
        });
    }

    /// <summary>
    /// Call when user tap on Blind Button
    /// </summary>
    public void OnBlindButtonTap()
    {
        TurnOffAllButtonEvents();
        // Blind sends the same PlayerActionChaal request as chaal, with the same amount and flag.
        APIManager.Instance.PlayerActionChaal(ChaalAmount, isMinChaalBtnAvailable,(socket, packet, args) =>
        {
            JSONArray data = new JSONArray(packet.ToString());
            EventResponse response = JsonUtility.FromJson<EventResponse>(data.getString(data.length() - 1));
            if (response.status == Constants.Status.Success)
            {
                this.Close();
            }
            else
            {
                TurnOnAllButtonEvents();
            }
        });
    }

    /// <summary>
    /// Call when user tap on Plus Button
    /// </summary>
    public void OnPlusButtonTap()
    {
        // Plus jumps straight to the maximum rather than stepping, and only minus stays usable, so
        // the two buttons alternate.
        ChaalAmount = MaxChaal;
        isMinChaalBtnAvailable = true;
        btnMinusChaal.interactable = true;
        btnPlusChaal.interactable = false;
    }

    /// <summary>
    /// Call when user tap on Minus Button
    /// </summary>
    public void OnMinusButtonTap()
    {
        ChaalAmount = MinChaal;
        isMinChaalBtnAvailable = false;
        btnMinusChaal.interactable = false;
        btnPlusChaal.interactable = true;
    }
    #endregion


    #region HELPER FUNCTION

    /// <summary>
    /// Turning every control off while a request is pending keeps a second action from being sent
    /// before the reply arrives.
    /// </summary>
    private void TurnOffAllButtonEvents()
    {
        btnPack.interactable = false;
        btnShow.interactable = false;
        btnSideShow.interactable = false;
        btnChaal.interactable = false;
        btnBlind.interactable = false;
        btnMinusChaal.interactable = false;
        btnPlusChaal.interactable = false;
    }

    private void TurnOnAllButtonEvents()
    {
        btnPack.interactable = true;
        btnShow.interactable = true;
        btnSideShow.interactable = true;
        btnChaal.interactable = true;
        btnBlind.interactable = true;
        btnMinusChaal.interactable = true;
        btnPlusChaal.interactable = true;
    }
    #endregion
}
