/*
 * Tests for the main menu, the settings panel, pausing, the cheat and the debug overlay, driven
 * through the shared scene helpers. The settings tests share Settings, which builds the panel
 * together with either a main menu or the in-game objects that the settings are applied to.
 * AssertShown and AssertAppliedInGame then read those objects back by name. Saved settings go to
 * settings.hoodie under Application.persistentDataPath. The tests call Engine.Reset between two
 * panels and expect the file to survive, so the second panel loads what the first one saved.
 */
using System.IO;
using Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void MainMenuFadesTheMusicInAndStartsOrQuitsTheGame()
    {
        // The music is silent at 0.9 s, playing by 1.4 s at a volume of 0.1 to 0.2, and close to
        // maxVolume 0.5 by 2.9 s.
        var menu = Add<MainMenuController>("Menu");
        menu.music = new AudioClip("menu_music");
        menu.maxVolume = 0.5f;
        Engine.Run(0.9f);
        AudioSource audio = menu.GetComponent<AudioSource>();
        Assert.False(audio.isPlaying);
        Engine.Run(0.5f);
        Assert.True(audio.isPlaying);
        Assert.InRange(audio.volume, 0.1f, 0.2f);
        Engine.Run(1.5f);
        Assert.InRange(audio.volume, 0.5f, 0.54f);

        // StartGame makes "Game" the active scene after one step, and ExitGame ends play.
        menu.StartGame();
        Engine.Step();
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        menu.ExitGame();
        Assert.False(Application.isPlaying);
    }

    /// <summary>The settings panel with its toggles and slider, and what it applies to in either scene.</summary>
    static SettingsMenu Settings(bool mainMenu)
    {
        GameObject panel = Make("Settings");
        // The panel stays inactive until every reference is assigned, so its activation sees the
        // full wiring. The panel is activated and stepped at the end.
        panel.SetActive(false);
        var settings = panel.AddComponent<SettingsMenu>();
        settings.is_main_menu = mainMenu;
        settings.debug_menu_obj = Add<Toggle>("debug_toggle").gameObject;
        settings.cheat_menu_obj = Add<Toggle>("cheat_toggle").gameObject;
        settings.music_menu_obj = Add<Slider>("music_slider").gameObject;
        settings.cheat_tip_menu_obj = Make("cheat_tip");
        settings.debug_obj = Make("debug");
        if (mainMenu)
        {
            settings.menu = Add<MainMenuController>("Menu").gameObject;
        }
        else
        {
            // These objects are what AssertAppliedInGame looks up by name, so the names here must
            // match the names used there.
            Add<CheatController>("CheatController");
            MakePlayer();
            Add<CreditsController>("Credits").throne = Add<ThroneController>("throne").gameObject;
            Add<MusicZone>("music_zone");
        }
        panel.SetActive(true);
        Engine.Step();
        return settings;
    }

    static void AssertShown(SettingsMenu settings, bool debug, bool cheat, float music)
    {
        Assert.Equal(debug, settings.debug_menu_obj.GetComponent<Toggle>().isOn);
        Assert.Equal(cheat, settings.cheat_menu_obj.GetComponent<Toggle>().isOn);
        // The slider holds raw units, and the applied volume is the slider value divided by 1000:
        // 500 gives 0.5 and 250 gives 0.25.
        Assert.Equal(music, settings.music_menu_obj.GetComponent<Slider>().value);
    }

    static void AssertAppliedInGame(SettingsMenu settings, bool debug, bool cheat, float volume)
    {
        Assert.Equal(cheat, Find<CheatController>("CheatController").enabled);
        Assert.Equal(debug, Find<PlayerController>("Player").debug);
        Assert.Equal(debug, settings.debug_obj.activeSelf);
        Assert.Equal(volume, Find<MusicZone>("music_zone").maxVolume);
        // The volume setting reaches both the music zone's maxVolume and the credits audio source.
        Assert.Equal(volume, Find<CreditsController>("Credits").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void SettingsStartFromTheDefaultsWithNoSaveFile()
    {
        SettingsMenu settings = Settings(false);
        // With no saved file, debug and cheat are off and music is at 500. The panel has hidden
        // itself after its first step.
        AssertShown(settings, false, false, 500);
        AssertAppliedInGame(settings, false, false, 0.5f);
        Assert.False(settings.gameObject.activeSelf);
    }

    [Fact]
    public void SavedSettingsAreWrittenAsJsonAppliedAndLoadedByTheNextPanel()
    {
        SettingsMenu settings = Settings(false);
        settings.debug = true;
        settings.cheat = true;
        settings.music_volume = 250;
        settings.SaveSettings();
        // The comparison is on the exact string: the keys appear in the order debug, cheat,
        // music_volume, with no spaces.
        string json = File.ReadAllText(Path.Combine(Application.persistentDataPath, "settings.hoodie"));
        Assert.Equal("{\"debug\":true,\"cheat\":true,\"music_volume\":250}", json);
        AssertAppliedInGame(settings, true, true, 0.25f);

        // A new panel built after the reset reads back the file saved above.
        Engine.Reset();
        settings = Settings(false);
        AssertShown(settings, true, true, 250);
        AssertAppliedInGame(settings, true, true, 0.25f);
    }

    [Fact]
    public void MainMenuSettingsSetTheMenuMusicAndFallBackToDefaultsOnAFileThatIsNotJson()
    {
        string file = Path.Combine(Application.persistentDataPath, "settings.hoodie");
        // On the main menu, a valid file turns on the debug object and sets both the menu's
        // maxVolume and its source volume to 0.25.
        File.WriteAllText(file, "{\"debug\":true,\"cheat\":false,\"music_volume\":250}");
        SettingsMenu settings = Settings(true);
        var menu = Find<MainMenuController>("Menu");
        Assert.True(settings.debug_obj.activeSelf);
        Assert.Equal(0.25f, menu.maxVolume);
        Assert.Equal(0.25f, menu.GetComponent<AudioSource>().volume);

        Engine.Reset();
        // Content that is not JSON falls back to the defaults of 500 and 0.5.
        File.WriteAllText(file, "debug=true");
        settings = Settings(true);
        AssertShown(settings, false, false, 500);
        Assert.False(settings.debug_obj.activeSelf);
        Assert.Equal(0.5f, Find<MainMenuController>("Menu").maxVolume);
    }

    [Fact]
    public void CheatTipShowsOnlyWhileThePanelIsOpenWithCheatOn()
    {
        SettingsMenu settings = Settings(false);
        // The tip is shown when the panel is activated with cheat on and hidden when it is
        // deactivated. With cheat off, it stays hidden.
        settings.cheat = true;
        settings.gameObject.SetActive(true);
        Assert.True(settings.cheat_tip_menu_obj.activeSelf);
        settings.gameObject.SetActive(false);
        Assert.False(settings.cheat_tip_menu_obj.activeSelf);
        settings.cheat = false;
        settings.gameObject.SetActive(true);
        Assert.False(settings.cheat_tip_menu_obj.activeSelf);
    }

    [Fact]
    public void EscapeAndTheControllersMenuButtonsPauseAndResume()
    {
        var menu = Add<MenuController>("Menus");
        menu.pause_menu = Make("pause");
        menu.settings_menu = Make("settings");
        menu.pause_menu.SetActive(false);
        // Escape toggles pause: the first press sets timeScale 0 and shows the pause menu. The
        // second press sets timeScale 1 and hides both the pause and settings menus.
        Tap(KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Assert.True(menu.pause_menu.activeSelf);
        Tap(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.False(menu.pause_menu.activeSelf);
        Assert.False(menu.settings_menu.activeSelf);

        Tap(KeyCode.Space);
        // The menu button depends on the joystick name. For "Wireless Controller", button 7 does
        // nothing and button 9 pauses. For the Xbox name, button 7 toggles, which here resumes.
        Input.SetJoystickNames("Wireless Controller");
        Tap(KeyCode.JoystickButton7);
        Assert.Equal(1, Time.timeScale);
        Tap(KeyCode.JoystickButton9);
        Assert.Equal(0, Time.timeScale);
        Input.SetJoystickNames("Controller (Xbox One For Windows)");
        Tap(KeyCode.JoystickButton7);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void CheatLiftsThePlayerOneLevelOnlyWhileEnabled()
    {
        PlayerController player = MakePlayer(1, 2);
        var cheat = Add<CheatController>("CheatController");
        Engine.Step();
        // UpArrow lifts the player by 15, from y 2 to 17, which is the camera's level height. Once
        // the CheatController is disabled, the key is ignored.
        Tap(KeyCode.UpArrow);
        Assert.Equal(17, player.transform.position.y, 3);
        cheat.enabled = false;
        Tap(KeyCode.UpArrow);
        Assert.Equal(17, player.transform.position.y, 3);
    }

    [Fact]
    public void DebugShowsTheFrameRateAndTheJumpCharge()
    {
        PlayerController player = MakePlayer();
        player.debug = true;
        Ground(player);
        Engine.Run(2);
        // The FPS text reads 59 to 61. Holding Space for 0.05 s charges 0.45, which is 9 per
        // second, and release resets the text to "0".
        Assert.InRange(int.Parse(player.fpsText.text), 59, 61);
        Input.Press(KeyCode.Space);
        Engine.Run(0.05f);
        Assert.Equal(0.45f, float.Parse(player.jumpPowerText.text), 3);
        Input.Release(KeyCode.Space);
        Engine.Step();
        Assert.Equal("0", player.jumpPowerText.text);
    }

    [Fact]
    public void GameControllerCapsTheFrameRateAt60()
    {
        // One step sets Application.targetFrameRate to 60.
        Add<GameController>("GameController");
        Engine.Step();
        Assert.Equal(60, Application.targetFrameRate);
    }
}
