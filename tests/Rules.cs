/*
 * Each test starts a level by clicking StartButton, drives it with typed input scripts and walks,
 * then checks player stats, powerups, the locked door, boss stages, menus, bullets and drops.
 * Tests share static PlayerController and LaserBeam fields, and some of them overwrite those
 * fields before acting. Seed gives two Random seeds, one whose first roll is a one and one whose
 * first roll is not, so that drop results repeat on every run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules and branches the features rest on, each played in a freshly loaded level.
/// </summary>
public class Rules : Play
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from this click after the
    /// base constructor has run.
    /// </summary>
    public Rules()
    {
        Type("click StartButton");
    }

    static int Enemies()
    {
        // The boss's helpers count here too, so a count of one after the guards die means only the
        // boss is left.
        return Host.Objects.Count(o => o.tag.StartsWith("Enemy_"));
    }

    [Fact]
    public void HeatLocksAboveOneAndUnlocksAtZero()
    {
        // After 0.9 s of firing, the fire point is still active. At 1.1 s the lock is on and the
        // fire point is off.
        Type("mouse 400 0", "hold Fire1", "wait 0.9");
        Assert.True(Player.firePoint.activeSelf);
        Type("wait 0.2");
        Assert.True(Player.cooldownEffect);
        Assert.False(Player.firePoint.activeSelf);
        Type("wait 3");
        Assert.True(Player.cooldownEffect);
        // While the lock holds, the red bar's fill mirrors the cooldown value.
        Assert.Equal(Player.cooldown, Get<Image>("CooldownRed").fillAmount);
        Type("wait 1.5");
        Assert.False(Player.cooldownEffect);
        Assert.True(Player.firePoint.activeSelf);
    }

    [Theory]
    [InlineData(0, "Damage Increased +")]
    [InlineData(1, "Laser Width Increased!")]
    [InlineData(2, "Cooldown decreased!")]
    [InlineData(3, "Damage taken decreased!")]
    public void EachPowerupGivesItsGain(int id, string message)
    {
        // The width is read before pickup so the check below compares against the starting width.
        float width = LaserBeam.laserWidth;
        First<PowerupController>().powerUpId = id;
        Walk(-8, 0);
        Assert.StartsWith(message, Get<Text>("Feedback").text);
        // Only id 0 may raise laserDamage, to between 2 and 4. The other ids must leave it at 1.
        Assert.InRange(PlayerController.laserDamage, id == 0 ? 2 : 1, id == 0 ? 4 : 1);
        Assert.Equal(id == 1 ? width * 2 : width, LaserBeam.laserWidth);
        // Id 2 must give 0.9 and the others 1, compared to three decimal places.
        Assert.Equal(id == 2 ? 0.9f : 1, PlayerController.cooldownBuild, 3);
        Assert.Equal(id == 3 ? 0.9f : 1, PlayerController.damagemultiplier, 3);
    }

    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void PowerupAtItsLimitIsAPlacebo(int id)
    {
        // Each stat is set at its limit, so picking up id 2, 3 or 4 must leave every stat
        // unchanged and show only the placebo text.
        PlayerController.cooldownBuild = 0.1f;
        PlayerController.damagemultiplier = 0.1f;
        PlayerController.mag = 35;
        First<PowerupController>().powerUpId = id;
        Walk(-8, 0);
        Assert.Equal("Just a placebo... :(", Get<Text>("Feedback").text);
        Assert.Equal(0.1f, PlayerController.cooldownBuild);
        Assert.Equal(0.1f, PlayerController.damagemultiplier);
        Assert.Equal(35, PlayerController.mag);
    }

    [Fact]
    public void DamageTakenMultiplierAndHealthCap()
    {
        // With a multiplier of 0.5, 10 damage costs 5 (100 to 95). Healing 10 is capped at 100.
        // Then 30 damage takes health to 85, and healing 10 puts the slider at 95.
        PlayerController.damagemultiplier = 0.5f;
        Player.TakeDamage(10);
        Assert.Equal(95, Player.health);
        Player.GiveHealth(10);
        Assert.Equal(100, Player.health);
        Player.TakeDamage(30);
        Player.GiveHealth(10);
        Assert.Equal(95, Get<Slider>("HealthSlider").value);
    }

    [Fact]
    public void LockedDoorStaysShutUntilEveryCountedEnemyIsDead()
    {
        var door = Get<DoorController>("Boss Room");
        // Only the melee guard dies, so the door at y 19 must stay locked with no animator
        // trigger.
        Get<AIController_Melee>("Enemy_Melee").Oof(30);
        Walk(0, 19);
        Assert.True(door.locked);
        Assert.False(door.doorOpen);
        Assert.Null(door.GetComponent<Animator>().lastTrigger);
        Get<AIController_Ranged>("Enemy_Ranged").Oof(20);
        // Stepping back to 15 and returning to 19 approaches the door again, now that the ranged
        // guard is also dead.
        Walk(0, 15);
        Walk(0, 19);
        Assert.True(door.doorOpen);
    }

    [Fact]
    public void BossCallsHelpersAndShootsOnlyFromHalfHealth()
    {
        Get<AIController_Melee>("Enemy_Melee").Oof(30);
        Get<AIController_Ranged>("Enemy_Ranged").Oof(20);
        Walk(0, 24);
        var boss = Get<AIController_Boss>("Enemy_Boss");
        // 49 damage leaves the boss in stage 1 with no helpers. One more point moves it to stage 2
        // and adds a helper within 0.1 s.
        boss.Oof(49);
        Type("wait 0.5");
        Assert.Equal(1, boss.stage);
        Assert.Equal(1, Enemies());
        boss.Oof(1);
        Type("wait 0.1");
        Assert.Equal(2, boss.stage);
        Assert.Equal(2, Enemies());
        // A second helper appears between 4.9 s and 5.2 s after stage 2 begins.
        Type("wait 4.8");
        Assert.Equal(2, Enemies());
        Type("wait 0.3");
        Assert.Equal(3, Enemies());
        Walk(0, 31);
        Assert.Contains(Host.Objects, o => o.GetComponent<BulletController>()?.enemy == boss.gameObject);
    }

    [Fact]
    public void EscapeDoesNothingWhileAMenuShows()
    {
        // The second Escape, pressed while Options shows, must change nothing, and time must stay
        // frozen.
        Type("key Escape", "click OptionsButton", "key Escape");
        Assert.Null(Shown("StartButton"));
        Assert.NotNull(Shown("BackButton"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void SavedMuteIsRestoredAtTheNextMenuStart()
    {
        Type("key Escape", "click OptionsButton", "click MuteToggle");
        // Forcing the volume to 1 means a later 0 can only come from the saved mute being restored
        // when scene 0 loads.
        AudioListener.volume = 1;
        SceneManager.LoadScene(0);
        Type("wait 0.1", "click OptionsButton");
        Assert.Equal(0, AudioListener.volume);
        Assert.True(Get<Toggle>("MuteToggle").isOn);
    }

    [Fact]
    public void BulletPassesEnemiesAndBulletsButHurtsThePlayer()
    {
        Transform melee = Shown("Enemy_Melee").transform;
        GameObject bullet = Get<AIController_Ranged>("Enemy_Ranged").bullet;
        Quaternion toPlayer = Quaternion.LookRotation(Player.transform.position - melee.position);
        GameObject first = Object.Instantiate(bullet, melee.position, toPlayer);
        GameObject second = Object.Instantiate(bullet, melee.position, toPlayer);
        Type("wait 0.5");
        // Both bullets survive 0.5 s, so they pass through the melee enemy and each other.
        Assert.True(first && second);
        Type("wait 4");
        Assert.False(first);
        Assert.False(second);
        // Both bullets together take health from 100 to 94.
        Assert.Equal(94, Player.health);
        // The third bullet flies away from the player and must vanish without changing health.
        GameObject third = Object.Instantiate(bullet, new Vector3(0, 0, -3), Quaternion.LookRotation(new Vector3(0, 0, -1)));
        Type("wait 1");
        Assert.False(third);
        Assert.Equal(94, Player.health);
    }

    [Fact]
    public void AnEnemyDropsAHealthPickupOnARollOfOne()
    {
        // The melee kill rolls no one, so it drops nothing. The ranged kill rolls a one, so
        // exactly one pickup exists.
        Random.InitState(Seed(false));
        Get<AIController_Melee>("Enemy_Melee").Oof(30);
        Random.InitState(Seed(true));
        Get<AIController_Ranged>("Enemy_Ranged").Oof(20);
        Type("wait 0.1");
        Assert.Equal(new Vector3(6, 0, 14), Assert.Single(Host.Objects, o => o.GetComponent<HRIController>() != null).transform.position);
    }

    /// <summary>
    /// A seed whose first roll from 1 to 9 is, or is not, a one.
    /// </summary>
    static int Seed(bool one)
    {
        int seed = 0;
        // Seeds 0, 1, 2 and so on are tried until the first Range(1, 10) roll, which is 1 to 9
        // with the upper bound excluded, matches the request. The generator is left seeded, so
        // callers reseed with the result.
        for (Random.InitState(seed); (Random.Range(1, 10) == 1) != one; Random.InitState(++seed))
        {
        }
        return seed;
    }
}
