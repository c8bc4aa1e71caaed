using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the message popup, whose heading and message the caller sets, and the quit popup.
/// </summary>
public class PopUpManager : MonoBehaviour
{
    [SerializeField]
    private GameObject PopUp;
    [SerializeField]
    private GameObject QuitPopUp;

    public Text popUpHeadingText;
    public Text popUpMessageText;

    public void DisplayPopUp()
    {
        PopUp.SetActive(true);
    }

    public void displayApplicationQuitPopup()
    {
        QuitPopUp.SetActive(true);
    }
}
