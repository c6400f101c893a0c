/*
 * Runs each script in src/ through the scenes that Example builds, driving time only through
 * Engine.Frame and checking PlayerPrefs, the scripts' static counters and which objects are
 * active. Objects, coroutines, prefs, held keys and time scale are all engine statics that outlive
 * a test, so the constructor clears them before each one. Run, Unlocked and Hidden turn frames,
 * buttons and parts into short values that one assert can compare.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the engine's statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job, through the scripts in src/ in the scenes that the example host builds.
public class Jobs
{
    public Jobs()
    {
        Input.held.Clear();
        // Loading a scene ends its frame by removing every object, coroutine and pending destroy
        // left by the last test; that frame still runs their Update and coroutines first, so prefs
        // are deleted only afterwards.
        Example.Load("Test");
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
    }

    static void Run(float seconds)
    {
        // Frames of 0.5 s until the total reaches the given time: Run(2) runs four frames, at 0,
        // 0.5, 1 and 1.5 s, so exactly 2 s pass.
        for (var time = 0f; time < seconds; time += 0.5f)
            Engine.Frame(0.5f);
    }

    static string Unlocked(SelectionScript selection) =>
        string.Join(" ", new[] { selection.L1, selection.L2, selection.L3, selection.L4, selection.L5 }.Where(b => b.interactable).Select(b => b.gameObject.name));

    // x for a hidden part, - for a shown one.
    static string Hidden(params GameObject[] parts) => string.Concat(parts.Select(p => p.activeSelf ? "-" : "x"));

    [Fact]
    public void SelectionScreenUnlocksUpToTheSavedLevel()
    {
        var first = Example.Selection();
        // Starting from the prefs the constructor emptied, the first frame leaves both LevelNo and
        // PlayCount at 1.
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("LevelNo"), PlayerPrefs.GetInt("PlayCount")));
        Assert.Equal("L1", Unlocked(first));
        Assert.StartsWith("Flight Test\n", first.LevelText.text);
        Assert.False(first.Sound.activeSelf || first.Music.activeSelf);

        Example.Load("Selection");
        PlayerPrefs.SetInt("LevelNo", 3);
        var returning = Example.Selection();
        Assert.Equal("L1 L2 L3", Unlocked(returning));
        Assert.StartsWith("Maritime Ambush\n", returning.LevelText.text);

        Example.Load("Selection");
        // A saved level past the five buttons leaves none of them interactable.
        PlayerPrefs.SetInt("LevelNo", 6);
        Assert.Equal("", Unlocked(Example.Selection()));
    }

    [Fact]
    public void StartGamePlayShowsTheAdAndLoadsThePickedMission()
    {
        var selection = Example.Selection();
        selection.Level4_Fnc();
        Assert.StartsWith("Convoy Strick\n", selection.LevelText.text);
        var console = Console.Out;
        var log = new StringWriter();
        // The AdMob stub writes to the console, so output is captured only around the press and
        // restored before the asserts run.
        Console.SetOut(log);
        selection.Start_GamePlay();
        Console.SetOut(console);
        Assert.True(selection.loadingHolder.activeSelf && selection.loadingMover.activeSelf);
        Assert.Equal("AdMob: interstitial shown\nAdMob: interstitial loaded with the test id\n", log.ToString());
        // The requested scene becomes loadedLevelName only at the end of the next frame.
        Engine.Frame(0.5f);
        Assert.Equal("Env_Scene4", Application.loadedLevelName);
    }

    [Fact]
    public void BackButtonAndEscapeLoadTheMainMenu()
    {
        Example.Selection().Back_To_MainMenu();
        Engine.Frame(0.5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);

        Example.Load("Selection");
        Example.Selection();
        Input.held.Add(KeyCode.Escape);
        Engine.Frame(0.5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void BoatMovesFifteenUnitsASecondAndStopsOnItsPoint()
    {
        var boat = new GameObject("Boat").AddComponent<BoatMovement>();
        boat.MovePoint1 = new GameObject("MovePoint1");
        boat.MovePoint1.transform.position = new Vector3(0, 0, 20);
        Engine.Frame(1);
        // In the first one-second frame the boat covers 15 of the 20 units; in the second the
        // remaining 5 are within the step, so MoveTowards puts it exactly on the point.
        Assert.Equal(new Vector3(0, 0, 15), boat.transform.position);
        Engine.Frame(1);
        Assert.Equal(new Vector3(0, 0, 20), boat.transform.position);
    }

    [Fact]
    public void BoatLosesPartsToBulletsAndGoesOnceToARocket()
    {
        var boat = Example.Target<BoatRocketHit>("Boat1");
        var rocketed = Example.Target<BoatRocketHit>("Boat2");
        Engine.Frame(0.5f);
        // The query is lazy: the seven hits happen only when seen.ToArray() enumerates it below,
        // and only once because it is enumerated once.
        var seen = Enumerable.Range(0, 7).Select(_ =>
        {
            Example.Hit(boat, "HeliBullet");
            return Hidden(boat.cube5, boat.cube4, boat.cube3, boat.cube2, boat.cube1);
        });
        // Each string reads cube5 to cube1; "xx---" means cube5 and cube4 are hidden, and some
        // hits hide no new part.
        Assert.Equal(new[] { "-----", "x----", "xx---", "xx---", "xxx--", "xxxx-", "xxxx-" }, seen.ToArray());
        Example.Hit(boat, "HeliBullet");
        Assert.False(boat.cube1.activeSelf || boat.gameObject);
        Assert.Equal(1, BoatRocketHit.BoatDestoryedCount);
        var effect = Engine.Objects.Single(o => o.name == "Effect(Clone)");
        Engine.Frame(0.5f);
        // The implicit bool of Object is false once the engine removes the clone, so these asserts
        // show it outliving one extra frame and not the next.
        Assert.True(effect);
        Engine.Frame(0.5f);
        Assert.False(effect);

        Example.Hit(rocketed, "Rocket");
        Assert.Equal("xxxxx", Hidden(rocketed.cube5, rocketed.cube4, rocketed.cube3, rocketed.cube2, rocketed.cube1));
        Engine.Frame(0.25f);
        Assert.True(rocketed.gameObject.activeSelf);
        // Hit already ran one 0.5 s frame, so the rocketed boat is still shown at 0.75 s and is
        // deactivated by 1 s.
        Engine.Frame(0.25f);
        Assert.False(rocketed.gameObject.activeSelf);
        Run(2);
        Assert.Equal(2, BoatRocketHit.BoatDestoryedCount);
    }

    [Fact]
    public void VehicleGoesToEightBulletsOrTwoRocketsAndCountsOnce()
    {
        var shot = Example.Target<DestroyConvoy>("Vehicle1");
        var rocketed = Example.Target<DestroyConvoy>("Vehicle2");
        Engine.Frame(0.5f);
        // Level4info is a static that the constructor does not reset, so it is zeroed here before
        // counting.
        LevelClearedScript.Level4info = 0;
        Example.Hit(shot, "HeliBullet", 8);
        Assert.Equal((1, 1), (LevelClearedScript.Level4info, DestroyConvoy.VechileDestroy));
        Assert.False(shot.gameObject);

        Example.Hit(rocketed, "Rocket");
        Assert.Equal("xxx--", Hidden(rocketed.cube5, rocketed.cube4, rocketed.cube3, rocketed.cube2, rocketed.cube1));
        Example.Hit(rocketed, "Rocket");
        Assert.Equal("xxxxx", Hidden(rocketed.cube5, rocketed.cube4, rocketed.cube3, rocketed.cube2, rocketed.cube1));
        // The second rocket raises Level4info at once, while VechileDestroy rises only after the
        // later frames of Run(2).
        Assert.Equal((2, 1), (LevelClearedScript.Level4info, DestroyConvoy.VechileDestroy));
        Run(2);
        Assert.Equal((2, 2), (LevelClearedScript.Level4info, DestroyConvoy.VechileDestroy));
        Assert.False(rocketed.gameObject);
    }

    // Pays the reward 2 s after the counter reaches its target, once even across a long frame, and shows the passed panel.
    static void AssertPaysOnce(dynamic script, int savedLevel, int reward, int levelNo)
    {
        // dynamic lets one helper read the same-named fields of LevelClearedScript and
        // LevelPassedScript.
        GameObject failed = script.LevelFailed, heli = script.HeliSound, collide = script.HelicollideSound;
        // LevelFailed is shown first so the last asserts can see payment hide it.
        failed.SetActive(true);
        PlayerPrefs.SetInt("LevelNo", savedLevel);
        PlayerPrefs.SetInt("Dollar", 100);
        Run(2);
        Assert.Equal(100, PlayerPrefs.GetInt("Dollar"));
        // A long frame resumes every wait that has run out within it.
        Engine.Frame(1);
        // The reward is added once to the 100 set above, the saved level moves to the row's level,
        // and time is frozen.
        Assert.Equal((100 + reward, levelNo, 0f), (PlayerPrefs.GetInt("Dollar"), PlayerPrefs.GetInt("LevelNo"), Time.timeScale));
        Assert.False(heli.GetComponent<AudioSource>().isPlaying || collide.GetComponent<AudioSource>().isPlaying || failed.activeSelf);
        GameObject[] shown = { script.FinalPanel, script.LevelPassed, script.NextBtn, script.PassedText };
        Assert.All(shown, o => Assert.True(o.activeSelf));
    }

    [Theory]
    [InlineData(6, 0, 3, 600, 4)]
    [InlineData(6, 0, 5, 600, 5)]
    [InlineData(0, 4, 1, 1000, 5)]
    public void ClearedMissionPaysOnceTwoSecondsLater(int boats, int level4info, int savedLevel, int reward, int levelNo)
    {
        var cleared = Example.Panel<LevelClearedScript>();
        // This frame runs the script's Awake and Start before the counters are set, so those calls
        // cannot overwrite the values below.
        Engine.Frame(0.5f);
        BoatRocketHit.BoatDestoryedCount = boats;
        LevelClearedScript.Level4info = level4info;
        AssertPaysOnce(cleared, savedLevel, reward, levelNo);
    }

    // No script in src/ raises these counters; the test raises them as other levels' targets would.
    [Theory]
    [InlineData(2, 0, 0, 400, 3)]
    [InlineData(0, 4, 0, 1000, 5)]
    [InlineData(0, 0, 6, 1200, 5)]
    public void PassedMissionPaysOnceTwoSecondsLater(int levelinfo, int level4info, int level5info, int reward, int levelNo)
    {
        var passed = Example.Panel<LevelPassedScript>();
        Engine.Frame(0.5f);
        LevelPassedScript.levelinfo = levelinfo;
        LevelPassedScript.Level4info = level4info;
        LevelPassedScript.Level5info = level5info;
        AssertPaysOnce(passed, 1, reward, levelNo);
    }

    [Fact]
    public void OnlyEnemiesEnteringTheTriggerCount()
    {
        var trigger = new GameObject("Trigger").AddComponent<LevelFailedScript>();
        Engine.Frame(0.5f);
        trigger.gameObject.SendMessage("OnTriggerEnter", new GameObject("Vehicle") { tag = "Enemy" }.AddComponent<Collider>());
        // An object left Untagged enters too but is not counted.
        trigger.gameObject.SendMessage("OnTriggerEnter", new GameObject("Rock").AddComponent<Collider>());
        Assert.Equal(1, LevelFailedScript.countConvoy);
    }
}
