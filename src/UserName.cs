using Photon.Pun;
using UnityEngine;
using TMPro;

public class UserName : MonoBehaviour
{
    [SerializeField] private PhotonView pv;
    [SerializeField] private TMP_Text userName;

    void Start()
    {
        if (!PhotonNetwork.InRoom)
        {
            // Don't bother setting username if we are in local mode
            return;
        }

        userName.text = pv.Owner.NickName;

        // If this is our own player, we should hide our own username
        if (pv.IsMine)
        {
            gameObject.SetActive(false);
        }
    }
}
