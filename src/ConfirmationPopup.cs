/*
 * Holds the text and button references for a confirmation popup; enabling it moves it to the last
 * sibling so it draws above its siblings, and closing only deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmationPopup : MonoBehaviour
{
    public Text txtMessage;

    [Header("Buttons")]
    public Button btnPositiveAction;
    public Button btnNegativeAction;
    public Button btnOK;

    [Header("Button Texts")]
    public Text txtPositiveButton;
    public Text txtNegativeButton;
    public Text txtOKButton;

    private void OnEnable()
    {
        transform.SetAsLastSibling();
    }

    #region UI

    public void OnCloseButtonTap()
    {
        gameObject.SetActive(false);
    }
    #endregion
}
