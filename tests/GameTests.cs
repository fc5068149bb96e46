using System;
using System.IO;
using System.Linq;
using com.brirevio.ad;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each feature of the game, driven through the start's scenes and commands.</summary>
public class GameTests
{
    /// <summary>
    /// Receives every Console line, including the ad stub's "interstitial for …", "video for …" and
    /// "banner for …" lines that the ad assertions match.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one and no test
    /// sees another's preferences, ad answer or output.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        // With "close", an interstitial answers as shown but not clicked, so every reward or ad
        // unlock fails unless a test sets "click" first.
        ADManager.state = "close";
        Console.SetOut(output);
    }

    /// <summary>
    /// The unlocked level is stored before Commands.Start so the menu reads it when it builds. With
    /// 0 the key is left unset, and the first play click is expected to record 1.
    /// </summary>
    static void Start(int display = 4, int unlock = 0)
    {
        if (unlock > 0)
            PlayerPrefs.SetInt(PP.UnlockPreference, unlock);
        Commands.Start(display);
    }

    static void Run(params string[] commands) => Array.ForEach(commands, Commands.Run);

    /// <summary>Opens the level from the menu, one frame past the start of its animal.</summary>
    static void Play(int level, int display = 4, int unlock = 15)
    {
        Start(display, unlock);
        // The default unlock of 15 opens every level. Its newest level sits at index 14, which is
        // even, so no level is ad-locked.
        Run("click play", "click " + level, "wait 0.05");
    }

    /// <summary>What was printed since the last call.</summary>
    string Said()
    {
        var said = output.ToString();
        // Clearing the builder after reading means the next call returns only text printed after
        // this one.
        output.GetStringBuilder().Clear();
        return said;
    }

    /// <summary>
    /// GameObject.Find only sees active objects, so a null result means the object is absent or
    /// inactive; tests use it for both.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>
    /// On a name with no active object, this throws instead of returning null, so absence checks go
    /// through Find.
    /// </summary>
    static T Get<T>(string name) => Find(name).GetComponent<T>();

    static UIController UI => Get<UIController>("UIController");

    static gamecontroller Game => Get<gamecontroller>("gamecontroller");

    [Fact]
    public void MenuStartOpensLevelOneAndRestoresTheSettings()
    {
        // A stored sound preference of 1 means sound off. The click sound is expected muted and
        // the second sound toggle shown, while music, left unset, stays audible.
        PlayerPrefs.SetInt(PP.soundPreference, 1);
        Start();
        Run("click play");
        Assert.Equal(1, PlayerPrefs.GetInt(PP.UnlockPreference));
        Assert.True(Get<Button>("1").interactable);
        Assert.Equal("1", Find("1").transform.Find("LT").GetChild(0).GetComponent<Text>().text);
        Assert.False(Get<Button>("2").interactable);
        Assert.False(UI.sound[0].activeSelf);
        Assert.True(UI.sound[1].activeSelf);
        Assert.True(Get<AudioSource>("buttonClickSound").mute);
        Assert.True(UI.music[0].activeSelf);
        Assert.False(Get<AudioSource>("music").mute);
    }

    /// <summary>
    /// Traced rows: unlock 4 makes level 4 newest at index 3, which is odd, so at display 4 its
    /// Locked overlay is active. Unlock 5 puts the newest level at index 4, so no overlay. A stored
    /// adsUnlock3 clears it. Display 1 leaves it hidden with the "normal" sprite. The button stays
    /// interactable in every row, so the lock is only an overlay over a clickable button.
    /// </summary>
    [Theory]
    [InlineData(1, 4, false, false)]
    [InlineData(4, 4, false, true)]
    [InlineData(4, 5, false, false)]
    [InlineData(4, 4, true, false)]
    public void OnlyTheNewestLevelAtAnOddIndexIsAdLockedAtDisplayLevelsTwoToFour(int display, int unlock, bool adsUnlocked, bool adLocked)
    {
        if (adsUnlocked)
            PlayerPrefs.SetInt("adsUnlock" + (unlock - 1), 1);
        Start(display, unlock);
        var locked = UI.levelButtonsGameObjects[unlock - 1].transform.Find("Locked");
        Assert.Equal(adLocked, locked.gameObject.activeSelf);
        Assert.Equal(display < 2 ? "normal" : "adlocked", locked.GetComponent<Image>().sprite.name);
        Assert.True(UI.levelButtonsGameObjects[unlock - 1].GetComponent<Button>().interactable);
    }

    [Fact]
    public void MenuNavigation()
    {
        Start();
        Run("click play");
        Assert.NotNull(Find("levelselectionPanel"));
        Assert.Null(Find("mainmenuPanel"));
        // Opening level selection, like opening settings after it, asks for an interstitial, and
        // the printed callback name is "null".
        Assert.Contains("interstitial for null", Said());
        Run("click levelback", "click settings");
        Assert.NotNull(Find("settingsPanel"));
        Assert.Contains("interstitial for null", Said());
        Run("click settingsback", "click exitno");
        Assert.NotNull(Find("mainmenuPanel"));
        Assert.Null(Find("exitPanel"));
    }

    [Fact]
    public void SettingsAsksAnInterstitialOnlyAtDisplayLevelsThreeAndFour()
    {
        // At display 2 the settings click must print no interstitial, unlike the default display 4
        // used in MenuNavigation.
        Start(2);
        Said();
        Run("click settings");
        Assert.DoesNotContain("interstitial", Said());
    }

    [Fact]
    public void SoundAndMusicSwitchesStoreAndMute()
    {
        Start();
        // Clicking "on" stores 1 and mutes; the "on" switch itself then turns inactive, so Find no
        // longer sees it.
        Run("click settings", "click soundon", "click musicon");
        Assert.Equal(1, PlayerPrefs.GetInt(PP.soundPreference));
        Assert.Equal(1, PlayerPrefs.GetInt(PP.musicPreference));
        Assert.True(Get<AudioSource>("buttonClickSound").mute);
        Assert.True(Get<AudioSource>("music").mute);
        Assert.Null(Find("soundon"));
        Run("click soundoff", "click musicoff");
        Assert.Equal(0, PlayerPrefs.GetInt(PP.soundPreference));
        Assert.Equal(0, PlayerPrefs.GetInt(PP.musicPreference));
        Assert.False(Get<AudioSource>("buttonClickSound").mute);
        Assert.False(Get<AudioSource>("music").mute);
    }

    [Fact]
    public void RateUsAndMoreGamesOpenTheStore()
    {
        Start();
        // Both buttons are expected to print an OpenURL line with the full store address rather
        // than leave the game.
        Run("click rateus", "click moregames");
        var said = Said();
        Assert.Contains("OpenURL https://store.example/apps/details?id=example.hunting.game", said);
        Assert.Contains("OpenURL https://store.example/apps/dev?id=0000000000000000000&hl=en", said);
    }

    [Fact]
    public void ExitEndsTheGameFromTheMainMenuOnly()
    {
        // Start runs again before each path so each begins at the main menu; escape from settings
        // must not quit.
        Start();
        Run("click settings", "key escape");
        Assert.False(Engine.quit);
        Start();
        Run("key escape");
        Assert.True(Engine.quit);
        Assert.Contains("interstitial for null", Said());
        Start();
        Run("click exit");
        Assert.True(Engine.quit);
        Start();
        Run("click exityes");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void AnOpenLevelLoadsGameplayAndAClosedOneTakesNoClick()
    {
        // With unlock 3, level 4 is closed, so its click reaches no handler; level 3 stores its
        // number and loads the gameplay scene.
        Start(4, 3);
        Run("click play", "click 4");
        Assert.Contains("nothing took the click on 4", Said());
        Run("click 3");
        Assert.Equal(3, PlayerPrefs.GetInt(PP.levelToLoadPreference));
        Assert.Equal("gameplay", SceneManager.GetActiveScene().name);
        Assert.NotNull(Find("level 3"));
    }

    [Fact]
    public void AnAdLockedLevelOpensOnlyWhenItsAdIsClicked()
    {
        // Unlock 2 makes level 2 newest at index 1, which is odd, so at display 4 its click asks
        // the UIController for an interstitial instead of loading.
        Start(4, 2);
        Run("click play", "click 2");
        Assert.Contains("interstitial for UIController", Said());
        Assert.NotNull(Find("onRewardFail"));
        Assert.Equal(0, PlayerPrefs.GetInt("adsUnlock1"));
        Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
        // Only after a clicked ad are adsUnlock1 set to 1 and the overlay hidden; the closed ad
        // before left the menu scene active.
        ADManager.state = "click";
        Run("click 2");
        Assert.NotNull(Find("onRewardSuccess"));
        Assert.Equal(1, PlayerPrefs.GetInt("adsUnlock1"));
        Assert.False(Find("2").transform.Find("Locked").gameObject.activeSelf);
    }

    [Fact]
    public void LevelOneStartsWithTheTutorialInTheForest()
    {
        Play(1);
        Assert.NotNull(Find("level 1"));
        Assert.Null(Find("reducespeed"));
        Assert.NotNull(Find("tutorialText"));
        Assert.Equal("foresttrees", Game.T.mainTexture.name);
        Assert.Null(Find("snowparticles"));
        // Level 1 prints the display-level ad line; two seconds later its tutorial text is gone.
        Assert.Contains("displayStatus4 ShowAd!", Said());
        Run("wait 2");
        Assert.Null(Find("tutorialText"));
    }

    [Theory]
    [InlineData(4, 7, true)]
    [InlineData(1, 3, false)]
    public void LevelStartFollowsTheLevelTheDisplayLevelAndTheSound(int display, int level, bool snowAndSpeed)
    {
        // Sound off is expected to give listener volume 0 and remove the in-level sound object.
        PlayerPrefs.SetInt(PP.soundPreference, 1);
        Play(level, display);
        Assert.Equal(snowAndSpeed, Find("reducespeed") != null);
        Assert.Equal(snowAndSpeed, Find("snowparticles") != null);
        Assert.Equal(snowAndSpeed ? "snowterrain" : "grassterrain", Get<MeshRenderer>("terrain").material.name);
        Assert.Equal(0, AudioListener.volume);
        Assert.Null(Find("sound"));
    }

    [Fact]
    public void PauseAndResume()
    {
        Play(3);
        Said();
        Run("click pause");
        // Pausing freezes time and silences audio; resuming sets timeScale back to 1, and escape
        // during play opens the pause panel again.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("interstitial for null", Said());
        Run("click resume");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find("pausePanel"));
        Run("key escape");
        Assert.NotNull(Find("pausePanel"));
    }

    /// <summary>
    /// Rows: winning level 3 with unlock 3 raises it to 4; replaying level 2 leaves 3; level 15
    /// stays at 15.
    /// </summary>
    [Theory]
    [InlineData(3, 3, 4)]
    [InlineData(2, 3, 3)]
    [InlineData(15, 15, 15)]
    public void WinningAdvancesOnlyTheNewestLevelUpToFifteen(int level, int unlock, int unlocked)
    {
        Play(level, 4, unlock);
        Run("send body sendMessageOfDeathToParent", "wait 0.05");
        Assert.Equal(unlocked, PlayerPrefs.GetInt(PP.UnlockPreference));
        Assert.True(Game.GetComponent<AudioSource>().isPlaying);
        // Counting the earlier 0.05 s, the win panel is still absent 4.85 s after the kill and
        // present by 5.15 s, and it comes with an interstitial.
        Run("wait 4.8");
        Assert.Null(Find("winPanel"));
        Said();
        Run("wait 0.3");
        Assert.NotNull(Find("winPanel"));
        Assert.Contains("interstitial for null", Said());
    }

    [Fact]
    public void AStartledAnimalThatRunsAwayLosesTheMission()
    {
        Play(3);
        // The lose panel is absent 7.8 s after the startle and present by 8.2 s.
        Run("send deer startRunning", "wait 7.8");
        Assert.Null(Find("losePanel"));
        Said();
        Run("wait 0.4");
        Assert.NotNull(Find("losePanel"));
        Assert.Contains("interstitial for null", Said());
    }

    [Fact]
    public void NextRestartAndMainMenu()
    {
        Play(3);
        Run("click pause", "click restart", "wait 0.05");
        Assert.NotNull(Find("level 3"));
        // "wait 5.1" lets the win panel appear before "next" is clicked; next then stores and
        // loads level 4.
        Run("send body sendMessageOfDeathToParent", "wait 5.1", "click next", "wait 0.05");
        Assert.Equal(4, PlayerPrefs.GetInt(PP.levelToLoadPreference));
        Assert.NotNull(Find("level 4"));
        Run("click pause", "click mainmenu");
        Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void NextAfterLevelFifteenWrapsToLevelOne()
    {
        // Next after level 15 stores 1, not 16, and loads level 1.
        Play(15);
        Run("send body sendMessageOfDeathToParent", "wait 5.1", "click next", "wait 0.05");
        Assert.Equal(1, PlayerPrefs.GetInt(PP.levelToLoadPreference));
        Assert.NotNull(Find("level 1"));
    }

    [Fact]
    public void ZoomTogglesTheScope()
    {
        Play(3);
        Run("click zoom");
        Assert.True(Game.zoomImages.All(g => g.activeSelf));
        Run("click zoom");
        Assert.True(Game.zoomImages.All(g => !g.activeSelf));
    }

    [Fact]
    public void RewardsAreGivenOnlyForAClickedAdAndTheGameResumes()
    {
        Play(3);
        // With "close", the reward is refused: the fail text shows, time keeps running and the
        // button stays.
        Run("click reducespeed");
        Assert.Contains("interstitial for gamecontroller", Said());
        Assert.Equal("点击广告免费降低动物速度", Game.onRewardClick.GetComponent<Text>().text);
        Assert.Equal("未点击广告无法降低动物速度", Get<Text>("onRewardFail").text);
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(Find("reducespeed"));
        ADManager.state = "click";
        Run("click infinitearrow");
        Assert.Equal("已成功领取无限箭矢", Get<Text>("onRewardSuccess").text);
        Assert.Null(Find("infinitearrow"));
        Assert.Null(Find("tips"));
        // At display 4 the deer starts at 3 and 6; the clicked reward drops it to 2 and 4, the
        // display-1 values. The game is left unpaused.
        Run("click reducespeed");
        Assert.Null(Find("reducespeed"));
        Assert.Equal(2, Get<Animal>("deer").walkingSpeed);
        Assert.Equal(4, Get<Animal>("deer").runningSpeed);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find("pausePanel"));
    }

    [Fact]
    public void OutOfArrowsShowsItsTipForOneSecond()
    {
        Play(3);
        // The out-of-arrows tip is removed after one second.
        Run("send gamecontroller LimitFire");
        Assert.Equal("箭矢不足，请先获取无限箭矢！", Get<Text>("onRewardClick").text);
        Run("wait 1");
        Assert.Null(Find("onRewardClick"));
    }

    [Fact]
    public void AnAnimalWandersBetweenWaypointsAndIdlesAtEach()
    {
        Play(3);
        var animal = Get<Animal>("deer");
        var agent = animal.GetComponent<NavMeshAgent>();
        // The first entry of pointsToMove is left out; the animal must start within 0.2 of one of
        // the others.
        var waypoints = animal.pointsToMove.Skip(1).Select(t => t.transform.position).ToList();
        Assert.Contains(waypoints, w => Vector3.Distance(w, animal.transform.position) < 0.2f);
        // Up to 200 frames of 0.05 s, 10 s in all, are allowed to reach the first idle.
        for (int i = 0; i < 200 && animal.GetComponent<Animation>().clip != "idle"; i++)
            Run("wait 0.05");
        Assert.Equal(0, agent.speed);
        Assert.Contains(waypoints, w => Vector3.Distance(w, animal.transform.position) < 1);
        // Idle must still hold 1.9 s later, and walking must resume within four more frames, at
        // walking speed toward a waypoint.
        Run("wait 1.9");
        Assert.Equal("idle", animal.GetComponent<Animation>().clip);
        for (int i = 0; i < 4 && animal.GetComponent<Animation>().clip != "walk"; i++)
            Run("wait 0.05");
        Assert.Equal("walk", animal.GetComponent<Animation>().clip);
        Assert.Equal(animal.walkingSpeed, agent.speed);
        Assert.Contains(agent.destination, waypoints);
    }

    /// <summary>
    /// Rows: display 1 gives 2 and 4; display 2 gives 3 and 6, each 1.5 times as fast.
    /// </summary>
    [Theory]
    [InlineData(1, 2, 4)]
    [InlineData(2, 3, 6)]
    public void AnimalSpeedsAreHalfAgainFasterAtDisplayLevelsTwoToFour(int display, float walking, float running)
    {
        Play(3, display);
        Assert.Equal(walking, Get<Animal>("deer").walkingSpeed);
        Assert.Equal(running, Get<Animal>("deer").runningSpeed);
    }

    [Fact]
    public void AStartledAnimalRunsAndThenHeadsForItsRunningPoint()
    {
        Play(3);
        var animal = Get<Animal>("deer");
        Run("send deer startRunning");
        Assert.Equal("run", animal.GetComponent<Animation>().clip);
        // 6 is the running speed at display 4. About 3 s later the destination switches to
        // runningPoint.
        Assert.Equal(6, animal.GetComponent<NavMeshAgent>().speed);
        Run("wait 3.1");
        Assert.Equal(animal.runningPoint.position, animal.GetComponent<NavMeshAgent>().destination);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void TheHitChildKillsItsAnimalAndTheBodyStays(int sound, bool plays)
    {
        // Rows: sound preference 0 plays the death sound unmuted; 1 leaves it muted and silent.
        PlayerPrefs.SetInt(PP.soundPreference, sound);
        Play(3);
        Run("send body sendMessageOfDeathToParent");
        var deer = Find("deer");
        Assert.Equal(plays, deer.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(!plays, deer.GetComponent<AudioSource>().mute);
        Assert.False(deer.GetComponent<MapMarker>().isActive);
        Assert.True(deer.GetComponent<NavMeshAgent>().isStopped);
        Assert.Equal("die", deer.GetComponent<Animation>().clip);
        // The Animal component is removed while the object stays in the scene with its die clip,
        // stopped agent and inactive marker.
        Assert.Null(deer.GetComponent<Animal>());
    }

    [Fact]
    public void AnArrowLogsOnlyHitsOnTheAnimalLayer()
    {
        Play(3);
        Said();
        // Hitting the terrain must print nothing; only a hit on the deer prints "animal Hit".
        Run("collide arrow terrain");
        Assert.DoesNotContain("animal Hit", Said());
        Run("collide arrow deer");
        Assert.Contains("animal Hit", Said());
    }

    [Fact]
    public void TheLightFlickers()
    {
        Play(3);
        var light = Get<Light>("light");
        // Over eight frames the light is on in exactly four. The order of on and off frames is not
        // checked.
        var states = Enumerable.Range(0, 8).Select(i => { Run("wait 0.05"); return light.enabled; }).ToList();
        Assert.Equal(4, states.Count(s => s));
    }

    [Fact]
    public void MinimapParts()
    {
        Play(3);
        Assert.Equal(50, Get<InnerMap>("minimap").getMapRadius());
        var rotation = new Quaternion(0, 0, 0.7071f, 0.7071f);
        Get<MapArrow>("maparrow").rotate(rotation);
        Assert.Equal(rotation, Find("maparrow").transform.rotation);
        Assert.Same(Find("markergroup").transform, Get<MarkerGroup>("markergroup").MarkerGroupRect);
    }

    /// <summary>
    /// Rows: display 0 asks for neither full-screen ad, 1 only the interstitial, 2 both; the banner
    /// is asked at every level.
    /// </summary>
    [Theory]
    [InlineData(0, false, false)]
    [InlineData(1, true, false)]
    [InlineData(2, true, true)]
    public void SuperSdkAsksTheAdServiceByDisplayLevel(int display, bool interstitial, bool video)
    {
        Start(display);
        var sdk = SuperSDK.getInstance();
        // Starting creates the SDK, which initialises the ad service for AdManager. The same
        // instance is expected after the gameplay scene loads, and its exit quits the game.
        Assert.Contains("init for AdManager", Said());
        Run("click play", "click 1");
        Assert.Same(sdk, SuperSDK.getInstance());
        Said();
        sdk.instl("x");
        sdk.video("x");
        sdk.banner("x");
        var said = Said();
        Assert.Equal(interstitial, said.Contains("interstitial for x"));
        Assert.Equal(video, said.Contains("video for x"));
        Assert.Contains("banner for x", said);
        sdk.exit();
        Assert.True(Engine.quit);
    }
}
