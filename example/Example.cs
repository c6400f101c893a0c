// Does Unity's part for the scripts in src/, on the engine stand-in in stubs/: builds each scene's
// objects in code with the scripts' fields set as a scene would, runs frames, presses buttons by
// calling their handlers and delivers hits and trigger entries as Unity's physics would.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
    const float FrameSeconds = 0.5f;

    public static void Main()
    {
        Console.WriteLine("1. Selection, first play");
        var selection = Selection();
        selection.Start_GamePlay();
        Engine.Frame(FrameSeconds);
        Console.WriteLine("Start loads " + Application.loadedLevelName);

        Console.WriteLine("2. Mission 3, Env_Scene3");
        var cleared = Panel<LevelClearedScript>();
        var boats = Enumerable.Range(1, 6).Select(i => Target<BoatRocketHit>("Boat" + i)).ToArray();
        for (var i = 0; i < boats.Length; i++)
        {
            var point = new GameObject("MovePoint1");
            point.transform.position = new Vector3(i * 10, 0, 100);
            boats[i].gameObject.AddComponent<BoatMovement>().MovePoint1 = point;
        }
        Engine.Frame(FrameSeconds);
        foreach (var boat in boats.Take(3))
            Hit(boat, "HeliBullet", 8);
        foreach (var boat in boats.Skip(3))
            Hit(boat, "Rocket");
        RunUntil(cleared.FinalPanel);
        Console.WriteLine($"Boats destroyed {BoatRocketHit.BoatDestoryedCount}, Dollar {PlayerPrefs.GetInt("Dollar")}, LevelNo {PlayerPrefs.GetInt("LevelNo")}, timeScale {Time.timeScale}");

        Console.WriteLine("3. Selection");
        Load("Selection");
        selection = Selection();
        selection.Start_GamePlay();
        Engine.Frame(FrameSeconds);
        Console.WriteLine("Start loads " + Application.loadedLevelName);

        Console.WriteLine("4. Mission 4, Env_Scene4");
        cleared = Panel<LevelClearedScript>();
        var trigger = new GameObject("Trigger").AddComponent<LevelFailedScript>();
        var vehicles = Enumerable.Range(1, 4).Select(i => Target<DestroyConvoy>("Vehicle" + i)).ToArray();
        Engine.Frame(FrameSeconds);
        trigger.gameObject.SendMessage("OnTriggerEnter", vehicles[0].gameObject.AddComponent<Collider>());
        foreach (var vehicle in vehicles.Take(2))
            Hit(vehicle, "HeliBullet", 8);
        foreach (var vehicle in vehicles.Skip(2))
            Hit(vehicle, "Rocket", 2);
        RunUntil(cleared.FinalPanel);
        Console.WriteLine($"Level4info {LevelClearedScript.Level4info}, VechileDestroy {DestroyConvoy.VechileDestroy}, countConvoy {LevelFailedScript.countConvoy}, Dollar {PlayerPrefs.GetInt("Dollar")}, LevelNo {PlayerPrefs.GetInt("LevelNo")}");

        Console.WriteLine("5. Selection");
        Load("Selection");
        Selection();
        Input.held.Add(KeyCode.Escape);
        Engine.Frame(FrameSeconds);
        Console.WriteLine("Escape loads " + Application.loadedLevelName);
    }

    // The host's menu loading a scene whose objects are built next.
    public static void Load(string scene)
    {
        Application.LoadLevel(scene);
        Engine.Frame(FrameSeconds);
    }

    // The selection scene after its first frame, printing the unlocked levels and the briefing.
    public static SelectionScript Selection()
    {
        new GameObject("GoogleAnalytics").AddComponent<GoogleAnalytics>();
        var selection = new GameObject("Selection").AddComponent<SelectionScript>();
        foreach (var part in Wire(selection, "StartBtn", "Sound", "Music", "loadingHolder", "loadingMover").Skip(3))
            part.SetActive(false);
        selection.LevelText = new GameObject("LevelText").AddComponent<Text>();
        var buttons = new[] { "L1", "L2", "L3", "L4", "L5" }.Select(name => new GameObject(name).AddComponent<Button>()).ToArray();
        foreach (var button in buttons)
            typeof(SelectionScript).GetField(button.gameObject.name).SetValue(selection, button);
        Engine.Frame(FrameSeconds);
        Console.WriteLine("Unlocked: " + string.Join(" ", buttons.Where(b => b.interactable).Select(b => b.gameObject.name)));
        Console.WriteLine("Briefing: " + selection.LevelText.text?.Split('\n')[0]);
        return selection;
    }

    // A boat or vehicle with five parts and an Effect.
    public static T Target<T>(string name) where T : MonoBehaviour, new()
    {
        var target = new GameObject(name) { tag = "Enemy" }.AddComponent<T>();
        Wire(target, "cube1", "cube2", "cube3", "cube4", "cube5", "Effect");
        typeof(T).GetField("LifeTimeEffect").SetValue(target, 1f);
        return target;
    }

    // A LevelClearedScript or LevelPassedScript with its hidden panel objects and two playing
    // sounds, in a mission scene with its analytics object.
    public static T Panel<T>() where T : MonoBehaviour, new()
    {
        new GameObject("GoogleAnalytics").AddComponent<GoogleAnalytics>();
        var script = new GameObject(typeof(T).Name).AddComponent<T>();
        foreach (var part in Wire(script, "FinalPanel", "LevelPassed", "LevelFailed", "PassedText", "NextBtn"))
            part.SetActive(false);
        foreach (var sound in Wire(script, "HeliSound", "HelicollideSound"))
            sound.AddComponent<AudioSource>();
        return script;
    }

    // Sets each named GameObject field of the script to a new object of that name.
    static GameObject[] Wire(MonoBehaviour script, params string[] fields) =>
        fields.Select(field =>
        {
            var part = new GameObject(field);
            script.GetType().GetField(field).SetValue(script, part);
            return part;
        }).ToArray();

    // Shots of the tag, one a frame, as Unity's physics delivers them.
    public static void Hit(MonoBehaviour target, string tag, int shots = 1)
    {
        var shot = new GameObject(tag) { tag = tag };
        for (var i = 0; i < shots; i++)
        {
            target.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = shot });
            Engine.Frame(FrameSeconds);
        }
    }

    public static void RunUntil(GameObject shown)
    {
        for (var i = 0; i < 100 && !shown.activeSelf; i++)
            Engine.Frame(FrameSeconds);
    }
}
