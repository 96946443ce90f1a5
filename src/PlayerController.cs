/*
 * Moves and aims the player, runs the laser's heat meter, tracks health and ends the match. Each
 * FixedUpdate reads the mouse and the movement axes, applies force, and turns the fire point on or
 * off as heat builds. Once the static end flag is set, it stops time instead and passes the
 * outcome to ResultController and PauseController. The values that pickups change are static, so
 * they keep their values when the scene reloads; Start and ResetStats set them back to their
 * defaults.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioSource deathSource;
    public AudioClip oof;
    public AudioClip oofBoosted;
    public AudioClip heartWillGoOn;
    public AudioClip champions;
    
    private Rigidbody rgbdy;
    /// <summary>
    /// Movement force scale; it starts at 25, and pickups raise it to at most 35.
    /// </summary>
    public static int mag;
    public float health;
    public int enemiesKilled;
    public int totalEnemies;
    /// <summary>
    /// Heat gained per second of firing; pickups lower it in steps of 0.1.
    /// </summary>
    public static float cooldownBuild;
    /// <summary>
    /// Scales incoming damage; pickups lower it from 1.
    /// </summary>
    public static float damagemultiplier;
    public GameObject firePoint;
    public static int laserDamage;
    public float cooldown;
    public bool cooldownEffect;
    /// <summary>
    /// Static so any script can end the match; while it is true, FixedUpdate runs the end-screen
    /// branch.
    /// </summary>
    public static bool end;
    public bool pau;
    
    private PauseController pause;
    private ResultController result;
    private Slider slider;
    private OutOfBounds oob;
    public static bool oobTF;


    private void Awake()
    {
        // Restores normal time on load, because pausing and the end screen set the global time
        // scale to 0 and that value is still in place after a scene reload.
        Time.timeScale = 1;
    }
    
    // Start is called before the first frame update
    void Start()
    {
        rgbdy = GetComponent<Rigidbody>();
        health = 100f;
        pause = GameObject.FindGameObjectWithTag("MenuManager").GetComponent<PauseController>();
        result = GameObject.FindGameObjectWithTag("MenuManager").GetComponent<ResultController>();
        slider = GameObject.FindGameObjectWithTag("HealthSlider").GetComponent<Slider>();
        oob = GameObject.FindGameObjectWithTag("Out Of Bounds").GetComponent<OutOfBounds>();
        slider.value = health;
        PlayerController.end = false;
        PlayerController.laserDamage = 1;
        this.cooldown = 0;
        this.cooldownEffect = false;
        PlayerController.cooldownBuild = 1f;
        PlayerController.damagemultiplier = 1f;
        PlayerController.mag = 25;
        this.deathSource.clip = heartWillGoOn;
        oobTF = false;
    }

    // Called every fixed physics step
    void FixedUpdate()
    {
        // player look where mouse is pointing
        if (!PlayerController.end)
        {
            Vector3 mousePos = Input.mousePosition;
            // The player's height is passed as the cursor's depth from the camera when the world
            // point is worked out.
            Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(mousePos.x, 
                mousePos.y, this.transform.position.y));
            Vector3 playerDirection = mouseWorldPos - this.transform.position;
            // Setting y to zero keeps the player upright, so the player turns only about the
            // vertical axis.
            this.transform.rotation = Quaternion.LookRotation(new Vector3(playerDirection.x, 
                0, playerDirection.z));

            // player movement
            float horizontal = Input.GetAxis("Horizontal");
            float vertical = Input.GetAxis("Vertical");
            
            Vector3 directionVector = new Vector3(horizontal, 0, vertical);
            // Axis values run from -1 to 1, so the force on each axis is at most mag per step.
            rgbdy.AddForce(directionVector * PlayerController.mag);

            // A hidden cursor means play is running. After this the cursor is visible, so Escape
            // does nothing more until StartOnClick hides the cursor again.
            if (Input.GetKeyDown(KeyCode.Escape) && !Cursor.visible)
            {
                this.pause.Pause();
                Cursor.visible = true;
                Time.timeScale = 0;
            }

            // Player shoots
            if (Input.GetButton("Fire1") && !this.pau && !this.cooldownEffect && !PlayerController.oobTF)
            {
                this.firePoint.SetActive(true);
                // Heat rises by cooldownBuild per second: at 1 it passes 1 after about one second
                // of holding fire, and at 0.5 after about two seconds.
                this.cooldown += Time.deltaTime * PlayerController.cooldownBuild;
                if (this.cooldown > 1)
                {
                    // Once this is set, firing stays locked until the heat drains all the way to
                    // 0, not just below 1.
                    this.cooldownEffect = true;
                }

            }
            else
            {
                this.firePoint.SetActive(false);
                if (this.cooldown > 0)
                {
                    // Heat drains at a fixed 0.25 per second, so a full meter of 1 takes about
                    // four seconds to empty.
                    this.cooldown -= Time.deltaTime * 0.25f;
                }
                else
                {
                    this.cooldownEffect = false;
                }
            }
            // check if weapon overheated
            if (this.cooldown >= 1)
            {
                // This runs on every step while heat is at or above 1, and each call restarts the
                // message fade.
                this.result.Pickup("OVERHEATED!!!");
            }
            
        }
        else
        {
            this.oob.audioSource.Stop();
            Time.timeScale = 0;
            Cursor.visible = true;
            this.firePoint.SetActive(false);
            this.pause.Basic();

            // Health above 0 in this branch counts as a win; when Death sets the flag, health is
            // at or below 0, which counts as a loss.
            if (this.health > 0)
            {
                this.result.EndGame(true);
                this.deathSource.clip = champions;
                this.deathSource.Play();
            }
            else
            {
                this.result.EndGame(false);    
            }
        }
    }
    
    public void TakeDamage(int damage)
    {
        // Damage is scaled by the multiplier; for example, 10 damage at a multiplier of 0.8 costs
        // 8 health.
        this.health -= damage * PlayerController.damagemultiplier;
        this.slider.value = this.health;
        this.audioSource.clip = this.oof;
        this.audioSource.Play();
        // At or below 0, the death sounds play and Death sets the end flag, which FixedUpdate
        // turns into the loss screen.
        if (this.health <= 0)
        {
            this.audioSource.clip = this.oofBoosted;
            this.audioSource.volume = 0.5f;
            this.audioSource.Play();
            this.oob.audioSource.Stop();
            this.deathSource.Play();
            Death();
        }
    }

    public void GiveHealth(float hp)
    {
        // Caps health at 100: at 90 health, 20 hp gives 100, not 110.
        if (hp + this.health > 100)
        {
            this.health = 100;
        }
        else
        {
            this.health += hp;    
        }
        
        this.slider.value = this.health;
    }

    private void Death()
    {
        ResetStats();
        this.firePoint.SetActive(false);
        PlayerController.end = true;
    }

    /// <summary>
    /// Pickups change these statics, and the statics keep their values across a scene reload. This
    /// sets them back, including the laser's colour and width, which Start does not reset.
    /// </summary>
    private void ResetStats()
    {
        PlayerController.mag = 25;
        PlayerController.damagemultiplier = 1;
        PlayerController.cooldownBuild = 1;
        PlayerController.laserDamage = 1;
        LaserBeam.color = Color.red;
        LaserBeam.laserWidth = 0.1f;
        PlayerController.oobTF = false;
    }
    
    
}
