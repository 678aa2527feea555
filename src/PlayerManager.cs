/*
 * Spawns and tracks one player or bot, either online through Photon or offline. Start runs only on
 * the owning client, or on every instance when offline. It builds the body with CreateController
 * and then sets the nickname through RPC_SetName. CreateController picks a spawn point from
 * GameManager.isDead, runs the bed get-up sequence on a respawn, and registers the default items.
 * Offline, the RPC methods are called directly, and their ID checks let one code path serve both
 * modes.
 */
using Photon.Pun;
using StarterAssets;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum SpawnPoints { Barracks, Helicopter, Random };

public class PlayerManager : MonoBehaviour
{
    public PhotonView pv;
    public GameEvent playerJoined;
    public string nickName = "";

    [SerializeField] private GameObject playerPrefab;
    private GameObject controller;
    public bool isBot = false;
    public int kills = 0;
    public int deaths = 0;
    public string id;
    public string userId;
    public Item[] defaultItems;
    [SerializeField] private GameEvent showReceipt;

    private void Awake()
    {
        pv = GetComponent<PhotonView>();
        // A ViewID of 0 means there is no network ID, so a new GUID keeps the RPC_AddKill match
        // unique.
        id = pv.ViewID != 0 ? pv.ViewID.ToString() : System.Guid.NewGuid().ToString();
    }

    private void Start()
    {
        if (pv.IsMine || !PhotonNetwork.InRoom)
        {
            CreateController();
            string nickName = this.isBot ? "Iam Robot" : PhotonNetwork.LocalPlayer.NickName;
            if (this.isBot)
            {
                // Each bot takes a fresh GUID as both its userId and its id.
                userId = System.Guid.NewGuid().ToString();
                id = userId;
            }
            else
            {
                userId = PhotonNetwork.LocalPlayer.UserId;
            }

            // Only set nick name locally for offline play
            if (PhotonNetwork.InRoom)
            {
                pv.RPC("RPC_SetName", RpcTarget.All, nickName, pv.ViewID);
            }
            else
            {
                // Offline, viewID stays at 0, and RPC_SetName skips its check because no room is
                // joined.
                RPC_SetName(nickName);
            }
        }
    }

    private void CreateController()
    {
        bool isRespawning = GameManager.isDead;
        SpawnPoint spawnPoint = GetSpawnPoint(isRespawning ? SpawnPoints.Barracks : SpawnPoints.Helicopter);
        // If the scene has no barracks point, the helicopter point is used and the dead flag is
        // cleared so that no bed sequence runs.
        if(spawnPoint == null)
        {
            Debug.LogWarning("Failed to get spawnpoint - possibly debugging");
            spawnPoint = GetSpawnPoint(SpawnPoints.Helicopter);
            isRespawning = false;
            GameManager.isDead = false;
        }

        if (PhotonNetwork.InRoom)
        {
            controller = PhotonNetwork.Instantiate(playerPrefab.name, spawnPoint.gameObject.transform.position, spawnPoint.gameObject.transform.rotation, group: 0, new object[] { pv.ViewID });
        }
        else
        {
            controller = Instantiate(playerPrefab, spawnPoint.gameObject.transform.position, spawnPoint.gameObject.transform.rotation);
            controller.GetComponent<HealthController>().playerManager = this;
        }

        // The player starts in the bed with controls locked. getUp unlocks them once EyeBlink
        // reports back, or at once when there is no EyeBlink.
        if (isRespawning)
        {
            BedController bedController = spawnPoint.GetComponentInParent<BedController>();
            bedController.Toggle(true);

            PlayerController playerController = controller.GetComponent<PlayerController>();
            playerController.SetControlsLocked(true);

            EyeBlink eyeBlink = FindFirstObjectByType<EyeBlink>();
            System.Action<bool> getUp = result =>
            {
                bedController.Toggle(false);
                playerController.SetControlsLocked(false);
                // isDead is cleared only after the player gets up, so the barracks stay chosen
                // until then.
                GameManager.isDead = false;
                StartCoroutine(Stand(controller));
            };
            if (eyeBlink != null)
            {
                eyeBlink.OpenEyes(getUp);
            }
            else
            {
                getUp(true);
            }
        }
        else
        {
            AfterSpawnAnimationActions();
        }

        // Runs right away, even while the bed sequence is still waiting on the eye blink.
        SetDefaultItems();
    }

    private void AfterSpawnAnimationActions()
    {
        if (SceneManager.GetActiveScene().buildIndex == 6 && GameManager.isReturningFromMission) // Base
        {
            showReceipt.Invoke();
        }
    }

    private IEnumerator Stand(GameObject controller)
    {
        float duration = 1;
        var startRot = controller.transform.rotation;
        var endRot = startRot * Quaternion.Euler(90, 0, 0);

        // Each frame lerps from the current rotation toward a 90 degree X tilt with t = timer / 1,
        // so the turn eases in; at timer 0.5 the body covers half of the remaining angle.
        for (var timer = 0.0f; timer < duration; timer += Time.deltaTime)
        {
            controller.transform.rotation = Quaternion.Lerp(controller.transform.rotation, endRot, timer / duration);
            yield return 0;
        }
        AfterSpawnAnimationActions();
    }

    private SpawnPoint GetSpawnPoint(SpawnPoints locationType)
    {
        // Takes the first match from an unsorted search, and returns null when no point has that
        // type.
        SpawnPoint[] spawnPoints = FindObjectsByType<SpawnPoint>(FindObjectsSortMode.None);
        foreach (SpawnPoint spawnPoint in spawnPoints)
        {
            if (spawnPoint.locationType == locationType)
            {
                return spawnPoint;
            }
        }

        return null;
    }

    private void SetDefaultItems()
    {
        // Includes inactive children; each name match is added once for every matching entry in
        // defaultItems.
        Item[] items = controller.GetComponentsInChildren<Item>(true);
        foreach (Item item in items)
        {
            foreach (Item defaultItem in this.defaultItems) 
            {
                if (item.name == defaultItem.name)
                {
                    controller.GetComponent<ItemController>().items.Add(item);
                }
            }
        }
    }

    [PunRPC]
    private void RPC_SetName(string name, int viewID = 0)
    {
        // Only set for online mode and the target player
        if (PhotonNetwork.InRoom && pv.ViewID != viewID)
        {
            return;
        }
        nickName = name;
        playerJoined.Invoke();
    }

    public void Die()
    {
        Debug.Log("Player Manager - Die");
        Scene currentScene = SceneManager.GetActiveScene();
        // Outside this scene the helicopter leaves only once every HealthController reports dead;
        // a single living player makes the method return early.
        if (currentScene.buildIndex == 6) // Base
        {
            Respawn();
        } else { 
            HealthController[] healthControllers = FindObjectsByType<HealthController>(FindObjectsSortMode.None);
            foreach (HealthController healthController in healthControllers)
            {
                if (!healthController.isDead)
                {
                    Debug.Log("Switch cameras");
                    return;
                }
            }

            HelicopterController helicopterController = FindFirstObjectByType<HelicopterController>();
            if (helicopterController != null)
            {
                helicopterController.TakeOff();
            }
        }
    }

    private void Respawn()
    {
        if (PhotonNetwork.InRoom)
        {
            // Online, the controller is checked first because it may already be destroyed.
            if(controller) {
                PhotonNetwork.Destroy(controller);
            }
        }
        else
        {
            Destroy(controller);
        }
        CreateController();
    }

    public void AddKill()
    {
        if(PhotonNetwork.InRoom)
        {
            pv.RPC("RPC_AddKill", RpcTarget.All, pv.ViewID.ToString());
        }
        else
        {
            RPC_AddKill(id);
        }
    }

    [PunRPC]
    private void RPC_AddKill(string callingID)
    {
        // Only apply to the targeted player
        if (id != callingID && callingID != pv.ViewID.ToString())
        {
            return;
        }

        kills++;
        playerJoined.Invoke();
    }
}
