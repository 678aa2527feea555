/*
 * xUnit tests that build small scenes with BaseScene.Add and Load, drive the frame loop by hand
 * through Engine.Step, and check results through public fields and the UI children Add creates.
 * Awake, OnEnable and Start run only inside Engine.Step, so tests that use buttons wired in Start
 * step before clicking. Static state such as GameManager.roomList, the local nickname, cached
 * PlayerPrefs and Engine's clock carries over from test to test.
 */
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using Photon.Realtime;
using StarterAssets;
using TMPro;
using UnityEngine;
using UnityEngine.Animations.Rigging;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static BaseScene;
using static UnityEngine.Object;
using static Xunit.Assert;

public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so this runs before each one; LoadScene(0) destroys
    /// every root object with its children, and coroutines left behind are dropped when due because
    /// their owners are no longer active.
    /// </summary>
    public GameTests()
    {
        SceneManager.LoadScene(0);
        PhotonNetwork.CurrentRoom = null;
        GameManager.isDead = GameManager.isReturningFromMission = false;
    }

    private static int Scene => SceneManager.GetActiveScene().buildIndex;

    [Fact]
    public void CreditsBackLoadsTitle()
    {
        var credits = Add<CreditsController>();
        Engine.Step(1);
        credits.backButton.onClick.Invoke();
        Equal(1, Scene);
    }

    [Fact]
    public void OptionsShowSavedVolumesAndSaveThem()
    {
        // Prefs are read once and then cached, so deleting the file gives a clean start only if
        // nothing read PlayerPrefs earlier in the run.
        System.IO.File.Delete("PlayerPrefs.json");
        var options = Add<OptionsController>();
        Engine.Step(1);
        Equal(0.8f, FindFirstObjectByType<Slider>().value);
        FindFirstObjectByType<Slider>().value = 0.3f;
        options.saveButton.onClick.Invoke();
        Equal(0.3f, PlayerPrefs.GetFloat("MasterVolume"));
    }

    [Fact]
    public void VolumeSliderSetsMixerDecibels()
    {
        var mixer = new AudioMixer();
        Set(Add<VolumeSettings>(), "Mixer", mixer);
        FindFirstObjectByType<VolumeSettings>().OnChangeMusicSlider(0.1f);
        mixer.GetFloat("Music", out float decibels);
        // Precision 3 compares to three decimal places; -20 dB matches 20 × log10(0.1).
        Equal(-20, decibels, 3);
    }

    [Fact]
    public void JoinScreenListsOnlyHostedRooms()
    {
        // Expected rows: Open with host Ann and no password, Locked with no host and a password
        // (X); the empty and the removed rooms are left out, and a missing value shows ---.
        var screen = JoinScreen(Room("Open", 1, "Ann"), Room("Locked", 2, null, "pw"), Room("Empty", 0), new RoomInfo { Name = "Gone", PlayerCount = 1, RemovedFromList = true });
        Equal(new[] { "Open Ann ---", "Locked --- X" }, Rows().Select(r => $"{r.roomName.text} {r.hostName.text} {r.hasPassword.text}"));
        GameManager.roomList.Clear();
        screen.refreshButton.onClick.Invoke();
        Equal((0, "No hosted games found"), (Rows().Length, screen.message.text));
    }

    [Fact]
    public void RowsJoinOpenRoomsAndPasswordRoomsThroughTheDialog()
    {
        JoinScreen(Room("Open", 1), Room("Locked", 1, "Bo", "pw"));
        Rows()[0].joinButton.onClick.Invoke();
        Rows()[1].joinButton.onClick.Invoke();
        // Row 1's click is expected to show the inactive dialog; its Start, which adds the OK and
        // Cancel listeners, runs only in this step.
        Engine.Step(1);
        var dialog = FindFirstObjectByType<PasswordDialogController>();
        dialog.okButton.onClick.Invoke();
        Equal("Open", PhotonNetwork.CurrentRoom.Name);
        dialog.passwordInput.text = "pw";
        dialog.okButton.onClick.Invoke();
        Equal("Locked", PhotonNetwork.CurrentRoom.Name);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SpawnsAtTheHelicopterWithTheDefaultItems(bool online)
    {
        PhotonNetwork.LocalPlayer.NickName = "Alex";
        if (online)
            PhotonNetwork.JoinRoom("Room");
        var manager = Load(out _);
        // Offline the scene's manager acts as a bot; online it is hidden, and
        // PhotonNetwork.Instantiate, which finds objects by name even when inactive, makes an
        // active copy owned by the local player.
        manager.isBot = !online;
        manager.gameObject.SetActive(!online);
        manager = online ? PhotonNetwork.Instantiate("PlayerManager", default, default).GetComponent<PlayerManager>() : manager;
        // Listen's own Step(0) runs every Awake and OnEnable before any Start, so the listener is
        // registered before the manager starts.
        var joined = Listen(manager.playerJoined);
        Engine.Step(1);
        var player = FindFirstObjectByType<HealthController>();
        // Z of 0 is the helicopter spawn point rather than the barracks at -5, as
        // isReturningFromMission is false.
        Equal((manager, 0f, "Rifle", online ? "Alex" : "Iam Robot", 1), (player.playerManager, player.transform.position.Z, player.GetComponent<ItemController>().items.Single().name, manager.nickName, joined.Count));
    }

    [Fact]
    public void DeathInBaseRespawnsInTheBedAndGetsUp()
    {
        GameManager.isReturningFromMission = true;
        Load(out GameEvent showReceipt);
        Engine.Step(1);
        var receipts = Listen(showReceipt);
        var takenBed = FindFirstObjectByType<BedController>().takenBed;
        FindFirstObjectByType<HealthController>().TakeDamage(100);
        var player = FindFirstObjectByType<FirstPersonController>();
        Equal((false, true), (player.enabled, takenBed.activeSelf));
        Engine.Step(1.1f);
        Equal((true, false, false, 0), (player.enabled, takenBed.activeSelf, GameManager.isDead, receipts.Count));
        Engine.Step(1.1f);
        Single(receipts);
        Destroy(FindFirstObjectByType<EyeBlink>().gameObject);
        FindFirstObjectByType<HealthController>().TakeDamage(100);
        Equal((false, false), (takenBed.activeSelf, GameManager.isDead));
    }

    [Fact]
    public void OnAMissionTheHelicopterTakesOffWhenAllAreDead()
    {
        // Loads build index 3, then copies the PlayerManager tree to get a second, active manager
        // and so two players; the first death keeps scene 3, the second loads 6.
        Instantiate(Load(out _, 3).gameObject, null);
        Add<HelicopterController>();
        Engine.Step(1);
        var players = FindObjectsByType<HealthController>(FindObjectsSortMode.None);
        players[0].TakeDamage(100);
        Equal(3, Scene);
        players[1].TakeDamage(100);
        Equal((6, true), (Scene, GameManager.isReturningFromMission));
    }

    [Fact]
    public void AddKillCountsForThatPlayer()
    {
        var manager = Load(out _);
        Engine.Step(1);
        var raised = Listen(manager.playerJoined);
        manager.AddKill();
        Equal((1, 1), (manager.kills, raised.Count));
    }

    [Fact]
    public void StaminaDrainsWhileSprintingRefillsAtRestAndPaysForJumps()
    {
        var stamina = Add<StaminaController>();
        var input = stamina.gameObject.AddComponent<StarterAssetsInputs>();
        input.sprint = true;
        Engine.Step(1);
        stamina.Jump();
        input.sprint = false;
        Engine.Step(0.2f);
        Equal(54, stamina.staminaSlider.value, 3);
        stamina.currentStamina = 24;
        stamina.Jump();
        Equal(24, stamina.currentStamina);
    }

    [Fact]
    public void EquipWeightsOnlyTheNamedRig()
    {
        var rigs = new List<Rig> { Add<Rig>("Rig - Rifle"), Add<Rig>("Rig - Pistol") };
        rigs[1].weight = 1;
        Set(Add<RigController>(), "rigs", rigs);
        FindFirstObjectByType<RigController>().Equip("Rifle");
        Equal(new[] { 1f, 0f }, rigs.Select(r => r.weight));
    }

    [Fact]
    public void FlashShowsTheImageForATenthOfASecond()
    {
        // StartCoroutine advances a routine to its first yield at once; with the tenth-of-a-second
        // wait the name gives, 0.06 s of Engine time is not past it and 0.12 s is.
        var flash = Add<ScreenFlash>();
        flash.TakeDamage();
        Engine.Step(0.06f);
        True(flash.image.gameObject.activeSelf);
        Engine.Step(0.06f);
        False(flash.image.gameObject.activeSelf);
    }

    [Fact]
    public void OnlineNameTagsShowOthersAndHideOnesOwn()
    {
        PhotonNetwork.JoinRoom("Room");
        var views = new[] { Add<PhotonView>(), Add<PhotonView>() };
        (views[0].Owner, views[1].Owner, views[1].IsMine) = (new Player { NickName = "Bea" }, PhotonNetwork.LocalPlayer, true);
        foreach (PhotonView view in views)
            Set(Add<UserName>(parent: view), "pv", view);
        Engine.Step(1);
        Equal(("Bea", 1), (FindFirstObjectByType<TMP_Text>().text, FindObjectsByType<UserName>(FindObjectsSortMode.None).Length));
    }

    [Fact]
    public void GameEventRaisesEnabledListenersOnly()
    {
        var gameEvent = new GameEvent();
        List<string> first = Listen(gameEvent), second = Listen(gameEvent);
        // Deactivating the first listener sends OnDisable, which deregisters it, so only the
        // second is raised.
        FindFirstObjectByType<GameEventListener>().gameObject.SetActive(false);
        gameEvent.Invoke();
        Equal((0, 1), (first.Count, second.Count));
    }

    /// <summary>
    /// Step(0) advances no time but runs the new listener's Awake and OnEnable, registering it; the
    /// returned list gains one entry per raise.
    /// </summary>
    private static List<string> Listen(GameEvent gameEvent)
    {
        var raised = new List<string>();
        var listener = Add<GameEventListener>();
        listener.gameEvent = gameEvent;
        listener.response.AddListener(() => raised.Add("raised"));
        Engine.Step(0);
        return raised;
    }

    private static RoomInfo Room(string name, int players, string host = null, string password = null) =>
        new RoomInfo { Name = name, PlayerCount = players, CustomProperties = { ["host"] = host, ["password"] = password } };

    /// <summary>
    /// Find skips inactive objects, so the inactive row template is not counted.
    /// </summary>
    private static JoinGameRowController[] Rows() => FindObjectsByType<JoinGameRowController>(FindObjectsSortMode.None);

    private static JoinGameController JoinScreen(params RoomInfo[] rooms)
    {
        Add<GameManager>().OnRoomListUpdate([.. rooms]);
        var screen = Add<JoinGameController>();
        (screen.contentContainer, screen.joinGameRowPrefab, screen.passwordModal) = (new GameObject("Content"), Add<JoinGameRowController>().gameObject, Add<PasswordDialogController>().gameObject);
        screen.joinGameRowPrefab.SetActive(false);
        screen.passwordModal.SetActive(false);
        // Step works from a list taken at its start, so components created during a step wait for
        // the next; the second step gives rows made in the screen's Start their own Start, which
        // wires their Join buttons.
        Engine.Step(1);
        Engine.Step(1);
        return screen;
    }
}
