/*
 * Controls the win text, the loss text, the feedback text and the restart button. Start hides all
 * of them. EndGame shows one result text and the restart button, and Pickup shows a short message
 * that fades out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ResultController : MonoBehaviour
{
    private Text won;
    private Text lose;
    private Text feedback;
    private Button restart;
    
    // Start is called before the first frame update
    void Start()
    {
        this.won = GameObject.FindGameObjectWithTag("WonText").GetComponent<Text>();
        this.lose = GameObject.FindGameObjectWithTag("LoseText").GetComponent<Text>();
        this.feedback = GameObject.FindGameObjectWithTag("Feedback").GetComponent<Text>();
        this.restart = GameObject.FindGameObjectWithTag("RestartButton").GetComponent<Button>();
        restart.onClick.AddListener(RestartOnClick);
        this.won.gameObject.SetActive(false);
        this.lose.gameObject.SetActive(false);
        this.feedback.gameObject.SetActive(false);
        this.restart.gameObject.SetActive(false);
    }

    void RestartOnClick()
    {
        // Index 0 is the first scene in the build settings, so restarting always reloads from that
        // scene.
        SceneManager.LoadScene(0);
    }
    
    public void EndGame(bool result)
    {
        if (result)
        {
            this.won.gameObject.SetActive(true);
        }
        else
        {
            this.lose.gameObject.SetActive(true);
        }

        this.restart.gameObject.SetActive(true);
    }

    public void Pickup(string message)
    {
        this.feedback.text = message;
        this.feedback.gameObject.SetActive(true);
        this.feedback.canvasRenderer.SetAlpha(1);
        // Alpha is reset to 1 first, so a new message shows fully even while an older one is
        // fading. The fade takes 1 second of scaled time, so it stops while time is stopped.
        this.feedback.CrossFadeAlpha(0, 1, false);
        
    }
}
