/*
 * Plays the background music and the enemy death sounds. Other code asks for a death sound by
 * setting the static flags, and Update acts on them. When the player enters this trigger, the
 * music changes and the player's out-of-bounds flag is set, which stops firing. EndGame picks the
 * closing track by outcome.
 */
using UnityEngine;

public class OutOfBounds : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip shootingStars;
    public AudioClip september;
    public AudioClip heartWillGoOn;
    public AudioClip champions;
    public bool playing;

    public AudioSource enemyDeathSFXsource;
    public AudioClip wilhelmScream;
    public AudioClip yoda;
    public static bool isEnemyBoss;
    /// <summary>
    /// Set elsewhere to ask for one death sound; Update clears it after the sound starts.
    /// </summary>
    public static bool enemyNeedDieSFX;
    public bool sfxPlaying;
    
    void Start()
    {
        audioSource.clip = september;
        audioSource.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if (enemyNeedDieSFX && !sfxPlaying)
        {
            if (OutOfBounds.isEnemyBoss)
            {
                enemyDeathSFXsource.clip = yoda;
                enemyDeathSFXsource.Play();    
            }
            else
            {
                enemyDeathSFXsource.clip = wilhelmScream;
                enemyDeathSFXsource.Play();
            }

            // Both static flags are cleared here, so one request plays only once and a boss flag
            // cannot carry over into the next, non-boss death.
            OutOfBounds.isEnemyBoss = false;
            OutOfBounds.enemyNeedDieSFX = false;
            this.sfxPlaying = false;
        }
    }
    
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            audioSource.Stop();
            audioSource.clip = shootingStars;
            audioSource.Play();
            // PlayerController checks this flag before firing, so the weapon stays off until
            // ResetStats clears the flag.
            PlayerController.oobTF = true;
        }
    }

    public void EndGame(bool win)
    {
        if (win)
        {
            audioSource.Stop();
            audioSource.clip = champions;
            audioSource.Play();
        }
        else
        {
            audioSource.Stop();
            audioSource.clip = heartWillGoOn;
            audioSource.Play();
        }

        this.playing = true;
    }
}
