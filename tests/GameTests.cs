/*
 * Tests the race, the menu's keys and the ads through what a player would see. Each test loads a
 * scene and then drives it with frames, triggers, SendMessage calls or GUI presses. It then checks
 * found objects, Text contents, PlayerPrefs and counts of lines in the captured console log. Every
 * test instance starts from Engine.Reset, so scene objects and PlayerPrefs begin empty. Static
 * fields outside the engine carry over between tests: LoadDetails, GlobalData.Instance and the
 * scheduled notifications. Game time moves in 1/64-second frames, while key due times are compared
 * with the real clock.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using FyberPlugin;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Effects;
using UnityStandardAssets.Utility;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test joins the scripts as the example does: its scenes, loaded through SceneManager, driven
// by the engine stand-in's frames; what the stand-in prints is what a player sees.
public class GameTests
{
    /// <summary>
    /// Collects everything printed from the constructor on; Count and the Contains checks search
    /// it.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // Reset ends every object, kept ones too, and clears PlayerPrefs, the time scale and both
        // clocks; BuildScene then routes LoadScene to Scenes.Build.
        Engine.Reset();
        Engine.BuildScene = Scenes.Build;
        // Redirected after Reset, so output from ending the previous test's objects lands in the
        // previous log and not here.
        Console.SetOut(log);
    }

    static void Load(string scene)
    {
        // Engine.Run(0) still runs exactly one frame because of its do-while, so the new
        // components get Awake, OnEnable and Start before the test goes on.
        SceneManager.LoadScene(scene);
        Engine.Run(0);
    }

    static GameObject Find(string name) { return GameObject.Find(name); }

    static string Text(string name) { return Find(name).GetComponent<Text>().text; }

    /// <summary>
    /// The level copies the prefab chosen by LoadDetails.carToLoad, which each test leaves at 0.
    /// </summary>
    static Collider Car() { return Find("Car0(Clone)").GetComponent<Collider>(); }

    static InGameController Game() { return Find("GameController").GetComponent<InGameController>(); }

    /// <summary>
    /// StartCounting holds a due time as DateTime ticks in a string; a missing key reads as 0.
    /// </summary>
    static long DueTicks() { return long.Parse(PlayerPrefs.GetString("StartCounting", "0")); }

    /// <summary>
    /// The seconds from now to the due time must lie within [seconds - 2, seconds]; the 2-second
    /// slack covers the real time spent between setting the due time and this check.
    /// </summary>
    static void AssertDueIn(double seconds) { Assert.InRange(new TimeSpan(DueTicks() - DateTime.Now.Ticks).TotalSeconds, seconds - 2, seconds); }

    /// <summary>
    /// Counts literal occurrences; Regex.Escape keeps characters such as brackets or dots from
    /// acting as patterns.
    /// </summary>
    int Count(string text) { return Regex.Matches(log.ToString(), Regex.Escape(text)).Count; }

    [Fact]
    public void RaceStartsWithTheChosenCarTaggedAndFollowed()
    {
        LoadDetails.carToLoad = 1;
        // LoadScene alone builds the level without running a frame, so Explosion is still active
        // and findable here. After Run(0) the test expects it hidden, and Find returns only active
        // objects.
        SceneManager.LoadScene("Level");
        GameObject explosion = Find("Explosion");
        Engine.Run(0);
        // Put back at once because LoadDetails is static and Engine.Reset doesn't clear it; later
        // tests look for Car0(Clone).
        LoadDetails.carToLoad = 0;
        GameObject car = Find("Car1(Clone)");
        // The clone has one child, Body, which has one child, Wheel; all three must carry the
        // Player tag.
        Transform child = car.transform.Cast<Transform>().Single();
        Assert.All(new[] { car, child.gameObject, child.Cast<Transform>().Single().gameObject }, o => Assert.Equal("Player", o.tag));
        Assert.Same(car.transform, Find("Camera").GetComponent<SmoothFollow>().target);
        Assert.Equal(50000, explosion.GetComponent<ExplosionPhysicsForce>().explosionForce);
        Assert.Equal(1, explosion.GetComponent<ParticleSystemMultiplier>().multiplier);
        Assert.Null(Find("Explosion") ?? Find("Popup") ?? Find("PopupLose"));
        Assert.Equal("1:29", Text("Timer"));
    }

    [Fact]
    public void BombCountsDownInScaledTimeAndExplodesAtZero()
    {
        Load("Level");
        // Load ran one frame, so this makes 65 frames, 65/64 ≈ 1.02 seconds of scaled time, and
        // the 90-second timer is expected to read 1:28.
        Engine.Run(1);
        Assert.Equal("1:28", Text("Timer"));
        Game().PausePlay();
        // With time scale 0 each frame adds no scaled time, so three seconds of frames leave the
        // timer at 1:28.
        Engine.Run(3);
        Assert.Equal("1:28", Text("Timer"));
        Game().PausePlay();
        // 89 more seconds bring scaled time to about 90.02, past the timer's end, where the
        // explosion is expected to show.
        Engine.Run(89);
        Assert.Equal("0:00", Text("Timer"));
        Assert.NotNull(Find("Explosion"));
    }

    [Fact]
    public void FinishLineUnlocksTheNextLevelAndStopsTimeInSlowMotion()
    {
        Load("Level");
        int level = GlobalData.Instance.currentSelectedLevel;
        // The finish reacts on exit, not on enter; the collider comes from the level's copy of the
        // car.
        Find("Finish").SendMessage("OnTriggerExit", Car());
        Assert.True(GlobalData.Instance.IsLevelUnlocked(1));
        Assert.Equal(level + 1, GlobalData.Instance.currentSelectedLevel);
        Assert.NotNull(Find("Popup"));
        Assert.Null(Find("Finish"));
        // Run(4.9) rounds up to 314 frames and Run(0.2) to 13 more. The test expects time scale
        // 0.1 after the first batch and 0 after the second.
        Engine.Run(4.9);
        Assert.Equal(0.1f, Time.timeScale);
        Engine.Run(0.2);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void KillerZoneLosesTheRaceAndStopsTheCountdown()
    {
        Load("Level");
        // After a loss the test expects time stopped, and a PausePlay must not restart the
        // countdown: two seconds of frames later the timer still reads 1:29.
        Find("Killer").SendMessage("OnTriggerEnter", Car());
        Assert.NotNull(Find("PopupLose"));
        Assert.Equal(0, Time.timeScale);
        Game().PausePlay();
        Engine.Run(2);
        Assert.Equal("1:29", Text("Timer"));
    }

    [Fact]
    public void PausePlaySwitchesTimeAndSpriteAndEndsSlowMotion()
    {
        Load("Level");
        Game().PausePlay();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("play", Find("Left (1)").GetComponent<Image>().sprite.name);
        Game().PausePlay();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("pause", Find("Left (1)").GetComponent<Image>().sprite.name);
        // Once the race is finished, PausePlay is expected to set time scale 1 rather than keep
        // the slow motion.
        Game().GameFinished();
        Game().PausePlay();
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void BackToMenuLoadsTheLoadingSceneForTheMenu()
    {
        Load("Level");
        // The null value doesn't matter to a parameterless method, since Engine.Call passes
        // arguments only to methods that take some.
        Find("GameController").SendMessage("BackToMenu", null);
        Assert.Equal("Menu", LoadDetails.levelToLoad);
        Assert.Contains("scene Loading loaded", log.ToString());
        Assert.Null(Find("GameController"));
    }

    [Fact]
    public void BarrelsExplodeForTheirTags()
    {
        Load("Level");
        Find("Barrels").SendMessage("OnTriggerEnter", Car());
        Assert.NotNull(Find("BarrelExplosion1"));
        Assert.NotNull(Find("BarrelExplosion2"));
    }

    [Fact]
    public void FireworksGoOffForThePlayer()
    {
        Load("Level");
        Find("Fireworks").SendMessage("OnTriggerEnter", Car());
        Assert.NotNull(Find("FireworksExplosion"));
    }

    [Fact]
    public void TriggersIgnoreOtherObjects()
    {
        Load("Level");
        Collider cone = Find("Cone").GetComponent<Collider>();
        // The cone's collider isn't tagged Player, so the three enter triggers and the finish's
        // exit must show nothing, stop no time and unlock nothing.
        foreach (string trigger in new[] { "Killer", "Barrels", "Fireworks" }) Find(trigger).SendMessage("OnTriggerEnter", cone);
        Find("Finish").SendMessage("OnTriggerExit", cone);
        // Expected exactly twice in the log across these four calls.
        Assert.Equal(2, Count("NotLanrazo"));
        // Matches the line that SetActive prints when an object becomes visible.
        Assert.Equal(0, Count(" shown"));
        Assert.NotNull(Find("Finish"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(GlobalData.Instance.IsLevelUnlocked(1));
    }

    [Fact]
    public void RadioPlaysOneClipAfterAnotherAndMutes()
    {
        Load("Menu");
        PlayMusic radio = Find("Radio").GetComponent<PlayMusic>();
        // One clip is expected to have played so far. Stopping 0.1 s short of its length keeps
        // isPlaying true; 0.2 s more passes its end, when the second clip is expected.
        Engine.Run(radio.radio.clip.length - 0.1);
        Assert.Equal(1, Count("Radio plays"));
        Engine.Run(0.2);
        Assert.Equal(2, Count("Radio plays"));
        radio.MuteUnmute(true);
        Assert.Equal(0, radio.radio.volume);
        radio.MuteUnmute(false);
        // Unmuting is expected to give 0.7, not the 1 that an AudioSource starts with.
        Assert.Equal(0.7f, radio.radio.volume);
    }

    [Fact]
    public void InterstitialPlaysOnceWithTheRadioMuted()
    {
        Load("Menu");
        Assert.Contains("Fyber started with app id example-app and token example-token", log.ToString());
        // Press runs one frame with that label, so the OnGUI button fires once. The radio must be
        // muted for the ad and set back to 0.7 within that same frame.
        Engine.Press("Request Interstitial");
        Assert.Contains("Radio volume 0\nINTERSTITIAL ad plays\nRadio volume 0.7\n", log.ToString());
        Engine.Press("Show Interstitial");
        // Neither Show button may play a second ad.
        Engine.Press("Show Video");
        Assert.Equal(1, Count("ad plays"));
    }

    [Fact]
    public void RewardedVideoGivesAKeyUnderFive()
    {
        Load("Menu");
        // With keys under five, a watched rewarded video adds one. At five, the next request plays
        // no ad and gives nothing, as the ad count of 1 shows.
        GlobalData.Instance.remainingKeys = 4;
        Find("MenuManager").SendMessage("WatchAdForKeys", null);
        Assert.Equal(5, GlobalData.Instance.remainingKeys);
        Assert.Equal("5", Text("Keys"));
        Find("MenuManager").SendMessage("WatchAdForKeys", null);
        Assert.Equal(5, GlobalData.Instance.remainingKeys);
        Assert.Equal(1, Count("ad plays"));
        GlobalData.Instance.remainingKeys = 4;
        // Callbacks fed by hand: an aborted close and an error status must both give no key.
        FyberCallback.AdFinished(new AdResult { AdFormat = AdFormat.REWARDED_VIDEO, Status = AdStatus.OK, Message = "CLOSE_ABORTED" });
        FyberCallback.AdFinished(new AdResult { AdFormat = AdFormat.REWARDED_VIDEO, Status = AdStatus.Error, Message = "CLOSE_FINISHED" });
        Assert.Equal(4, GlobalData.Instance.remainingKeys);
    }

    [Fact]
    public void RequestWithoutAppIdFailsAndTheRewardFollowsTheLastPurpose()
    {
        // The app id is blanked after LoadScene but before Run(0), because components added by the
        // scene get Awake and Start only in the next frame.
        SceneManager.LoadScene("Menu");
        Find("FyberManager").GetComponent<FyberManager>().androidAppId = "";
        Engine.Run(0);
        GlobalData.Instance.remainingKeys = 3;
        Find("MenuManager").SendMessage("WatchAdForKeys", null);
        Assert.Contains("OnRequestError: ", log.ToString());
        Assert.Equal(3, GlobalData.Instance.remainingKeys);
        // Reset also ends the kept FyberManager, so the next Menu load builds a fresh one with its
        // app id.
        Engine.Reset();
        Load("Menu");
        GlobalData.Instance.remainingKeys = 3;
        Find("MenuManager").SendMessage("WatchAdForLevelUnlock", 2);
        // A level-unlock request followed by the debug GUI's Request Video is expected to count
        // two ads for level 2, the last purpose set, and no key.
        Engine.Press("Request Video");
        Assert.Equal(2, GlobalData.Instance.GetWatchedAdsForLevel(2));
        Assert.Equal(3, GlobalData.Instance.remainingKeys);
        // A keys request then changes the purpose: keys rise from 3 to 4 and level 2 stays at two
        // ads.
        Find("MenuManager").SendMessage("WatchAdForKeys", null);
        Assert.Equal(2, GlobalData.Instance.GetWatchedAdsForLevel(2));
        Assert.Equal(4, GlobalData.Instance.remainingKeys);
    }

    [Fact]
    public void AdsUnlockACarAtItsCount()
    {
        Load("Menu");
        // Car 2 needs 3 ads, as Scenes sets it. Its LockedText still shows after two ads; at the
        // third it hides and its SelectionButton shows.
        Find("MenuManager").SendMessage("WatchAdForCarUnlock", 2);
        Find("MenuManager").SendMessage("WatchAdForCarUnlock", 2);
        Assert.NotNull(Find("LockedText2"));
        Find("MenuManager").SendMessage("WatchAdForCarUnlock", 2);
        Assert.Null(Find("LockedText2"));
        Assert.NotNull(Find("SelectionButton2"));
    }

    [Fact]
    public void AdsUnlockALevelAtTheFifth()
    {
        Load("Menu");
        // Level 1 stays locked after four ads and unlocks at the fifth, with UnlockLevel logged
        // and its lock hidden.
        for (int i = 0; i < 4; i++) Find("MenuManager").SendMessage("WatchAdForLevelUnlock", 1);
        Assert.NotNull(Find("LevelLock1"));
        Find("MenuManager").SendMessage("WatchAdForLevelUnlock", 1);
        Assert.Contains("UnlockLevel", log.ToString());
        Assert.Null(Find("LevelLock1"));
    }

    [Fact]
    public void KeysComeBackForTheTimePassed()
    {
        GlobalData.Instance.remainingKeys = 2;
        // A due time 900 s in the past with 2 keys is expected to give 4 keys and a new due time
        // about 600 s ahead, with the counter reading 09:59.
        PlayerPrefs.SetString("StartCounting", DateTime.Now.AddSeconds(-900).Ticks.ToString());
        Load("Menu");
        Engine.Run(1.1);
        Assert.Equal(4, GlobalData.Instance.remainingKeys);
        AssertDueIn(600);
        Assert.Equal("09:59", Text("KeyCounter"));
        Assert.Equal("4", Text("Keys"));
    }

    [Fact]
    public void KeysStopAtFiveAndTheCounterHides()
    {
        GlobalData.Instance.remainingKeys = 3;
        // 3000 s past due would give more keys than the cap allows; the count stops at 5,
        // StartCounting is deleted and the counter hides.
        PlayerPrefs.SetString("StartCounting", DateTime.Now.AddSeconds(-3000).Ticks.ToString());
        Load("Menu");
        Engine.Run(0.1);
        Assert.Equal(5, GlobalData.Instance.remainingKeys);
        Assert.False(PlayerPrefs.HasKey("StartCounting"));
        Assert.Null(Find("KeyCounter"));
    }

    [Fact]
    public void TakeKeySetsTheDueTimeAndANotification()
    {
        Load("Menu");
        // Taking a key is expected to leave 4, set a due time 600 s ahead and schedule a
        // 600-second notification whose id is saved under notfid.
        Find("MenuManager").SendMessage("TakeKey", null);
        Assert.Equal(4, GlobalData.Instance.remainingKeys);
        AssertDueIn(600);
        Assert.NotNull(Find("KeyCounter"));
        Assert.Equal("4", Text("Keys"));
        Assert.Equal(600, EtceteraAndroid.scheduled[PlayerPrefs.GetInt("notfid")]);
    }

    [Fact]
    public void TakeKeyKeepsANearDueTimeResetsAFarOneAndNeedsAKey()
    {
        Load("Menu");
        KeysManager1 keys = Find("MenuManager").GetComponent<KeysManager1>();
        // A due time 300 s ahead is expected to stay as it is.
        PlayerPrefs.SetString("StartCounting", DateTime.Now.AddSeconds(300).Ticks.ToString());
        long near = DueTicks();
        keys.TakeKey();
        Assert.Equal(near, DueTicks());
        int first = PlayerPrefs.GetInt("notfid");
        // A due time 1000 s ahead is expected to be replaced by one 600 s from now. The earlier
        // notification is cancelled and the new one is set for 1200 s.
        PlayerPrefs.SetString("StartCounting", DateTime.Now.AddSeconds(1000).Ticks.ToString());
        keys.TakeKey();
        AssertDueIn(600);
        Assert.False(EtceteraAndroid.scheduled.ContainsKey(first));
        Assert.Equal(1200, EtceteraAndroid.scheduled[PlayerPrefs.GetInt("notfid")]);
        // With no keys, TakeKey takes none and sets no due time.
        GlobalData.Instance.remainingKeys = 0;
        PlayerPrefs.DeleteKey("StartCounting");
        keys.TakeKey();
        Assert.Equal(0, GlobalData.Instance.remainingKeys);
        Assert.False(PlayerPrefs.HasKey("StartCounting"));
    }

    [Fact]
    public void ReplenishFillsToFiveButNeverLowers()
    {
        Load("Menu");
        GlobalData.Instance.remainingKeys = 2;
        // Replenishing raises 2 to 5 but leaves 7 alone.
        Find("MenuManager").SendMessage("ReplenishKeys", null);
        Assert.Equal(5, GlobalData.Instance.remainingKeys);
        GlobalData.Instance.remainingKeys = 7;
        Find("MenuManager").SendMessage("ReplenishKeys", null);
        Assert.Equal(7, GlobalData.Instance.remainingKeys);
    }

    [Fact]
    public void KeysDisplayShowsTheKeysAtStart()
    {
        GlobalData.Instance.remainingKeys = 3;
        PlayerPrefs.SetString("StartCounting", DateTime.Now.AddSeconds(300).Ticks.ToString());
        // The Keys text must show the stored count right after the first frame.
        Load("Menu");
        Assert.Equal("3", Text("Keys"));
    }

    [Fact]
    public void TestButtonsLogTheirPress()
    {
        Load("Menu");
        // The press is expected to show in the log.
        Find("Buttons").SendMessage("button3", null);
        Assert.Contains("button3 Pressed", log.ToString());
    }
}
