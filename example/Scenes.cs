/*
 * Builds both scenes in code. Register maps build index 0 to Menu and 1 to Level, so
 * SceneManager.LoadScene can run them. Each builder creates bare GameObjects carrying the tags,
 * components and field values that the game scripts look up or are handed. The helpers Make, Ui
 * and Box set the name, tag, parent and colliders. Objects passed to Host.MakeTemplate leave the
 * scene and are reached only through the fields that hold them.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Builds the menu (scene 0) and the level (scene 1) in code from the plainest objects the scripts
/// look up; sounds and materials are blank placeholders named after the fields they fill.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Shown as the controls text in both menus, in the same command words that Program.Execute
    /// accepts.
    /// </summary>
    const string Controls = "axis Horizontal/Vertical to move, mouse to aim, hold Fire1 to fire, key Escape to pause";

    public static void Register()
    {
        Host.RegisterScene(0, Menu);
        Host.RegisterScene(1, Level);
    }

    static void Menu()
    {
        MenuButtons("Main Menu", "Start");
        var menu = new GameObject("Menu");
        var buttons = menu.AddComponent<ButtonController>();
        buttons.audioSource = menu.AddComponent<AudioSource>();
        buttons.kahoot = Clip("kahoot");
        new GameObject("GameManager").AddComponent<GameManager>();
        var background = new GameObject("Background");
        // BackgroundController's object gets a named material, whose texture offset Program.Screen
        // prints.
        background.AddComponent<Renderer>().material = Blank("background");
        background.AddComponent<BackgroundController>();
    }

    static void Level()
    {
        // The HUD and the pause menu.
        MenuButtons("Game Menu", "Resume");
        // The Crosshair object gets both an Image and the CooldownController. AddComponent returns
        // the Image, so .gameObject leads back to the same object.
        Ui("Crosshair", null).AddComponent<Image>().gameObject.AddComponent<CooldownController>();
        foreach (string tag in new[] { "CooldownRed", "CooldownBlue", "CooldownEmpty", "Skull" })
        {
            Ui(tag, null).AddComponent<Image>();
        }
        Ui("BossSlider", null).AddComponent<Slider>();
        Ui("HealthSlider", null).AddComponent<Slider>().maxValue = 100;
        Ui("WonText", "You won!");
        Ui("LoseText", "You died!");
        // An empty string still adds a Text component for scripts to fill; only null adds none.
        Ui("Feedback", "");
        foreach (string tag in new[] { "Damage Stat", "Speed Stat", "Width Stat", "Cooldown Stat" })
        {
            Ui(tag, "");
        }
        Ui("RestartButton", "Restart").AddComponent<Button>();

        GameObject menuManager = Make("MenuManager", "MenuManager", new Vector3(0, 0, 0));
        menuManager.AddComponent<PauseController>().audioSource = menuManager.AddComponent<AudioSource>();
        menuManager.AddComponent<ResultController>();

        // Beyond the side door.
        GameObject outside = Make("Out Of Bounds", "Out Of Bounds", new Vector3(30, 0, 20));
        // A trigger 24 wide and 80 deep, centred at x 30. It spans x 18..42 and z -20..60,
        // starting just past the east wall at x 15.
        Box(outside, new Vector3(24, 4, 80), true);
        var oob = outside.AddComponent<OutOfBounds>();
        oob.audioSource = outside.AddComponent<AudioSource>();
        oob.enemyDeathSFXsource = outside.AddComponent<AudioSource>();
        oob.shootingStars = Clip("shootingStars");
        oob.september = Clip("september");
        oob.heartWillGoOn = Clip("heartWillGoOn");
        oob.champions = Clip("champions");
        oob.wilhelmScream = Clip("wilhelmScream");
        oob.yoda = Clip("yoda");

        // Drag stops the player when the keys are let go.
        GameObject player = Make("Player", "Player", new Vector3(0, 0, 0));
        player.AddComponent<Rigidbody>().drag = 5;
        Box(player, new Vector3(1, 1, 1), false);
        var controller = player.AddComponent<PlayerController>();
        controller.audioSource = player.AddComponent<AudioSource>();
        controller.deathSource = player.AddComponent<AudioSource>();
        controller.oof = Clip("oof");
        controller.oofBoosted = Clip("oofBoosted");
        controller.heartWillGoOn = Clip("heartWillGoOn");
        controller.champions = Clip("champions");
        // firePoint is a child at the player's origin. It starts inactive, so its LaserBeam gets
        // no messages and Screen skips it until something activates it.
        controller.firePoint = Make("firePoint", "Untagged", new Vector3(0, 0, 0), player.transform);
        controller.firePoint.AddComponent<LaserBeam>();
        controller.firePoint.SetActive(false);

        // The stub camera centres the 800 by 600 screen on this camera at 20 pixels a unit, so a
        // mouse at 400 300 points straight below it.
        GameObject eye = Make("Main Camera", "MainCamera", new Vector3(0, 20, 0));
        eye.AddComponent<Camera>();
        eye.AddComponent<CameraController>().player = player.transform;

        // The room spans x -15..15 and z -5..20, the boss room z 20..45 above it.
        Wall(-15, 20, 1, 50);
        // The east wall is split: z -5..3 here and z 7..45 below. This leaves a gap at z 3..7 that
        // the side door's 4-deep panel fills.
        Wall(15, -1, 1, 8);
        Wall(15, 26, 1, 38);
        // The south wall at z -5 and the north wall at z 45 are each 30 wide, covering x -15..15.
        Wall(0, -5, 30, 1);
        Wall(0, 45, 30, 1);
        // The two halves of the dividing wall span x -15..-2 and 2..15, leaving a 4-wide gap at x
        // -2..2 for the boss door.
        Wall(-8.5f, 20, 13, 1);
        Wall(8.5f, 20, 13, 1);
        // Each door's reach box is deeper than its panel, so the player triggers the door before
        // touching the panel. The boss door shares its "Boss Room" tag with the boss room object.
        GameObject sideDoor = Door("Untagged", new Vector3(15, 0, 5), new Vector3(0.5f, 2, 4), new Vector3(3, 2, 4));
        GameObject bossDoor = Door("Boss Room", new Vector3(0, 0, 20), new Vector3(4, 2, 0.5f), new Vector3(4, 2, 3));

        GameObject pickup = Make("Health Pickup", "Untagged", new Vector3(0, 0, 0));
        Box(pickup, new Vector3(1, 1, 1), true);
        pickup.AddComponent<HRIController>();
        // The pickup and bullet templates are taken out of play and stay reachable only through
        // the enemies' HRI and bullet fields.
        Host.MakeTemplate(pickup);
        GameObject bullet = Make("Bullet", "Bullet", new Vector3(0, 0, 0));
        bullet.AddComponent<Rigidbody>();
        Box(bullet, new Vector3(0.3f, 0.3f, 0.3f), false);
        bullet.AddComponent<BulletController>();
        Host.MakeTemplate(bullet);

        GameObject melee = Enemy("Enemy_Melee", 1);
        var meleeAI = melee.AddComponent<AIController_Melee>();
        meleeAI.health = 30;
        meleeAI.damage = 5;
        meleeAI.audioSource = melee.AddComponent<AudioSource>();
        meleeAI.smack = Clip("smack");
        meleeAI.wilhelmScream = Clip("wilhelmScream");
        // HRI points at the pickup template, not at an object in play.
        meleeAI.HRI = pickup;
        Host.MakeTemplate(melee);

        GameObject ranged = Enemy("Enemy_Ranged", 1);
        var rangedAI = ranged.AddComponent<AIController_Ranged>();
        rangedAI.health = 20;
        rangedAI.damage = 3;
        rangedAI.audioSource = ranged.AddComponent<AudioSource>();
        rangedAI.smack = Clip("smack");
        rangedAI.pew = Clip("pew");
        rangedAI.wilhelmScream = Clip("wilhelmScream");
        rangedAI.HRI = pickup;
        rangedAI.bullet = bullet;
        // The solid box is 1 wide, so its front face is at 0.5 and the shooter at 0.6 sits just
        // outside it. The boss is 2 wide and uses 1.2.
        rangedAI.shooter = Make("shooter", "Untagged", new Vector3(0, 0, 0.6f), ranged.transform).transform;
        Host.MakeTemplate(ranged);

        GameObject boss = Enemy("Enemy_Boss", 2);
        var bossAI = boss.AddComponent<AIController_Boss>();
        bossAI.health = 100;
        bossAI.damage = 10;
        bossAI.audioSource = boss.AddComponent<AudioSource>();
        bossAI.discord = Clip("discord");
        bossAI.goku = Clip("goku");
        bossAI.yoda = Clip("yoda");
        bossAI.bullet = bullet;
        bossAI.shooter = Make("shooter", "Untagged", new Vector3(0, 0, 1.2f), boss.transform).transform;
        // The boss's four spawners sit near the boss room's corners at x ±10 and z 25 or 40. They
        // are created in play but are not passed to any room.
        bossAI.enemySpawns = new[] { Spawner(melee, -10, 25), Spawner(ranged, 10, 25), Spawner(melee, -10, 40), Spawner(ranged, 10, 40) };
        Host.MakeTemplate(boss);

        // Centred at z 7.5, midway between the walls at -5 and 20. The first room lists both
        // doors; the boss room lists only the boss door.
        Room("Room", new Vector3(0, 0, 7.5f), new[] { sideDoor, bossDoor }, Spawner(melee, -6, 14), Spawner(ranged, 6, 14));
        Room("Boss Room", new Vector3(0, 0, 32), new[] { bossDoor }, Spawner(boss, 0, 38));
        foreach (float x in new[] { -8f, 8f })
        {
            // Box returns the BoxCollider, so .gameObject gets back to the powerup. There are two
            // powerups, at x -8 and 8.
            Box(Make("Powerup", "Untagged", new Vector3(x, 0, 0)), new Vector3(1, 1, 1), true)
                .gameObject.AddComponent<PowerupController>();
        }
    }

    /// <summary>
    /// The nine objects that ButtonController and PauseController look up.
    /// </summary>
    static void MenuButtons(string title, string start)
    {
        Ui("Panel", null).AddComponent<Image>();
        Ui("Title", title);
        Ui("StartButton", start).AddComponent<Button>();
        Ui("OptionsButton", "Options").AddComponent<Button>();
        Ui("QuitButton", "Quit").AddComponent<Button>();
        Ui("MuteToggle", "Mute").AddComponent<Toggle>();
        Ui("ControlsTitle", "Controls");
        Ui("ControlsText", Controls);
        Ui("BackButton", "Back").AddComponent<Button>();
    }

    /// <summary>
    /// The object's name and tag are both set to the tag. A null text leaves the object without a
    /// Text component.
    /// </summary>
    static GameObject Ui(string tag, string text)
    {
        var element = new GameObject(tag) { tag = tag };
        if (text != null)
        {
            element.AddComponent<Text>().text = text;
        }
        return element;
    }

    /// <summary>
    /// The parent is set before localPosition, so the position is relative to the parent. With no
    /// parent it is a world position.
    /// </summary>
    static GameObject Make(string name, string tag, Vector3 position, Transform parent = null)
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.parent = parent;
        made.transform.localPosition = position;
        return made;
    }

    static BoxCollider Box(GameObject owner, Vector3 size, bool trigger)
    {
        var box = owner.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static Material Blank(string name)
    {
        return new Material(Shader.Find("Standard")) { name = name };
    }

    static void Wall(float x, float z, float width, float depth)
    {
        // Every wall is a solid box 2 high, tagged Wall, which Program.Screen skips.
        Box(Make("Wall", "Wall", new Vector3(x, 0, z)), new Vector3(width, 2, depth), false);
    }

    /// <summary>
    /// A trigger box that opens the door, and a child panel that is drawn and stops the beam.
    /// </summary>
    static GameObject Door(string tag, Vector3 position, Vector3 panelSize, Vector3 reach)
    {
        GameObject door = Make("Door", tag, position);
        var controller = door.AddComponent<DoorController>();
        controller.material = Blank("door");
        controller.audioSource = door.AddComponent<AudioSource>();
        controller.door = Clip("door");
        door.AddComponent<Animator>();
        Box(door, reach, true);
        // The panel is tagged "Door" and has a solid box of panelSize. The door itself keeps only
        // the trigger of size reach.
        GameObject panel = Make("Door Panel", "Door", new Vector3(0, 0, 0), door.transform);
        panel.AddComponent<Renderer>();
        Box(panel, panelSize, false);
        return door;
    }

    /// <summary>
    /// An enemy template: a solid box and a trigger box twice as wide that it strikes from.
    /// </summary>
    static GameObject Enemy(string tag, float size)
    {
        GameObject enemy = Make(tag, tag, new Vector3(0, 0, 0));
        Box(enemy, new Vector3(size, size, size), false);
        // With size 1 the solid box is 1 by 1 by 1 and the trigger 2.5 by 1 by 2.5. The boss's
        // size 2 gives 2 by 2 by 2 and 5 by 2 by 5.
        Box(enemy, new Vector3(size * 2.5f, size, size * 2.5f), true);
        enemy.AddComponent<NavMeshAgent>();
        return enemy;
    }

    static GameObject Spawner(GameObject enemy, float x, float z)
    {
        GameObject spawner = Make("Spawner", "Untagged", new Vector3(x, 0, z));
        // The spawner is untagged and holds the enemy template in its enemy field.
        spawner.AddComponent<SpawnController>().enemy = enemy;
        return spawner;
    }

    static void Room(string tag, Vector3 position, GameObject[] doors, params GameObject[] spawners)
    {
        // The room's name and tag are the same, so the "Boss Room" object shares its tag with the
        // boss door.
        var room = Make(tag, tag, position).AddComponent<RoomController>();
        room.doors = doors;
        room.enemySpawners = spawners;
    }
}
