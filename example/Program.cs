// The start: runs the Base scene; prints who spawned where, with what.
using System.Linq;
using Photon.Pun;
using StarterAssets;
using UnityEngine;
using UnityEngine.SceneManagement;

PhotonNetwork.LocalPlayer.NickName = "Alex";
// Builds the Base scene's objects; the showReceipt event it also hands back is not needed here and
// is discarded.
var manager = BaseScene.Load(out _);
// 120 steps of 1/60 s advance two seconds of game time; the first step runs Awake, OnEnable and
// Start for the active objects built so far.
for (int frame = 0; frame < 120; frame++)
{
    Engine.Step(1 / 60f);
}

// The Player template stays inactive, so this finds only an ItemController on an active object,
// such as a spawned copy.
var player = Object.FindFirstObjectByType<ItemController>();
// Vector3 equality is exact: the helicopter point sits at the origin and the barracks point at (0,
// 0, -5), and First throws if neither matches.
var at = Object.FindObjectsByType<SpawnPoint>(FindObjectsSortMode.None).First(s => s.transform.position == player.transform.position);
System.Console.WriteLine($"{manager.nickName} spawned at {at.name} with {string.Join(", ", player.items.Select(i => i.name))}");

// The Base scene (build index 6), as its scene file builds it.
public static class BaseScene
{
    /// <summary>
    /// LoadScene comes first because it destroys every root object, so anything built before it
    /// would vanish with the old scene.
    /// </summary>
    public static PlayerManager Load(out GameEvent showReceipt, int buildIndex = 6)
    {
        SceneManager.LoadScene(buildIndex);
        Add<SpawnPoint>("Helicopter Spawn Point").locationType = SpawnPoints.Helicopter;
        var bed = Add<BedController>("Bed");
        (bed.takenBed = new GameObject("Taken Bed")).SetActive(false);
        var barracks = Add<SpawnPoint>("Barracks Spawn Point", bed);
        (barracks.locationType, barracks.transform.position) = (SpawnPoints.Barracks, new(0, 0, -5));
        Add<EyeBlink>("Eye Blink").closedEyes.gameObject.SetActive(false);
        Add<ScreenFlash>("Damage Flash").image.gameObject.SetActive(false);

        // Kept inactive as a template: inactive objects get no Awake or Start and are skipped by
        // the Find methods.
        var player = Add<StaminaController>("Player").gameObject;
        player.SetActive(false);
        player.AddComponent<HealthController>();
        player.AddComponent<StarterAssetsInputs>();
        player.AddComponent<PhotonView>();
        player.AddComponent<PlayerController>();
        player.AddComponent<ItemController>();
        player.AddComponent<FirstPersonController>();
        Add<Item>("Medkit", player.transform);

        var manager = Add<PlayerManager>("PlayerManager");
        manager.gameObject.AddComponent<PhotonView>();
        manager.playerJoined = new GameEvent();
        manager.defaultItems = [Add<Item>("Rifle", player.transform)];
        Set(manager, "playerPrefab", player);
        Set(manager, "showReceipt", showReceipt = new GameEvent());
        return manager;
    }

    // With a child for each UI field.
    public static T Add<T>(string name = "GameObject", Component parent = null) where T : MonoBehaviour, new()
    {
        var added = new GameObject(name).AddComponent<T>();
        added.transform.parent = parent?.transform;
        foreach (var field in typeof(T).GetFields(Engine.Members).Where(f => f.FieldType.Namespace is "UnityEngine.UI" or "TMPro"))
            field.SetValue(added, typeof(BaseScene).GetMethod("Add").MakeGenericMethod(field.FieldType).Invoke(null, [field.Name, added]));
        return added;
    }

    public static void Set(object target, string field, object value) => target.GetType().GetField(field, Engine.Members).SetValue(target, value);
}
