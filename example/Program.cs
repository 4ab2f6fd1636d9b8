// The engine's part, on the stand-in: loads the "Menu" and "Game" scenes as Unity would, built from the
// real scripts, plays a short game with keys and contacts, and prints what the scripts compute as it changes.
using System;
using System.Collections.Generic;
using Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// All state here is static and every phase advances by calling Play, so Main's steps must stay in
/// order: first the menu phase, then BuildGame, then the input and contact phases that Watch
/// reports on.
/// </summary>
public static class Program
{
    /// <summary>
    /// Simulated seconds, raised by 1/60 for every frame Play runs. It stamps each printed line and
    /// caps the last loop. It ignores Time.timeScale and Application.targetFrameRate, so it can
    /// drift from the engine's own time.
    /// </summary>
    private static float clock;
    /// <summary>
    /// Set by BuildGame and read by Watch, so any Play that passes Watch has to come after
    /// BuildGame.
    /// </summary>
    private static PlayerController player;
    private static GameObject ground;
    /// <summary>
    /// Holds the last value printed under each label; Show writes a line only when a label is new
    /// or its value differs, which cuts per-frame reporting down to the changes.
    /// </summary>
    private static readonly Dictionary<string, string> shown = new Dictionary<string, string>();

    public static int Main()
    {
        GameObject menu = new GameObject("Menu");
        MainMenuController menu_controller = menu.AddComponent<MainMenuController>();
        menu_controller.music = new AudioClip("menu_music");
        // Built after the "Menu" object exists, since Settings looks that object up by name for
        // the panel's menu field.
        Settings(true);
        // Three seconds is 180 frames; the volume is printed with two decimals, so it is reported
        // only when that two-decimal form changes.
        Play(3, () => Show("menu music volume", menu.GetComponent<AudioSource>().volume.ToString("0.00")));
        // The Play button.
        menu_controller.StartGame();
        // Runs one frame so that any scene load is done before BuildGame adds the game's objects.
        // The engine applies a load at the end of a frame and removes every root object, so
        // objects built earlier would be swept away with the old scene.
        Play(1 / 60f, () => Show("scene", SceneManager.GetActiveScene().name));

        BuildGame();
        // One delegate is reused for every phase; Watch ignores frames outside the "Game" scene.
        Action watch = Watch;
        Play(0.5f, watch);
        // Right is held for 1.6 seconds in all (1 + 0.5 + 0.1), with Space held for 0.5 seconds of
        // that, followed by 2 seconds with no keys down.
        Input.Press(KeyCode.RightArrow);
        Play(1, watch);
        Input.Press(KeyCode.Space);
        Play(0.5f, watch);
        Input.Release(KeyCode.Space);
        Play(0.1f, watch);
        Input.Release(KeyCode.RightArrow);
        Play(2, watch);
        // Escape is pressed and released twice, half a second apart, so each press and each
        // release reaches the scripts on a frame of its own.
        for (int i = 0; i < 2; i++)
        {
            Input.Press(KeyCode.Escape);
            Play(0.5f, watch);
            Input.Release(KeyCode.Escape);
            Play(0.5f, watch);
        }
        // The player touches the throne.
        GameObject throne = GameObject.Find("throne");
        // With no physics engine, the host delivers the contact by hand to both bodies, each given
        // the other's collider. SendMessage reaches every script on the object that has the
        // method, enabled or not.
        throne.SendMessage("OnCollisionEnter2D", new Collision2D(player.GetComponent<Collider2D>()));
        player.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(throne.GetComponent<Collider2D>()));
        // Runs one frame at a time until the scene is no longer "Game" or the clock passes 120
        // seconds (about 7200 frames), so a run that never leaves still ends.
        while (SceneManager.GetActiveScene().name == "Game" && clock < 120)
        {
            Play(1 / 60f, watch);
        }
        Show("scene", SceneManager.GetActiveScene().name);
        // The exit code is 0 only if the run ended in "Menu"; staying in "Game" past the cap, or
        // ending in any other scene, gives 1.
        return SceneManager.GetActiveScene().name == "Menu" ? 0 : 1;
    }

    /// <summary>The settings panel, open as its scene loads; its Start loads, applies and hides it.</summary>
    private static GameObject Settings(bool is_main_menu)
    {
        GameObject panel = new GameObject("Settings");
        panel.SetActive(false);
        SettingsMenu settings = panel.AddComponent<SettingsMenu>();
        settings.is_main_menu = is_main_menu;
        settings.debug_menu_obj = new GameObject("debug_toggle", typeof(Toggle));
        settings.cheat_menu_obj = new GameObject("cheat_toggle", typeof(Toggle));
        settings.music_menu_obj = new GameObject("music_slider", typeof(Slider));
        settings.cheat_tip_menu_obj = new GameObject("cheat_tip");
        settings.debug_obj = new GameObject("debug");
        settings.menu = GameObject.Find("Menu");
        panel.SetActive(true);
        return panel;
    }

    private static void BuildGame()
    {
        new GameObject("level_0");
        ground = Body("ground", 0, -1, 20);
        ground.tag = "ground";
        // Tagged and made a trigger so that the player's contact with it arrives as the trigger
        // messages the host sends here and in Watch.
        ground.GetComponent<BoxCollider2D>().isTrigger = true;
        // Rigidbody2D and Animator are added after the script, but the script's Start runs only on
        // the next frame, so both exist by then.
        player = Body("Player", 0, 0, 1).AddComponent<PlayerController>();
        player.gameObject.AddComponent<Rigidbody2D>();
        player.gameObject.AddComponent<Animator>();
        player.fpsText = new GameObject("fps", typeof(TextMeshProUGUI)).GetComponent<TMP_Text>();
        player.jumpPowerText = new GameObject("jump_power", typeof(TextMeshProUGUI)).GetComponent<TMP_Text>();
        GameObject throne = Body("throne", 6, 0, 1);
        throne.AddComponent<ThroneController>();
        new GameObject("Main Camera").AddComponent<CameraController>().throne = throne;
        CreditsController credits = new GameObject("Credits").AddComponent<CreditsController>();
        credits.throne = throne;
        credits.text_title = new GameObject("title", typeof(Text)).GetComponent<Text>();
        credits.text_body = new GameObject("body", typeof(Text)).GetComponent<Text>();
        credits.credisMusic = new AudioClip("credits_music");
        new GameObject("CheatController").AddComponent<CheatController>();
        MenuController pause = new GameObject("PauseMenu").AddComponent<MenuController>();
        pause.pause_menu = new GameObject("pause_menu");
        // The pause menu starts hidden, and the next line gives it its own settings panel with
        // is_main_menu false.
        pause.pause_menu.SetActive(false);
        pause.settings_menu = Settings(false);
        new GameObject("GameController").AddComponent<GameController>();
        // Physics: the player stands in the ground's trigger.
        player.gameObject.SendMessage("OnTriggerStay2D", ground.GetComponent<Collider2D>());
    }

    /// <summary>
    /// Places a root object at (x, y) with a box collider width wide and 1 high; since it has no
    /// parent, the position is a world position.
    /// </summary>
    private static GameObject Body(string name, float x, float y, float width)
    {
        GameObject body = new GameObject(name);
        body.transform.position = new Vector3(x, y, 0);
        body.AddComponent<BoxCollider2D>().size = new Vector2(width, 1);
        return body;
    }

    private static void Play(float seconds, Action each)
    {
        // Steps 1/60-second frames until the requested time is covered. The 1e-4 slack keeps float
        // rounding in passed from adding an extra frame, so Play(0.5f) runs 30 frames and Play(1 /
        // 60f) runs exactly one.
        for (float passed = 0; passed < seconds - 1e-4f; passed += 1 / 60f)
        {
            Engine.Step();
            clock += 1 / 60f;
            // Called after each frame, so it sees the state that frame left behind.
            each();
        }
    }

    /// <summary>Physics for the jump (gravity, leaving and landing on the ground), then what changed.</summary>
    private static void Watch()
    {
        // Watch acts only while the active scene is "Game"; after a scene load, the objects
        // BuildGame made have been removed from the scene.
        if (SceneManager.GetActiveScene().name != "Game")
        {
            return;
        }
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        // The host never gives the player vertical velocity itself; it only carries on a motion
        // the scripts start and leaves a body at rest alone.
        if (body.velocity.y != 0)
        {
            // Leaving the ground is reported only while the player is still parented to it.
            if (player.transform.parent == ground.transform)
            {
                player.gameObject.SendMessage("OnTriggerExit2D", ground.GetComponent<Collider2D>());
            }
            // Position moves with the old velocity, then gravity of 9.81 is applied. For example,
            // at velocity 5 upward and 1/60 s, y rises about 0.083 and velocity drops to about
            // 4.84.
            player.transform.position += new Vector3(0, body.velocity.y * Time.deltaTime, 0);
            body.velocity += Vector2.down * 9.81f * Time.deltaTime;
            // On landing at or below 0, the player is snapped to y 0 (z is also set to 0),
            // stopped, and the ground trigger is reported again.
            if (player.transform.position.y <= 0)
            {
                player.transform.position = new Vector3(player.transform.position.x, 0, 0);
                body.velocity = Vector2.zero;
                player.gameObject.SendMessage("OnTriggerStay2D", ground.GetComponent<Collider2D>());
            }
        }
        Vector3 position = player.transform.position;
        Show("player", $"at ({position.x:0.0}, {position.y:0.0}), velocity y {body.velocity.y:0.0}");
        Show("time scale", Time.timeScale.ToString());
        // Rounded to whole units so that small camera moves do not print a line every frame.
        Show("camera y", ((int)Math.Round(GameObject.Find("Main Camera").transform.position.y)).ToString());
        CreditsController credits = GameObject.Find("Credits").GetComponent<CreditsController>();
        // Title and body are joined and their line breaks replaced, so the credits fit on one
        // output line.
        Show("credits", (credits.text_title.text + " / " + credits.text_body.text).Replace("\n", " | "));
    }

    private static void Show(string label, string value)
    {
        // A label seen for the first time always prints; after that, only a different value does.
        if (!shown.TryGetValue(label, out string last) || last != value)
        {
            shown[label] = value;
            Console.WriteLine($"{clock,6:0.00}s  {label}: {value}");
        }
    }
}
