// The console host: it plays the Unity engine's part, builds the scenes and takes the player's lines.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Runs the game from a console by standing in for the Unity editor and player. Open points
/// Engine.buildScene at Build, loads the start scene and steps one frame. Do turns each input line
/// into a button click, a mouse position or button edge, and a number of fixed frames, then returns
/// Show's text. Build sets the static buttons field on every scene load, and Do's clicks and Show
/// both read it, so Open must run before Do.
/// </summary>
public static class Program
{
    /// <summary>
    /// Seconds per frame: both single-frame commands and "wait" are counted in steps of this
    /// length.
    /// </summary>
    const float Frame = 0.02f;
    /// <summary>
    /// Dynamic because it holds either scene's button script, so its fields and methods are
    /// resolved only at run time.
    /// </summary>
    static dynamic buttons;

    public static void Main()
    {
        Console.WriteLine(Open());
        // Stops at end of input, when ReadLine gives null.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Do(line));
        }
    }

    public static string Open()
    {
        Engine.buildScene = Build;
        SceneManager.LoadScene("StartMenuScene");
        Engine.Step(Frame);
        return Show();
    }

    public static string Do(string line)
    {
        // A command word, then optional numbers, split on single spaces.
        var word = line.Split(' ');
        if (word[0] == "click")
        {
            // Calls the named public method, with no arguments, on the current scene's button
            // script; after it, the line still steps one frame like any other command.
            buttons.GetType().GetMethod(word[1]).Invoke(buttons, null);
        }
        // Any three-word line sets the mouse first, so "down 400 120" presses at that point, and
        // any other word, such as "move", only moves it.
        if (word.Length == 3)
        {
            Input.mousePosition = new Vector3(float.Parse(word[1]), float.Parse(word[2]));
        }
        // These are set for the next frame only, because Engine.Step clears them at the end of
        // each frame.
        Input.pressed = word[0] == "down";
        Input.released = word[0] == "up";
        // For example, "wait 0.9" gives 0.9 / 0.02 = 45 frames, and every other command steps one
        // frame.
        int frames = word[0] == "wait" ? (int)Math.Round(float.Parse(word[1]) / Frame) : 1;
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(Frame);
        }
        return Show();
    }

    // What the player sees; places are in screen pixels.
    static string Show()
    {
        // FindObjectsOfType skips inactive objects, so popups appear only while open, and the
        // "Life" count falls when a life object is hidden or destroyed.
        var names = Object.FindObjectsOfType<Transform>().Select(t => t.name).ToList();
        var seen = Object.FindObjectsOfType<TextMeshProUGUI>().Select(t => $"{t.text} | lives: {names.Count(n => n == "Life")}").ToList();
        seen.AddRange(names.Where(n => n.EndsWith("Popup")));
        seen.Add($"music {buttons.onOffMusicIMG.sprite.name}, " + (buttons.backgroundMusic.isPlaying ? "playing" : "paused"));
        seen.AddRange(Object.FindObjectsOfType<BladeController>().Select(b => $"blade at {At(b)}" + (b.bladeCollider.enabled ? ", cutting" : "")));
        // Each fruit gets its own line, starting with a newline, after the joined status text.
        return string.Join(" | ", seen) + string.Concat(Object.FindObjectsOfType<FruitController>().Select(f => $"\n{f.name} at {At(f)}"));
    }

    static string At(Component thing)
    {
        // With the stub camera, world (0, 0) becomes screen 400 300.
        var p = Camera.main.WorldToScreenPoint(thing.transform.position);
        return $"{p.x:0} {p.y:0}";
    }

    // The scenes, as the Unity editor would hold them, with every public field wired.
    static void Build(string scene)
    {
        // Every scene gets a camera tagged MainCamera, which Camera.main, and so At, looks for.
        Place("MainCamera", 0, 0).AddComponent<Camera>();
        var holder = new GameObject("Buttons");
        // LoadScene destroys every object before calling this, so buttons always points at the new
        // scene's script.
        buttons = scene == "StartMenuScene" ? holder.AddComponent<ButtonScriptStartScene>() : holder.AddComponent<ButtonScriptMainGame>();
        buttons.backgroundMusic = holder.AddComponent<AudioSource>();
        buttons.onOffMusicIMG = holder.AddComponent<Image>();
        // The image starts on the "on" sprite.
        buttons.onIMG = buttons.onOffMusicIMG.sprite = new Sprite { name = "on" };
        buttons.offIMG = new Sprite { name = "off" };
        if (scene == "StartMenuScene")
        {
            // Only the menu scene's music source is started here.
            buttons.backgroundMusic.Play();
            buttons.settingPopup = Closed("SettingPopup");
            return;
        }
        buttons.PausePopup = Closed("PausePopup");
        var game = new GameObject("GameManager").AddComponent<GameManager>();
        game.scoreText = new GameObject("Score").AddComponent<TextMeshProUGUI>();
        game.live1 = new GameObject("Life");
        game.live2 = new GameObject("Life");
        game.live3 = new GameObject("Life");
        game.winPopUp = Closed("WinPopup");
        game.losePopUp = Closed("LosePopup");
        var spawner = game.spawner = new GameObject("FruitSpawner").AddComponent<FruitSpawner>();
        // Prefabs are made inactive, so the engine never updates them or lets them fall.
        spawner.fruitPrefabs = new[] { "Apple", "Melon", "FruitBoom" }.Select(Prefab).ToArray();
        spawner.spawnPoint = Place("SpawnPoint", 0, -5).transform;
        spawner.spawnPoint2 = Place("SpawnPoint2", -3, -5).transform;
        spawner.spawnPoint3 = Place("SpawnPoint3", 3, -5).transform;
        // A wide strip below the spawn points at y = -5, for falling things to reach.
        Place("DeleteZone", 0, -8).AddComponent<Collider2D>().size = new Vector2(100, 2);
        var blade = Place("Blade", 0, 0).AddComponent<BladeController>();
        blade.bladeCollider = blade.gameObject.AddComponent<Collider2D>();
        blade.trailRenderer = blade.gameObject.AddComponent<TrailRenderer>();
    }

    static GameObject Place(string name, float x, float y)
    {
        // The tag matches the name, so scripts can find the object with CompareTag.
        var thing = new GameObject(name) { tag = name };
        thing.transform.position = new Vector3(x, y);
        return thing;
    }

    static GameObject Closed(string name)
    {
        var thing = new GameObject(name);
        thing.SetActive(false);
        return thing;
    }

    static GameObject Prefab(string name)
    {
        // Has a Transform, then a body, a collider and the fruit script, all on an inactive
        // object.
        var fruit = Closed(name);
        fruit.AddComponent<Rigidbody2D>();
        fruit.AddComponent<Collider2D>();
        fruit.AddComponent<FruitController>();
        return fruit;
    }
}
