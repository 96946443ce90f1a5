/*
 * Grants one of five random upgrades when the player touches this pickup, then removes the pickup.
 * Start chooses the upgrade and writes the default values into the HUD stat texts. On contact, the
 * trigger changes the matching static in PlayerController or LaserBeam, updates the stat text and
 * shows a message through ResultController.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupController : MonoBehaviour
{
    public int powerUpId;
    private ResultController result;
    private Text speedText;
    private Text damageText;
    private Text widthText;
    private Text cooldownText;
    
    void Start()
    {
        // The int range leaves out 5, giving ids 0 to 4, one of the five cases.
        powerUpId = Random.Range(0, 5);
        result = GameObject.FindGameObjectWithTag("MenuManager").GetComponent<ResultController>();
        damageText = GameObject.FindGameObjectWithTag("Damage Stat").GetComponent<Text>();
        // These defaults match the starting values: damage 1, speed 25, width 0.1, cooldown 1.
        damageText.text = "Damage: " + 1;
        speedText = GameObject.FindGameObjectWithTag("Speed Stat").GetComponent<Text>();
        speedText.text = "Speed: " + 25;
        widthText = GameObject.FindGameObjectWithTag("Width Stat").GetComponent<Text>();
        widthText.text = "Width: " + 0.1;
        cooldownText = GameObject.FindGameObjectWithTag("Cooldown Stat").GetComponent<Text>();
        cooldownText.text = "Cooldown: " + 1d;
    }

    void OnTriggerEnter(Collider collider)
    {
        if(collider.gameObject.CompareTag("Player"))
        {
            switch (this.powerUpId)
            {
                case 0:
                    // The int range leaves out 4, so the bonus is 1 to 3.
                    int increase = Random.Range(1, 4);
                    // laserDamage has no cap; each pickup adds 1 to 3 more.
                    PlayerController.laserDamage += increase;
                    this.damageText.text = "Damage: " + PlayerController.laserDamage;
                    this.result.Pickup("Damage Increased +" + increase + " !");
                    break;
                case 1:
                    // Width doubles with each pickup, from 0.1 to 0.2 to 0.4, with no cap. The new
                    // colour replaces any colour set earlier.
                    LaserBeam.laserWidth *= 2;
                    this.widthText.text = "Width: " + LaserBeam.laserWidth;
                    LaserBeam.color = Color.yellow;
                    this.result.Pickup("Laser Width Increased!");
                    break;
                case 2:
                    // Each pickup lowers heat gain by 0.1 while it is above 0.1, so from 1 it goes
                    // to 0.9, then 0.8, then 0.7. Float rounding is why the text uses two decimal
                    // places.
                    if (PlayerController.cooldownBuild > .1f)
                    {
                        PlayerController.cooldownBuild -= .1f;
                        string temp = PlayerController.cooldownBuild.ToString("F2");
                        // When the two-place value reads 0.70, a fixed text is shown instead of
                        // the number.
                        if (temp == "0.70")
                        {
                            this.cooldownText.text = "Cooldown: 0.69 lmao";    
                        }
                        else
                        {
                            this.cooldownText.text =
                                "Cooldown: " + PlayerController.cooldownBuild.ToString("F2");    
                        }
                        LaserBeam.color = Color.cyan;
                        this.result.Pickup("Cooldown decreased!");
                    }
                    else
                    {
                        this.result.Pickup("Just a placebo... :(");
                    }
                    break;
                case 3:
                    // Uses the same 0.1 steps as cooldown and lowers damage taken while the
                    // multiplier is above 0.1; no stat text shows this value.
                    if (PlayerController.damagemultiplier > .1f)
                    {
                        PlayerController.damagemultiplier -= .1f;
                        this.result.Pickup("Damage taken decreased!"); 
                    }
                    else
                    {
                        this.result.Pickup("Just a placebo... :(");
                    }
                    break;
                case 4:
                    // Speed rises by 1 up to 35, so starting from 25 only ten pickups have an
                    // effect.
                    if (PlayerController.mag < 35)
                    {
                        PlayerController.mag += 1;
                        this.speedText.text = "Speed: " + PlayerController.mag;
                        this.result.Pickup("Speed increased!");
                    }
                    else
                    {
                        this.result.Pickup("Just a placebo... :(");
                    }
                    break;
                // Reached only if the id is outside 0 to 4.
                default:
                    this.result.Pickup("unknown error");
                    break;
            }
            // The pickup is destroyed after every case, so it can apply only once.
            Destroy(gameObject);
        }
    }
}
