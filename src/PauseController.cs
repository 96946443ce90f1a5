/*
 * Shows and hides the pause menu, the options controls and the in-game HUD, and keeps the player's
 * pause flag in step with them. Start finds every UI element by tag, wires the buttons, applies
 * the saved mute setting and hides the menus and the boss bar. After that, Pause, StartOnClick and
 * Basic switch between the menu and the HUD. Each lookup needs its tagged object to exist, because
 * GetComponent is called straight on the result of FindGameObjectWithTag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class PauseController : ButtonController
{
    private PlayerController player;
    private Image cross;
    private Image cooldown;
    private Image cooldownBlue;
    private Image cooldownEmpty;
    private Slider boss;
    private Image skull;
    
    
    public override void Start()
    {
        // interactables
        this.mute = PlayerPrefs.GetInt("Mute", 0);
        panel = GameObject.FindGameObjectWithTag("Panel");
        title = GameObject.FindGameObjectWithTag("Title").GetComponent<Text>();
        startButton = GameObject.FindGameObjectWithTag("StartButton").GetComponent<Button>();
        optionsButton = GameObject.FindGameObjectWithTag("OptionsButton").GetComponent<Button>();
        quitButton = GameObject.FindGameObjectWithTag("QuitButton").GetComponent<Button>();
        muteToggle = GameObject.FindGameObjectWithTag("MuteToggle").GetComponent<Toggle>();
        controlTitle = GameObject.FindGameObjectWithTag("ControlsTitle").GetComponent<Text>();
        controls = GameObject.FindGameObjectWithTag("ControlsText").GetComponent<Text>();
        backButton = GameObject.FindGameObjectWithTag("BackButton").GetComponent<Button>();

        // from player controller
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();

        // weapon
        cross = GameObject.FindGameObjectWithTag("Crosshair").GetComponent<Image>();
        cooldown = GameObject.FindGameObjectWithTag("CooldownRed").GetComponent<Image>();
        cooldownBlue = GameObject.FindGameObjectWithTag("CooldownBlue").GetComponent<Image>();
        cooldownEmpty = GameObject.FindGameObjectWithTag("CooldownEmpty").GetComponent<Image>();
        boss = GameObject.FindGameObjectWithTag("BossSlider").GetComponent<Slider>();
        skull = GameObject.FindGameObjectWithTag("Skull").GetComponent<Image>();
        
        // attach events to buttons
        startButton.onClick.AddListener(StartOnClick);
        optionsButton.onClick.AddListener(OptionsOnClick);
        quitButton.onClick.AddListener(ExitOnClick);
        backButton.onClick.AddListener(BackOnClick);
        
        // A saved "Mute" value of 0 means sound on. Any other value mutes by setting the global
        // listener volume to 0, and the toggle is set so it shows the stored state.
        if (this.mute == 0)
        {
            muteToggle.isOn = false;
            AudioListener.volume = 1;
        }
        else
        {
            muteToggle.isOn = true;
            AudioListener.volume = 0;
        }

        // The menu and the boss bar start hidden, and the HUD images keep whatever state the scene
        // gives them. The boss bar stays hidden until BossSliderOn is called.
        panel.gameObject.SetActive(false);
        title.gameObject.SetActive(false);
        startButton.gameObject.SetActive(false);
        optionsButton.gameObject.SetActive(false);
        quitButton.gameObject.SetActive(false);
        
        muteToggle.gameObject.SetActive(false);
        controlTitle.gameObject.SetActive(false);
        controls.gameObject.SetActive(false);
        backButton.gameObject.SetActive(false);

        boss.gameObject.SetActive(false);
        skull.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resumes play from the pause menu: it hides every menu element, restores time, hides the
    /// cursor and brings back the crosshair and cooldown images. Hiding the cursor matters because
    /// PlayerController opens the pause menu only while the cursor is hidden.
    /// </summary>
    public override void StartOnClick()
    {
        panel.gameObject.SetActive(false);
        title.gameObject.SetActive(false);
        startButton.gameObject.SetActive(false);
        optionsButton.gameObject.SetActive(false);
        quitButton.gameObject.SetActive(false);
        muteToggle.gameObject.SetActive(false);
        controlTitle.gameObject.SetActive(false);
        controls.gameObject.SetActive(false);
        backButton.gameObject.SetActive(false);
        Time.timeScale = 1;
        Cursor.visible = false;
        cross.gameObject.SetActive(true);
        cooldown.gameObject.SetActive(true);
        cooldownBlue.gameObject.SetActive(true);
        cooldownEmpty.gameObject.SetActive(true);

        // Clearing this flag lets PlayerController fire again.
        player.pau = false;
    }

    /// <summary>
    /// Swaps the HUD for the menu and sets the player's pause flag, which blocks firing. The caller
    /// in PlayerController stops time and shows the cursor.
    /// </summary>
    public void Pause()
    {
        cross.gameObject.SetActive(false);
        cooldown.gameObject.SetActive(false);
        cooldownBlue.gameObject.SetActive(false);
        cooldownEmpty.gameObject.SetActive(false);

        panel.gameObject.SetActive(true);
        title.gameObject.SetActive(true);
        startButton.gameObject.SetActive(true);
        optionsButton.gameObject.SetActive(true);
        quitButton.gameObject.SetActive(true);
        
        player.pau = true;
    }
    
    /// <summary>
    /// End-of-game view: like Pause, but it shows only the panel, the title and the quit button. It
    /// does not touch the player's pause flag; PlayerController's end branch stops time before
    /// calling it.
    /// </summary>
    public void Basic()
    {
        cross.gameObject.SetActive(false);
        cooldown.gameObject.SetActive(false);
        cooldownBlue.gameObject.SetActive(false);
        cooldownEmpty.gameObject.SetActive(false);

        panel.gameObject.SetActive(true);
        title.gameObject.SetActive(true);
        quitButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// The boss bar and the skull icon are shown and hidden together; Start hides both.
    /// </summary>
    public void BossSliderOn()
    {
        boss.gameObject.SetActive(true);
        skull.gameObject.SetActive(true);
    }
    
    public void BossSliderOff()
    {
        boss.gameObject.SetActive(false);
        skull.gameObject.SetActive(false);
    }
}
