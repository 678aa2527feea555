/*
 * Lists joinable Photon rooms as rows in a content container and hands password-protected joins to
 * a modal dialog. ShowRooms runs at Start and on each refresh. It clears the old rows and then
 * builds one row per room from GameManager.roomList. Each row gets a reference back to this
 * controller so it can call PromptForPassword. That method fills the dialog with the room's stored
 * password and name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using Photon.Pun;
using Photon.Realtime;

public class JoinGameController : MonoBehaviourPunCallbacks
{
    public Button refreshButton;
    public Button backButton;
    public TMP_Text message;
    public GameObject contentContainer;
    public GameObject joinGameRowPrefab;
    public GameObject passwordModal;

    void Start()
    {
        refreshButton.onClick.AddListener(OnClickRefresh);
        backButton.onClick.AddListener(OnClickBack);

        ShowRooms();
    }

    // ----- Button Event Handlers ---------

    private void OnClickRefresh()
    {
        // Rebuilds the rows from whatever GameManager.roomList holds at the moment.
        ShowRooms();
    }

    private void OnClickBack()
    {
        SceneManager.LoadScene(1); // TitleScene
    }

    private void ShowRooms()
    {
        // Old rows are destroyed first so that a refresh does not stack duplicate rows for the
        // same room.
        foreach (JoinGameRowController row in contentContainer.GetComponentsInChildren<JoinGameRowController>())
        {
            Destroy(row.gameObject);
        }

        int roomsFound = 0;
        List<RoomInfo> roomList = GameManager.roomList;
        foreach (RoomInfo room in roomList)
        {
            // Empty rooms and rooms flagged as removed are skipped and do not count toward
            // roomsFound.
            if (room.PlayerCount > 0 && !room.RemovedFromList)
            {
                // Instantiate and set the content of the row items
                GameObject joinGameRow = Instantiate(joinGameRowPrefab, contentContainer.transform);
                JoinGameRowController joinGameRowController = joinGameRow.GetComponent<JoinGameRowController>();
                joinGameRowController.joinGameController = this;
                joinGameRowController.roomName.text = room.Name;
                // A null host property shows "---" in the host column.
                joinGameRowController.hostName.text = (string) room.CustomProperties["host"] ?? "---";
                joinGameRowController.password = (string)room.CustomProperties["password"];
                // Only a non-empty password marks the row with "X"; both null and "" show "---".
                joinGameRowController.hasPassword.text = joinGameRowController.password != null && joinGameRowController.password != "" ? "X" : "---";
                roomsFound++;
            }
        }

        if (roomsFound == 0)
        {
            message.gameObject.SetActive(true);
            message.text = "No hosted games found";
        }
        else
        {
            message.gameObject.SetActive(false);
        }
    }

    public void PromptForPassword(string password, string roomName)
    {
        passwordModal.SetActive(true);
        PasswordDialogController dialogController = passwordModal.GetComponent<PasswordDialogController>();
        dialogController.SetPassword(password);
        dialogController.SetRoom(roomName);
    }
}
