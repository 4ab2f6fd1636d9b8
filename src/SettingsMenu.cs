/*
 * Holds the debug, cheat and music-volume settings. It loads them from disk at Start, pushes them
 * into the UI toggles and slider, and applies them to either the in-game objects or the main menu,
 * depending on is_main_menu. SaveSettings writes the current values through SaveSystem and
 * reapplies them. Start ends by hiding the menu, and OnEnable later shows the cheat tip only while
 * cheats are on.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{
    private const float init_music_vol = 500f;

    public GameObject debug_menu_obj;
    public GameObject cheat_menu_obj;
    public GameObject music_menu_obj;
    public GameObject cheat_tip_menu_obj;
    public GameObject debug_obj;
    public GameObject menu;

    public bool debug  { get; set; }
    public bool cheat { get; set; }
    public float music_volume { get; set; }
    public bool is_main_menu = false;

    CheatController cheat_obj;
    CreditsController credits;
    PlayerController player;
    MusicZone[] musics;
    MainMenuController main_menu_controller;

    // Start is called before the first frame update
    void Start()
    {
        // This has to run before the toggles, the slider and ApplySettings read the values.
        LoadSettings();

        debug_menu_obj.GetComponent<Toggle>().isOn = debug;
        cheat_menu_obj.GetComponent<Toggle>().isOn = cheat;
        music_menu_obj.GetComponent<Slider>().value = music_volume;

        // The lookups below use names, so objects named CheatController, Credits and Player must
        // be active at Start. In the main menu, only the menu's controller is fetched.
        if (!is_main_menu)
        {
            cheat_obj = GameObject.Find("CheatController").GetComponent<CheatController>();
            credits = GameObject.Find("Credits").GetComponent<CreditsController>();
            player = GameObject.Find("Player").GetComponent<PlayerController>();
            musics = FindObjectsOfType<MusicZone>();
        }
        else
            main_menu_controller = menu.GetComponent<MainMenuController>();

        ApplySettings();
        // Deactivating the menu here runs OnDisable, which also hides the cheat tip.
        gameObject.SetActive(false);
    }

    public void SaveSettings()
    {
        SaveSystem.SaveData(this);
        // Applying right after writing keeps the running game in step with what was saved.
        ApplySettings();
    }

    public void LoadSettings()
    {
        SettingsData data = SaveSystem.LoadSettings();

        if (data != null)
        {
            debug = data.debug;
            cheat = data.cheat;
            music_volume = data.music_volume;
        }
        else
        {
            debug = false;
            cheat = false;
            // With no save file, or one that can't be parsed, the defaults are debug off, cheat
            // off and volume 500, half volume once ApplySettings divides it by 1000.
            music_volume = init_music_vol;
        }
    }

    private void OnEnable()
    {
        cheat_tip_menu_obj.SetActive(cheat);
    }
    
    private void OnDisable()
    {
        cheat_tip_menu_obj.SetActive(false);
    }

    /// <summary>
    /// Pushes the settings into whichever set of objects Start fetched. Volume is kept on a 0 to
    /// 1000 scale, so 250 becomes 0.25 for every music zone and the credits.
    /// </summary>
    private void ApplySettings()
    {
        if (!is_main_menu)
        {
            cheat_obj.enabled = cheat;
            player.debug = debug;
            debug_obj.SetActive(debug);

            float musVol = music_volume / 1000;

            foreach (MusicZone m in musics)
            {
                m.maxVolume = musVol;
                m.SetVolumeClip();
            }

            credits.SetMusicVolume(musVol);
        }
        else
        {
            debug_obj.SetActive(debug);
            float musVol = music_volume / 1000;
            main_menu_controller.maxVolume = musVol;
            main_menu_controller.SetMusicVolume(musVol);
        }
    }

}
