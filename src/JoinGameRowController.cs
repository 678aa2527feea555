/*
 * One row of the room list; Start wires its Join button, which uses the room name from the row's
 * text.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class JoinGameRowController : MonoBehaviour
{
    public JoinGameController joinGameController;
    public TMP_Text roomName;
    public TMP_Text hostName;
    public TMP_Text hasPassword;
    public string password;
    public Button joinButton;

    void Start()
    {
        joinButton.onClick.AddListener(OnClickJoin);
    }

    // ----- Button Event Handlers ---------

    private void OnClickJoin()
    {
        // A null or empty password joins at once; anything else goes to the join screen's password
        // prompt.
        if (password != null && password != "")
        {
            joinGameController.PromptForPassword(password, roomName.text);
        }
        else
        {
            PhotonNetwork.JoinRoom(roomName.text);
        }
    }
}
