using UnityEngine;
using UnityEngine.SceneManagement;

public class DoorController : MonoBehaviour
{
    public Material material;
    public Renderer rend;
    public Color currentColor;
    Animator animator;
    public bool doorOpen;
    public bool locked;

    public AudioSource audioSource;
    public AudioClip door;

    void Start()
    {
        rend = GetComponentInChildren<Renderer>();
        // Each door colours its own copy, so doors sharing the material asset keep their colours.
        material = new Material(material);
        material.color = currentColor;
        rend.material = material;
        animator = GetComponent<Animator>();
        audioSource.clip = door;
        audioSource.volume = 0.5f;
    }

    void Update()
    {
        LerpColor();
    }

    private void OnTriggerEnter(Collider col)
    {
        // A locked door ignores the player but still closes on exit if it was open.
        if (col.gameObject.tag == "Player" && !locked)
        {
            doorOpen = true;
            animator.SetTrigger("Open");
            audioSource.Play();
        }
    }

    private void OnTriggerExit(Collider col)
    {
        // Only the player leaving closes an open door, not a bullet or enemy passing through.
        if (col.gameObject.tag == "Player" && doorOpen)
        {
            doorOpen = false;
            animator.SetTrigger("Close");
            audioSource.Play();
        }
    }

    public void Lock()
    {
        locked = true;
    }

    public void Unlock()
    {
        locked = false;
    }

    public void LerpColor()
    {
        // PingPong of time over 1 fades between the base colour and white each second.
        material.color = Color.Lerp(currentColor, Color.white, Mathf.PingPong(Time.time, 1));
        rend.material = material;
    }
}
