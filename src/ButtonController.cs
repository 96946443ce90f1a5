/*
 * Runs the main menu. Start finds each UI element by tag, hooks up the buttons, plays the menu
 * music, applies the saved mute setting and shows the main buttons with the options group hidden.
 * Options and Back swap which group is visible, and the mute toggle writes its value to
 * PlayerPrefs. Start and StartOnClick are virtual so a subclass can override them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonController : MonoBehaviour
{
    Button button;
    protected GameObject panel;
    protected Text title;
    protected Button startButton;
    protected Button optionsButton;
    protected Button quitButton;
    protected Toggle muteToggle;
    protected Text controlTitle;
    protected Text controls;
    protected Button backButton;
    /// <summary>
    /// 0 means sound on and 1 means muted. It is read only in Start; ChangeAudio saves to
    /// PlayerPrefs but does not update this field.
    /// </summary>
    public int mute;

    public AudioSource audioSource;
    public AudioClip kahoot;

    public virtual void Start()
    {
        // The default of 0 means the game starts unmuted when no setting has been saved.
        mute = PlayerPrefs.GetInt("Mute", 0);

        panel = GameObject.FindGameObjectWithTag("Panel");
        title = GameObject.FindGameObjectWithTag("Title").GetComponent<Text>();
        startButton = GameObject.FindGameObjectWithTag("StartButton").GetComponent<Button>();
        optionsButton = GameObject.FindGameObjectWithTag("OptionsButton").GetComponent<Button>();
        quitButton = GameObject.FindGameObjectWithTag("QuitButton").GetComponent<Button>();
        muteToggle = GameObject.FindGameObjectWithTag("MuteToggle").GetComponent<Toggle>();
        controlTitle = GameObject.FindGameObjectWithTag("ControlsTitle").GetComponent<Text>();
        controls = GameObject.FindGameObjectWithTag("ControlsText").GetComponent<Text>();
        backButton = GameObject.FindGameObjectWithTag("BackButton").GetComponent<Button>();

        startButton.onClick.AddListener(StartOnClick);
        optionsButton.onClick.AddListener(OptionsOnClick);
        quitButton.onClick.AddListener(ExitOnClick);
        backButton.onClick.AddListener(BackOnClick);

        audioSource.clip = kahoot;
        audioSource.Play();

        // isOn is set here before any listener is attached, since OptionsOnClick is where the
        // listener is added, so this does not call ChangeAudio.
        if (mute == 0)
        {
            muteToggle.isOn = false;
            AudioListener.volume = 1f;
        }
        else
        {
            muteToggle.isOn = true;
            AudioListener.volume = 0f;
        }

        startButton.gameObject.SetActive(true);
        optionsButton.gameObject.SetActive(true);
        quitButton.gameObject.SetActive(true);
        muteToggle.gameObject.SetActive(false);
        controlTitle.gameObject.SetActive(false);
        controls.gameObject.SetActive(false);
        backButton.gameObject.SetActive(false);
    }

    public virtual void StartOnClick()
    {
        audioSource.Stop();
        // Loads the scene at build index 1.
        SceneManager.LoadScene(1);
    }

    protected void OptionsOnClick()
    {
        startButton.gameObject.SetActive(false);
        optionsButton.gameObject.SetActive(false);
        quitButton.gameObject.SetActive(false);
        muteToggle.gameObject.SetActive(true);
        // The listener of an earlier opening is removed, so ChangeAudio runs once per toggle.
        muteToggle.onValueChanged.RemoveAllListeners();
        muteToggle.onValueChanged.AddListener((x) =>
        {
            ChangeAudio();
        });
        controlTitle.gameObject.SetActive(true);
        controls.gameObject.SetActive(true);
        backButton.gameObject.SetActive(true);
    }

    protected void ExitOnClick()
    {
        Application.Quit();
    }

    /// <summary>
    /// AudioListener.volume is global, so this mutes or unmutes every sound, and the value is saved
    /// for the next Start.
    /// </summary>
    protected void ChangeAudio()
    {
        if (muteToggle.isOn)
        {
            AudioListener.volume = 0f;
            PlayerPrefs.SetInt("Mute", 1);
        }
        else
        {
            AudioListener.volume = 1f;
            PlayerPrefs.SetInt("Mute", 0);
        }
    }

    protected void BackOnClick()
    {
        startButton.gameObject.SetActive(true);
        optionsButton.gameObject.SetActive(true);
        quitButton.gameObject.SetActive(true);
        muteToggle.gameObject.SetActive(false);
        controlTitle.gameObject.SetActive(false);
        controls.gameObject.SetActive(false);
        backButton.gameObject.SetActive(false);
    }

   
}
