/*
 * Holds inspector references for one seat: its sit-here and invite buttons and its
 * TeenPattiPlayer.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerPanel : MonoBehaviour
{
    [Header("Buttons")]
    public Button btnSitHere;
    public Button btnInvite;

    [Header("Teen Patti Player")]
    public TeenPattiPlayer teenPattiPlayer;
}
