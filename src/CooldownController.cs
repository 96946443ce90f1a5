/*
 * Moves a crosshair to the mouse and fills two images from the player's cooldown value: the blue
 * one always, and the red one only while cooldownEffect is set. Both base methods are overridden
 * without calling base, so this class hides the cursor and follows the mouse itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class CooldownController : CrosshairController
{
    Image cooldown, cooldownBlue;
    PlayerController player;

    protected override void Start()
    {
        Cursor.visible = false;
        cooldown = GameObject.FindGameObjectWithTag("CooldownRed").GetComponent<Image>();
        cooldownBlue = GameObject.FindGameObjectWithTag("CooldownBlue").GetComponent<Image>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
    }

    protected override void Update()
    {
        transform.position = Input.mousePosition;
        if (player.cooldownEffect)
        {
            cooldown.gameObject.SetActive(true);
            cooldown.fillAmount = player.cooldown;
        }
        else
        {
            // The red image is hidden rather than emptied; its fill is set again when it next
            // shows.
            cooldown.gameObject.SetActive(false);
        }
        cooldownBlue.fillAmount = player.cooldown;
    }
}
