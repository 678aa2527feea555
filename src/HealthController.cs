/*
 * Subtracts damage from health, flashes the screen for non-bot players, and at zero or below sets
 * its own and the global death flags before handing death to its PlayerManager.
 */
using Photon.Pun;
using UnityEngine;

public class HealthController : MonoBehaviour
{
    public PlayerManager playerManager;
    public float currentHealth = 100;
    public bool isDead = false;

    private void Awake()
    {
        if (PhotonNetwork.InRoom)
        {
            // The first instantiation datum is read as the view ID of the owning PlayerManager.
            playerManager = PhotonView.Find((int)GetComponent<PhotonView>().InstantiationData[0]).GetComponent<PlayerManager>();
        }
    }

    public void TakeDamage(float damage)
    {
        currentHealth -= damage;
        if (!playerManager.isBot)
        {
            FindFirstObjectByType<ScreenFlash>().TakeDamage();
        }

        if (currentHealth <= 0)
        {
            isDead = true;
            GameManager.isDead = true;
            playerManager.Die();
        }
    }
}
