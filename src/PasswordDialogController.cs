/*
 * Password prompt for a room: the caller sets the expected password and the room, OK joins only on
 * an exact match and otherwise shows an error, and Cancel hides the dialog.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PasswordDialogController : MonoBehaviour
{
    public TMP_InputField passwordInput;
    public Button okButton;
    public Button cancelButton;
    public TMP_Text message;
    private string password;
    private string roomName;

    void Start()
    {
        okButton.onClick.AddListener(OnClickOk);
        cancelButton.onClick.AddListener(OnClickCancel);
    }

    public void SetPassword(string password)
    {
        this.password = password;
    }

    public void SetRoom(string roomName)
    {
        this.roomName = roomName;
    }

    // ----- Button Event Handlers ---------

    private void OnClickOk()
    {
        // A case-sensitive, exact comparison; after a wrong entry the dialog stays open for
        // another try.
        if (passwordInput.text == password)
        {
            PhotonNetwork.JoinRoom(roomName);
        }
        else
        {
            message.text = "Wrong password";
        }
    }

    private void OnClickCancel()
    {
        gameObject.SetActive(false);
    }
}
