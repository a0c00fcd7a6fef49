/*
 * Shows the player's name and balance from UserManager each time the panel is enabled, and opens
 * avatar selection or closes the panel on tap.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfilePanel : MonoBehaviour
{
    [Header("Text")]
    public Text txtChipsValue;
    public Text txtCashValue;
    public Text txtPlayerName;

    [Header("Image")]
    public Image imgProfilePicture;

    void OnEnable() {
        if (UserManager.Instance.IsCashPlayer) {
            // Only one balance row is visible: cash for cash players, chips for everyone else.
            // Both texts are still filled in.
            txtChipsValue.transform.parent.gameObject.SetActive(false);
            txtCashValue.transform.parent.gameObject.SetActive(true);
        }
        else {
            txtChipsValue.transform.parent.gameObject.SetActive(true);
            txtCashValue.transform.parent.gameObject.SetActive(false);
        }

        // Values are read once per enable, so balance changes made while the panel is open are not
        // shown.
        txtChipsValue.text = UserManager.Instance.Chips.ToString();
        txtCashValue.text = UserManager.Instance.Cash.ToString();
        txtPlayerName.text = UserManager.Instance.GetUserName();
    }

    public void OnChangeProfilePictureButtonTap()
    {
        MyExtension.Open(UIManager.Instance.avatarSelectionPanel);
    }

    public void OnCloseButtonTap() {
        MyExtension.Close(this);
    }
}
