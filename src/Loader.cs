/*
 * Loader overlay that moves itself to last sibling whenever it is enabled, so it draws above its
 * sibling panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loader : MonoBehaviour
{
    public Text txtMessage;

    void OnEnable()
    {
        transform.SetAsLastSibling();
    }
}
