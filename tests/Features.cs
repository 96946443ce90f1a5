/*
 * Plays the game from its start menu through typed commands and checks what each feature does.
 * Every test inherits Play's constructor, which resets the host, loads scene 0 and runs one frame.
 * Each test then drives input with Type, Walk and Aim and reads results from tagged objects that
 * are active in the hierarchy, from component fields and from which audio clips are playing. A
 * short wait follows each kill or spawn so that destroyed objects have left and the game has
 * reacted before the checks. Some tests write static game fields such as
 * PlayerController.laserDamage directly, so those values outlive the test unless something else
 * resets them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One short test for each thing the game offers, played from the start.
/// </summary>
public class Features : Play
{
    [Fact]
    public void MainMenu()
    {
        // The menu's audio source is fetched before StartButton is clicked, so the same source can
        // still be checked once the menu is gone.
        AudioSource music = First<ButtonController>().audioSource;
        Assert.True(Playing("kahoot"));
        Type("click OptionsButton");
        // Shown returns null both for a hidden object and for an absent tag, because the lookup
        // skips objects that are not active in the hierarchy.
        Assert.Null(Shown("StartButton"));
        Assert.All(new[] { "MuteToggle", "ControlsTitle", "ControlsText", "BackButton" }, tag => Assert.NotNull(Shown(tag)));
        Type("click BackButton", "wait 1");
        Assert.NotNull(Shown("StartButton"));
        Assert.Null(Shown("MuteToggle"));
        // The extra second of waiting lets the menu background scroll, so its texture offset has
        // moved past 0.05.
        Assert.True(First<BackgroundController>().GetComponent<Renderer>().material.mainTextureOffset.x > 0.05f);
        Type("click StartButton");
        Assert.False(music.isPlaying);
        Assert.NotNull(Shown("Player"));
        SceneManager.LoadScene(0);
        Type("wait 0.1");
        // Reloading the menu scene after a game has started must leave exactly one object holding
        // a GameManager.
        Assert.Single(Host.Objects, o => o.GetComponent<GameManager>() != null);
    }

    [Fact]
    public void Mute()
    {
        Type("click OptionsButton", "click MuteToggle");
        Assert.Equal(0, AudioListener.volume);
        // The defaults passed to GetInt are the opposite of the expected values (0 here, 1 below),
        // so a key that was never written fails the check.
        Assert.Equal(1, PlayerPrefs.GetInt("Mute", 0));
        // The toggle state has to survive starting a game, pausing with Escape and reopening the
        // options.
        Type("click BackButton", "click StartButton", "key Escape", "click OptionsButton");
        Assert.True(Get<Toggle>("MuteToggle").isOn);
        Type("click MuteToggle");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("Mute", 1));
    }

    [Fact]
    public void Quit()
    {
        // Type asserts that a command returns null, so a command that answers "Quit." is run
        // through Program.Execute directly.
        Assert.Equal("Quit.", Program.Execute("click QuitButton"));
        // Clearing the flag lets the second quit, made from the pause menu, be observed on its
        // own.
        Host.quitRequested = false;
        Type("click StartButton", "key Escape");
        Assert.Equal("Quit.", Program.Execute("click QuitButton"));
    }

    [Fact]
    public void MovingAndAiming()
    {
        // Aim maps the screen centre (400, 300) to the camera at 20 pixels per unit, so x = 600
        // points 10 units to the player's right and the player faces +x.
        Type("click StartButton", "mouse 600 300", "axis Horizontal 1", "wait 1");
        Transform player = Shown("Player").transform;
        Assert.True(player.position.x > 2);
        Assert.Equal(1, player.forward.x, 2);
        // The camera follows the player and stays 20 units straight above.
        Assert.Equal(new Vector3(0, 20, 0), Shown("MainCamera").transform.position - player.position);
    }

    [Fact]
    public void Laser()
    {
        Type("click StartButton");
        var melee = Get<AIController_Melee>("Enemy_Melee");
        Aim(melee.transform.position);
        Type("hold Fire1", "wait 0.2");
        Assert.True(Player.firePoint.activeSelf);
        Assert.Equal(19, melee.health);
        // After 0.2 s of firing at the melee enemy it has lost health, and the laser beam is drawn
        // with 16 points.
        Assert.Equal(16, Player.firePoint.GetComponent<LineRenderer>().positions.Length);
        Assert.Equal(Player.cooldown, Get<Image>("CooldownBlue").fillAmount);
        Assert.Equal(Input.mousePosition, Shown("Crosshair").transform.position);
        // One more second of holding fire, 1.2 s in all, overheats the laser: it switches off and
        // the red cooldown bar appears.
        Type("wait 1");
        Assert.False(Player.firePoint.activeSelf);
        Assert.Equal("OVERHEATED!!!", Get<Text>("Feedback").text);
        Assert.NotNull(Shown("CooldownRed"));
    }

    [Fact]
    public void MeleeEnemy()
    {
        Type("click StartButton", "wait 1");
        var melee = Get<AIController_Melee>("Enemy_Melee");
        Assert.Equal(AIController_Melee.State.Wait, melee.currentState);
        // Walking to (-3, 8) brings the player close enough for the melee enemy to leave its Wait
        // state.
        Walk(-3, 8);
        Type("wait 2");
        Assert.Equal(AIController_Melee.State.Attack, melee.currentState);
        float health = Player.health;
        Type("wait 0.5");
        // In the next half second the melee enemy lands exactly one hit, no more.
        Assert.Equal(health - melee.damage, Player.health);
        Assert.True(Playing("smack"));
        melee.Oof(melee.health);
        Type("wait 0.1");
        // Once the 0.1 s wait has let the destroyed enemy leave, the implicit bool conversion
        // gives false.
        Assert.False(melee);
        Assert.Equal(1, Player.enemiesKilled);
        // The room starts with 2 enemies (see RoomsAndDoors), so one kill leaves 1.
        Assert.Equal(1, Get<RoomController>("Room").enemyCount);
        Assert.True(Playing("wilhelmScream"));
    }

    [Fact]
    public void RangedEnemyAndBullets()
    {
        Type("click StartButton");
        Walk(4.5f, 9);
        Type("wait 3");
        Assert.Equal(AIController_Ranged.State.Shoot, Get<AIController_Ranged>("Enemy_Ranged").currentState);
        Assert.True(Playing("pew"));
        Assert.InRange(Player.health, 50, 97);
        // From 100 health, each bullet removes 3, so one hit gives 97 and two give 94; the
        // difference from 100 must be a multiple of 3, with at least one hit taken.
        Assert.Equal(0, (100 - Player.health) % 3);
        // Its own bullet in the ray stands between them, so it chases instead of standing still.
        Walk(12, 11);
        Type("wait 3");
        Assert.InRange(Vector3.Distance(Get<AIController_Ranged>("Enemy_Ranged").transform.position, Player.transform.position), 0, 5);
    }

    [Fact]
    public void Boss()
    {
        Type("click StartButton");
        Walk(0, 24);
        var boss = Get<AIController_Boss>("Enemy_Boss");
        Assert.NotNull(Shown("Skull"));
        // The boss slider starts full at 100, and each Oof(50) below moves the boss one stage on.
        Assert.Equal(100, Get<Slider>("BossSlider").value);
        int enemies = Host.Objects.Count(o => o.tag == "Enemy_Melee" || o.tag == "Enemy_Ranged");
        boss.Oof(50);
        Type("wait 0.1");
        Assert.Equal(2, boss.stage);
        Assert.True(Playing("goku"));
        // Entering stage 2 spawns exactly one extra melee or ranged enemy.
        Assert.Equal(enemies + 1, Host.Objects.Count(o => o.tag == "Enemy_Melee" || o.tag == "Enemy_Ranged"));
        boss.Oof(50);
        Type("wait 0.1");
        Assert.Null(Shown("BossSlider"));
        Assert.True(Playing("yoda"));
        Assert.NotNull(Shown("WonText"));
    }

    [Fact]
    public void BossShotFromAfar()
    {
        Type("click StartButton");
        Walk(0, 21);
        var boss = Get<AIController_Boss>("Enemy_Boss");
        // With the laser damage raised to 10, 0.1 s of fire reaches stage 2 and another 0.1 s
        // kills the boss from z = 21.
        PlayerController.laserDamage = 10;
        Aim(boss.transform.position);
        Type("hold Fire1", "wait 0.1");
        Assert.Equal(2, boss.stage);
        Type("wait 0.1");
        Assert.False(boss);
        Assert.NotNull(Shown("WonText"));
    }

    [Fact]
    public void Pickups()
    {
        Type("click StartButton");
        var powerup = First<PowerupController>();
        // The first powerup is forced to id 4, so the pickup is the speed one, whose effect raises
        // the speed to 26.
        powerup.powerUpId = 4;
        Walk(-8, 0);
        Assert.False(powerup);
        Assert.Equal(26, PlayerController.mag);
        Assert.Equal("Speed: 26", Get<Text>("Speed Stat").text);
        Assert.Equal("Speed increased!", Get<Text>("Feedback").text);
        Player.TakeDamage(15);
        GameObject pickup = Object.Instantiate(Get<AIController_Melee>("Enemy_Melee").HRI, Player.transform.position, Quaternion.identity);
        Type("wait 0.1");
        Assert.False(pickup);
        // 100 - 15 = 85, so the health pickup restored 10 to reach 95.
        Assert.Equal(95, Player.health);
    }

    [Fact]
    public void RoomsAndDoors()
    {
        Type("click StartButton", "wait 0.5");
        Assert.Equal(2, Player.totalEnemies);
        Assert.Equal(2, Get<RoomController>("Room").enemyCount);
        var bossDoor = Get<DoorController>("Boss Room");
        var sideDoor = Host.Objects.Select(o => o.GetComponent<DoorController>()).First(d => d != null && d.tag == "Untagged");
        Assert.True(bossDoor.locked);
        Assert.Equal(Color.red, bossDoor.currentColor);
        Assert.False(sideDoor.locked);
        Assert.Equal(Color.green, sideDoor.currentColor);
        // The door material's red channel is checked to one decimal place, about 0.5.
        Assert.Equal(0.5f, sideDoor.material.color.r, 1);
        Walk(14, 5);
        Assert.True(sideDoor.doorOpen);
        Assert.Equal("Open", sideDoor.GetComponent<Animator>().lastTrigger);
        Assert.True(sideDoor.audioSource.isPlaying);
        // A ranged enemy's bullet placed beside the open door, followed by 2.5 s of waiting, must
        // not close it; only the player walking back to (9, 5) does.
        Object.Instantiate(Get<AIController_Ranged>("Enemy_Ranged").bullet, new Vector3(16, 0, 0), Quaternion.identity);
        Type("wait 2.5");
        Assert.True(sideDoor.doorOpen);
        Walk(9, 5);
        Assert.False(sideDoor.doorOpen);
        Assert.Equal("Close", sideDoor.GetComponent<Animator>().lastTrigger);
        Get<AIController_Melee>("Enemy_Melee").Oof(30);
        Get<AIController_Ranged>("Enemy_Ranged").Oof(20);
        Type("wait 0.1");
        // The boss door unlocks once both of the room's enemies have been killed.
        Assert.False(bossDoor.locked);
    }

    [Fact]
    public void Pause()
    {
        // Fire is held after Escape, so the check below shows that pausing blocks the laser.
        Type("click StartButton", "key Escape", "hold Fire1", "wait 0.2");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Cursor.visible);
        Assert.True(Player.pau);
        Assert.False(Player.firePoint.activeSelf);
        Assert.NotNull(Shown("Panel"));
        Assert.Null(Shown("Crosshair"));
        // The StartButton tag on the pause panel resumes play rather than starting a new game.
        Type("release Fire1", "click StartButton");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Cursor.visible);
        Assert.False(Player.pau);
        Assert.NotNull(Shown("Crosshair"));
        Assert.Null(Shown("Panel"));
    }

    [Fact]
    public void DeathAndRestart()
    {
        Type("click StartButton");
        PlayerController.laserDamage = 3;
        // From 100 health, the first 60 leaves 40 on the slider and the second 60 kills the
        // player.
        Player.TakeDamage(60);
        Assert.Equal(40, Get<Slider>("HealthSlider").value);
        Assert.True(Playing("oof"));
        Player.TakeDamage(60);
        Type("wait 0.1");
        Assert.True(Playing("oofBoosted"));
        Assert.True(Playing("heartWillGoOn"));
        // Death resets the laser damage from 3 back to 1.
        Assert.Equal(1, PlayerController.laserDamage);
        Assert.All(new[] { "LoseText", "Panel", "Title", "QuitButton", "RestartButton" }, tag => Assert.NotNull(Shown(tag)));
        Assert.Null(Shown("WonText"));
        Type("click RestartButton");
        Assert.NotNull(Shown("StartButton"));
        Assert.True(Playing("kahoot"));
    }

    [Fact]
    public void Winning()
    {
        Type("click StartButton");
        Walk(0, 24);
        var boss = Get<AIController_Boss>("Enemy_Boss");
        boss.Oof(boss.health);
        Type("wait 0.1");
        // A win freezes game time and swaps the level music for the victory clip.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Playing("champions"));
        Assert.False(Playing("september"));
        Assert.All(new[] { "WonText", "Panel", "Title", "QuitButton", "RestartButton" }, tag => Assert.NotNull(Shown(tag)));
        Assert.Null(Shown("LoseText"));
    }

    [Fact]
    public void OutOfBoundsAndSound()
    {
        Type("click StartButton");
        Assert.True(Playing("september"));
        Get<AIController_Melee>("Enemy_Melee").Oof(30);
        Type("wait 0.1");
        Assert.True(Playing("wilhelmScream"));
        // The kill above plays the scream through the enemy, so the out-of-bounds flag for an
        // enemy death sound stays false.
        Assert.False(OutOfBounds.enemyNeedDieSFX);
        // Walking to (20, 5) leaves the play area, which swaps the level music for another clip.
        Walk(20, 5);
        Assert.True(Playing("shootingStars"));
        Assert.False(Playing("september"));
        Type("hold Fire1", "wait 0.1");
        // Fire is blocked while the player is out of bounds.
        Assert.False(Player.firePoint.activeSelf);
        var oob = Get<OutOfBounds>("Out Of Bounds");
        oob.EndGame(true);
        Assert.Equal("champions", oob.audioSource.clip.name);
        Assert.True(oob.audioSource.isPlaying);
    }
}
