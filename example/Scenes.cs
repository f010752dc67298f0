/*
 * Builds the two scenes in code for Program to register, one builder per build index; SceneManager
 * runs a builder only after destroying the previous scene. The helpers below create every object,
 * and each object joins the scene from its constructor on, so the order here is also the order in
 * which behaviours are found and started. The arena wires the player, its four guns, the HUD
 * texts, the shop, the spawner with its spawn points and inactive enemy templates, and the bullet
 * prefabs into the public fields the scripts read.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// The two scenes as the editor would hold them, built in code: the objects, components, tags, layers,
/// child order and field wiring that the scripts reach for. Prefabs are inactive roots.
/// </summary>
public static class Scenes
{
    public static void Menu()
    {
        MainCamera();
        var menu = Obj("Menu", null);
        menu.AddComponent<screenMANA>().ou = menu.AddComponent<Animator>();
    }

    public static void Arena()
    {
        // Layers as set below: 8 player, 16 enemies, 17 enemy bullets, 18 player bullets. The
        // player never touches its own shots, enemies never touch enemy shots, and shots on the
        // same side never touch each other; player shots still hit enemies and enemy shots.
        foreach (var (a, b) in new[] { (8, 18), (16, 17), (17, 17), (18, 18) })
        {
            Physics2D.IgnoreLayerCollision(a, b);
        }

        // The death object lies outside both bullet hierarchies, so Instantiate leaves each bullet
        // copy's deathSound pointing at this prefab, not at a copy.
        var death = Prefab("BulletDeath");
        death.AddComponent<bulletDeath>();
        death.AddComponent<AudioSource>();
        var playerBullet = Bullet("PlayerBullet", 18, death);
        var enemyBullet = Bullet("EnemyBullet", 17, death);

        var cam = MainCamera();
        var follow = cam.AddComponent<cameraMovement>();
        var shake = cam.AddComponent<camShake>();
        var hud = Obj("Canvas", null);
        var world = Obj("World", null);

        // World stays at the origin, so the player's local and world positions match.
        var player = Walker("Player", world.transform, "Player", 8, 1f);
        follow.followT = player.transform;
        var lives = player.AddComponent<playerLives>();
        lives.soundEf = player.AddComponent<AudioSource>();
        lives.hit = player.AddComponent<AudioSource>();
        lives.camSh = shake;
        lives.LivesText = Text(hud, "LivesText", "100%");
        lives.RedPu = Obj("RedPu", hud.transform).AddComponent<Animator>();
        var control = player.AddComponent<controls>();
        control.moveClass = player.GetComponent<movement>();
        control.animClass = player.GetComponent<animationSet>();
        control.camSh = shake;
        // The guns become the player's children 0 to 3 in this order, the index gunEquiped uses;
        // the arguments are bullet speed, damage, cooldown in seconds and bullets per shot.
        Gun(player.transform, playerBullet, 1f, 25, 0.4f, 1);
        Gun(player.transform, playerBullet, 1.2f, 15, 0.12f, 1);
        Gun(player.transform, playerBullet, 0.9f, 20, 0.8f, 4);
        Gun(player.transform, playerBullet, 1.4f, 100, 1f, 1);

        var shop = Obj("NexWaveShop", hud.transform);
        for (int n = 1; n <= 4; n++)
        {
            var entry = Obj("entry" + n, shop.transform);
            // Reflection fills controls' public fields mod1…mod4 and mod1num…mod4num; a name
            // missing there gives a null FieldInfo and a NullReferenceException. Each price text
            // starts at 10%, 24% for the fourth, and each level at 1.
            typeof(controls).GetField("mod" + n).SetValue(control, Text(entry, "mod" + n, (n == 4 ? 24 : 10) + "%"));
            typeof(controls).GetField("mod" + n + "num").SetValue(control, Text(entry, "mod" + n + "num", "1"));
        }

        var spawn = Obj("Spawner", world.transform).AddComponent<spawner>();
        // These are children 0 to 3 of the spawner, which the tests read back by index.
        foreach (var (x, y) in new[] { (7f, 0f), (-7f, 0f), (0f, 5f), (0f, -5f) })
        {
            Obj("SpawnPoint", spawn.transform).transform.localPosition = new Vector3(x, y, 0);
        }
        // The enemy templates are inactive roots, skipped by FindObjectsOfType and the frame loop;
        // an Instantiate copy of one is made active.
        spawn.z = Enemy<zombieAI>("zombie", 50, 0.5f);
        spawn.sk = Enemy<skeletonAI>("skeleton", 60, 0.6f);
        // Enemy guns are children of their template, so a copy of the template carries its gun;
        // the zombie has none.
        Gun(spawn.sk.transform, enemyBullet, 0.6f, 5, 1f, 1);
        spawn.m = Enemy<mageAI>("mage", 80, 0.5f);
        Gun(spawn.m.transform, enemyBullet, 0.5f, 8, 1.5f, 2);
        spawn.sh = Enemy<shadowAI>("shadow", 120, 1f);
        Gun(spawn.sh.transform, enemyBullet, 0.8f, 10, 2f, 3);
        spawn.ToKillText = Text(hud, "ToKillText", "0");
        spawn.KilledText = Text(hud, "KilledText", "0");
        spawn.NexWaveShop = shop;
        spawn.gun2 = Obj("gun2", hud.transform);
        spawn.gun3 = Obj("gun3", hud.transform);
        spawn.gun4 = Obj("gun4", hud.transform);
        foreach (var icon in new[] { spawn.gun2, spawn.gun3, spawn.gun4 })
        {
            icon.SetActive(false);
        }
        spawn.newGun = spawn.gameObject.AddComponent<AudioSource>();

        var gameOver = Obj("GameOver", hud.transform);
        spawn.KilledTextRetrz = Text(gameOver, "KilledTextRetrz", "0");
        gameOver.AddComponent<screenMANA>().ou = gameOver.AddComponent<Animator>();
    }

    static GameObject Obj(string name, Transform parent)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        return g;
    }

    static GameObject Prefab(string name)
    {
        var g = Obj(name, null);
        // Inactive roots get no Start or Update until Instantiate makes an active copy.
        g.SetActive(false);
        return g;
    }

    static GameObject MainCamera()
    {
        var cam = Obj("Main Camera", null);
        // Camera.main finds the camera by this tag.
        cam.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        return cam;
    }

    static TextMeshProUGUI Text(GameObject parent, string name, string text)
    {
        var t = Obj(name, parent.transform).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Drag 12.5 at mass 1 makes an impulse of speed each frame settle at 4 × speed units a second.
    /// </summary>
    static GameObject Walker(string name, Transform parent, string tag, int layer, float speed)
    {
        var g = Obj(name, parent);
        g.tag = tag;
        g.layer = layer;
        g.AddComponent<SpriteRenderer>();
        var body = g.AddComponent<Rigidbody2D>();
        // Each frame the stub physics multiplies the velocity by 1 / (1 + 0.02 × 12.5) = 0.8
        // before moving. The moving speed v therefore settles where v = 0.8 × (v + speed), so v =
        // 4 × speed.
        body.drag = 12.5f;
        g.AddComponent<CircleCollider2D>();
        var move = g.AddComponent<movement>();
        move.RB = body;
        move.speed = speed;
        g.AddComponent<animationSet>().anim = g.AddComponent<Animator>();
        return g;
    }

    static GameObject Enemy<T>(string tag, int lives, float speed) where T : MonoBehaviour, new()
    {
        // Enemies are roots tagged with their own name, on layer 16, and are turned off before the
        // AI is added.
        var g = Walker(tag, null, tag, 16, speed);
        g.SetActive(false);
        // dynamic wires the four AI classes by member name without a shared type; a class lacking
        // moveClass or animClass fails at run time with a binder exception.
        dynamic ai = g.AddComponent<T>();
        ai.moveClass = g.GetComponent<movement>();
        ai.animClass = g.GetComponent<animationSet>();
        var live = g.AddComponent<enemyLive>();
        live.LivesMax = lives;
        live.soundEf = g.AddComponent<AudioSource>();
        live.hit = g.AddComponent<AudioSource>();
        return g;
    }

    static void Gun(Transform owner, GameObject bullet, float speed, float damage, float cooldown, int multiShoot)
    {
        var g = Obj("Gun", owner);
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<gunRotation>();
        var shoot = g.AddComponent<gunShoot>();
        shoot.bullet = bullet;
        shoot.soundEf = g.AddComponent<AudioSource>();
        shoot.bulletSpeed = speed;
        shoot.bulletDamage = damage;
        shoot.shootSpeed = cooldown;
        shoot.multiShoot = multiShoot;
        Obj("Sprite", g.transform).AddComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Mass 10 and drag 10: an impulse of 30 × speed each frame settles at 15 × speed units a second.
    /// </summary>
    static GameObject Bullet(string name, int layer, GameObject death)
    {
        var g = Prefab(name);
        g.tag = "bullet";
        g.layer = layer;
        var b = g.AddComponent<bullet>();
        b.RB = g.AddComponent<Rigidbody2D>();
        b.RB.mass = 10;
        // Damping is 1 / (1 + 0.02 × 10) = 5/6 a frame, and an impulse of 30 × speed at mass 10
        // adds 3 × speed. So v = 5/6 × (v + 3 × speed), which gives 15 × speed.
        b.RB.drag = 10;
        g.AddComponent<CircleCollider2D>().radius = 0.1f;
        b.deathSound = death;
        return g;
    }
}
