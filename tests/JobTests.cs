/*
 * Drives the game through whole frames the way a player would. Each test builds a scene through
 * the base class's helpers, sets Input axes, buttons and the cursor, runs frames with Engine.Run
 * or Step, then checks positions, bullet counts, HUD texts, Animator parameters and the game's
 * static fields. A stub frame is a fixed 0.02 s, so each duration is a frame count, and Run(0.5f)
 * is 25 frames. Some tests set statics such as playerLives.LivesNow directly to reach a state
 * quickly.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// One test a job of the game, through the scenes as the example builds them.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void Walk_MovesAnimatesFlipsAndIsSlowerWithAHeavierGun()
    {
        Arena();
        var player = Player;
        Input.SetAxis("Horizontal", 1);
        // In 25 frames the walker nears 4 units a second, so even with its ramp-up the player
        // passes x = 1.
        Engine.Run(0.5f);
        var withPistol = player.position.x;
        Assert.True(withPistol > 1);
        Assert.True(player.GetComponent<Animator>().GetBool("walking"));
        Assert.False(player.GetComponent<SpriteRenderer>().flipX);
        Input.SetAxis("Horizontal", -1);
        Engine.Run(0.1f);
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);

        controls.gunHave[3] = true;
        Input.SetAxis("Horizontal", 0);
        // Owning the last gun lets one scroll back from the pistol wrap straight to it. The 25
        // still frames then let the earlier velocity die out, so the run is measured from rest.
        Scroll(-1);
        Engine.Run(0.5f);
        Assert.False(player.GetComponent<Animator>().GetBool("walking"));
        var start = player.position.x;
        Input.SetAxis("Horizontal", 1);
        Engine.Run(0.5f);
        // With that gun the same 25 frames cover a quarter of the pistol distance.
        Assert.Equal(withPistol / 4, player.position.x - start, 0.02f);
    }

    [Fact]
    public void Aim_GunTurnsTowardTheCursorAndFlipsWhenItIsLeft()
    {
        Arena();
        var gun = Player.GetChild(0);
        // (1500, 700) is (540, 160) pixels from the 960 × 540 centre, an angle of about 16.5°.
        Aim(1500, 700);
        Engine.Run(1);
        Assert.Equal(Mathf.Atan2(160, 540) * Mathf.Rad2Deg, gun.eulerAngles.z, 0.1f);
        Assert.False(gun.GetComponent<SpriteRenderer>().flipY);
        // (400, 380) is (−560, −160) from the centre; eulerAngles turns about −164.1° into 180 +
        // 15.9 ≈ 195.9°.
        Aim(400, 380);
        Engine.Run(1);
        Assert.Equal(180 + Mathf.Atan2(160, 560) * Mathf.Rad2Deg, gun.eulerAngles.z, 0.1f);
        Assert.True(gun.GetComponent<SpriteRenderer>().flipY);
        Assert.True(gun.GetChild(0).GetComponent<SpriteRenderer>().flipY);
    }

    [Fact]
    public void Shoot_FiresWithTheUpgradesAndTheFasterCooldown()
    {
        Arena();
        // This takes bullet speed and damage to level 2 and fire rate to level 3; the asserts
        // expect +0.1 speed and +1 damage for the one level bought.
        foreach (var upgrade in new[] { 0, 1, 2, 2 })
        {
            Find<controls>().BuyModif(upgrade);
        }
        var gun = Player.GetChild(0).GetComponent<gunShoot>();
        Aim(1500, 540);
        Input.SetButton("Fire1", true);
        // Fire rate level 3 turns the 0.4 s cooldown into 0.33 s: two shots in 0.4 s, not one.
        Engine.Run(0.4f);
        var shots = Object.FindObjectsOfType<bullet>();
        Assert.Equal(2, shots.Length);
        Assert.All(shots, shot => Assert.Equal(gun.bulletDamage + 1, shot.damage));
        Assert.All(shots, shot => Assert.Equal(gun.bulletSpeed + 0.1f, shot.speed, 0.001f));
        Assert.True(gun.soundEf.isPlaying);
    }

    [Fact]
    public void Bullet_FliesOneSecondAndAHitLeavesADeathSoundForAWhile()
    {
        var spawn = Arena();
        Aim(1500, 540);
        FireOneFrame();
        var shot = Find<bullet>();
        // After 50 frames the shot is still alive, and one frame later it is gone.
        Engine.Run(1);
        Assert.True(shot != null);
        Assert.True(shot.transform.position.x > 5 && Math.Abs(shot.transform.position.y) < 0.001f);
        Engine.Step();
        Assert.True(shot == null);

        Spawn(spawn.z, 3);
        FireOneFrame();
        Engine.Run(0.5f);
        var sound = Find<bulletDeath>();
        Assert.True(Find<bullet>() == null && sound != null);
        // The sound object sits under World, the spawner's parent.
        Assert.Same(spawn.transform.parent, sound.transform.parent);
        Engine.Run(0.9f);
        Assert.True(sound == null);
    }

    [Fact]
    public void CameraFollow_SitsBetweenPlayerAndCursorAndStaysOnceThePlayerIsGone()
    {
        Arena();
        Aim(1500, 540);
        Engine.Run(1);
        var cam = Camera.main.transform.position;
        var cursor = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        var player = Player.position;
        // The camera sits a quarter of the way from the player toward the cursor.
        Assert.Equal(player.x + (cursor.x - player.x) / 4, cam.x, 0.01f);
        Assert.Equal(-10, cam.z);

        // Zero health removes the player within the next second; after that a cursor move no
        // longer shifts the camera.
        playerLives.LivesNow = 0;
        Engine.Run(1);
        cam = Camera.main.transform.position;
        Aim(100, 100);
        Engine.Run(0.5f);
        Assert.Equal(cam, Camera.main.transform.position);
    }

    [Fact]
    public void CameraShake_JittersForItsDurationThenReturns()
    {
        Arena();
        Engine.Run(0.2f);
        var rest = Camera.main.transform.position;
        FireOneFrame();
        var offset = Camera.main.transform.position - rest;
        // One firing frame shakes the camera by at most 0.1 on each axis; 10 frames later it is
        // back exactly where it was.
        Assert.True(offset.magnitude > 0 && Math.Abs(offset.x) <= 0.1f && Math.Abs(offset.y) <= 0.1f);
        Engine.Run(0.2f);
        Assert.Equal(rest, Camera.main.transform.position);
    }

    [Fact]
    public void SwitchGuns_ScrollSkipsGunsNotOwnedWrapsAndShowsOnlyTheChosen()
    {
        Arena();
        var player = Find<controls>();
        // Only guns 0 and 2 are owned: forward skips 1, 2 wraps to 0, and back from 0 skips 3 and
        // 1 to reach 2.
        controls.gunHave[2] = true;
        Scroll(1);
        Assert.Equal(2, player.gunEquiped);
        Assert.Equal(new[] { false, false, true, false }, Enumerable.Range(0, 4).Select(i => player.transform.GetChild(i).gameObject.activeSelf));
        Scroll(1);
        Assert.Equal(0, player.gunEquiped);
        Scroll(-1);
        Assert.Equal(2, player.gunEquiped);
    }

    [Fact]
    public void Shop_PaysHealthAndShowsTheNextPriceAndLevel()
    {
        Arena();
        var player = Find<controls>();
        player.BuyModif(1);
        Engine.Step();
        // One damage purchase gives level 2, a next price shown as 20%, and costs 10% of health.
        Assert.Equal((2, "20%", "2"), (player.modif2_damage, player.mod2.text, player.mod2num.text));
        Assert.Equal("90%", Find<playerLives>().LivesText.text);
    }

    [Fact]
    public void EnemyHealth_PlayerBulletsKillCountHealAndRemoveAfterADelay()
    {
        var spawn = Arena();
        var toKill = spawner.ToKill;
        var zombie = Spawn(spawn.z, 4);
        // Health starts at 50 so the heal on a kill shows: 50 becomes 51.
        playerLives.LivesNow = 50;
        Aim(1500, 540);
        Input.SetButton("Fire1", true);
        for (int i = 0; i < 100 && spawner.KillCount == 0; i++)
        {
            Engine.Step();
        }
        Input.SetButton("Fire1", false);
        Assert.Equal((1, toKill - 1, 51f), (spawner.KillCount, spawner.ToKill, playerLives.LivesNow));
        // The dead zombie is still there after 44 frames and gone on the next, matching a 0.9 s
        // Destroy: ceil(0.9 / 0.02 − 0.001) = 45 frames.
        Engine.Run(0.88f);
        Assert.True(zombie != null);
        Assert.Equal("1", spawn.KilledText.text);
        Engine.Step();
        Assert.True(zombie == null);
    }

    [Fact]
    public void PlayerHealth_ContactAndBulletsHurtAndZeroKills()
    {
        var spawn = Arena();
        var lives = Find<playerLives>();
        var zombie = Spawn(spawn.z, 0.5f);
        Engine.Run(1);
        // One second of touching a zombie costs between 4% and 6%.
        Assert.InRange(playerLives.LivesNow, 94, 96);
        Assert.True(lives.RedPu.GetBool("do"));
        Object.Destroy(zombie.gameObject);
        Engine.Step();
        var before = playerLives.LivesNow;
        Spawn(spawn.sk, 4);
        Engine.Run(1);
        // Exactly one skeleton shot hits in that second, and the skeleton gun's damage is 5.
        Assert.Equal(before - 5, playerLives.LivesNow);
        Assert.Equal($"{before - 5}%", lives.LivesText.text);

        playerLives.LivesNow = 0;
        Engine.Step();
        Assert.True(lives.RedPu.GetBool("die"));
        Assert.Equal("0%", lives.LivesText.text);
        Engine.Run(0.9f);
        Assert.True(lives == null);
    }

    [Fact]
    public void ZombieAI_ChasesWhenNearAndDriftsBackSlowlyWhenFar()
    {
        var spawn = Arena();
        var near = Spawn(spawn.z, 5);
        var far = Spawn(spawn.z, 12);
        Engine.Run(0.5f);
        Assert.True(near.GetComponent<SpriteRenderer>().flipX);
        Assert.True(12 - far.position.x > 0);
        // The far zombie moves toward the player too, but the near one closes in more than three
        // times as far.
        Assert.True(5 - near.position.x > 3 * (12 - far.position.x));
    }

    [Fact]
    public void SkeletonAI_FiresWithTheWaveModifiersThenClosesIn()
    {
        var spawn = Arena();
        spawner.m1_bSpeed = 5;
        spawner.m2_damage = 3;
        var skeleton = Spawn(spawn.sk, 5);
        Engine.Run(0.1f);
        var shot = Find<bullet>();
        // Damage is the skeleton gun's 5 plus the wave's 3; speed is 0.6 plus 0.1 for each of the
        // 5 levels.
        Assert.Equal(5 + 3, shot.damage);
        Assert.Equal(0.6f + 0.5f, shot.speed, 0.001f);
        Engine.Run(2);
        Assert.True(skeleton.position.x < 4.5f);
        // Fire-rate factor 1 / 1 / 10: the 1 s cooldown lasts 10 s, then it fires again.
        Assert.Equal(1, BulletsIn(9));
    }

    [Fact]
    public void MageAI_FiresWithTheWaveMultishotThenClosesIn()
    {
        var spawn = Arena();
        spawner.m4_multi = 1;
        var mage = Spawn(spawn.m, 6);
        Engine.Run(0.1f);
        // The mage gun's 2 bullets per shot, plus one from the wave.
        Assert.Equal(2 + 1, Object.FindObjectsOfType<bullet>().Length);
        Engine.Run(2);
        Assert.True(mage.position.x < 5.5f);
        Assert.Equal(2 + 1, BulletsIn(14));
    }

    [Fact]
    public void ShadowAI_FiresAndBacksOffWhenClose()
    {
        var spawn = Arena();
        var shadow = Spawn(spawn.sh, 2);
        Engine.Run(0.1f);
        Assert.Equal(3, Object.FindObjectsOfType<bullet>().Length);
        Engine.Run(1);
        Assert.True(shadow.position.x > 2.5f);
        Assert.Equal(3, BulletsIn(19.5f));
    }

    [Fact]
    public void Waves_StartWithAZombieAtASpawnPointAndCountOnTheHud()
    {
        Load(1);
        var spawn = Find<spawner>();
        var points = Enumerable.Range(0, 4).Select(i => spawn.transform.GetChild(i).position);
        // The first zombie appears exactly on one of the four spawn points.
        Assert.Contains(Find<zombieAI>().transform.position, points);
        Engine.Run(2);
        Assert.True(spawner.ToKill > 1);
        Assert.Equal(Object.FindObjectsOfType<zombieAI>().Length, spawner.ToKill);
        Assert.Equal(spawner.ToKill.ToString(), spawn.ToKillText.text);
        Assert.Equal("0", spawn.KilledText.text);

        // From 500 kills the roll is always 1, a shadow once four unlocks have passed.
        spawner.KillCount = 500;
        spawn.progress = 4;
        Engine.Step();
        Assert.Contains(Find<shadowAI>().transform.position, points);
    }

    [Fact]
    public void Restart_ReloadResetsTheStaticsAndSceneLoadLoads()
    {
        Load(1);
        playerLives.LivesNow = 40;
        spawner.KillCount = 12;
        spawner.m2_damage = 5;
        controls.gunHave[1] = true;
        Find<screenMANA>().ResetScene();
        // The load is applied at the end of the first frame; the second frame runs the new scene
        // once.
        Engine.Step();
        Engine.Step();
        Assert.Equal((100f, 0, 0, false), (playerLives.LivesNow, spawner.KillCount, spawner.m2_damage, controls.gunHave[1]));

        Find<screenMANA>().SceneLD(0);
        Engine.Step();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Find<spawner>() == null);
    }

    [Fact]
    public void Quit_EndGameQuitsTheApplication()
    {
        Load(0);
        var quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Find<screenMANA>().EndGame();
        // The handler is removed so the static event keeps nothing from this test.
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void Twitter_OpensTheAuthorsPage()
    {
        Load(0);
        var console = Console.Out;
        // The stub's OpenURL only prints, so the console is captured to read the address and then
        // restored.
        var output = new StringWriter();
        Console.SetOut(output);
        Find<screenMANA>().Twitter();
        Console.SetOut(console);
        Assert.Equal("open URL https://twitter.com/MimeTra", output.ToString().Trim());
    }

    [Fact]
    public void Play_SetsTheGoTrigger()
    {
        Load(0);
        var menu = Find<screenMANA>();
        // The stub Animator keeps a trigger set, so GetBool reads it back.
        Assert.False(menu.ou.GetBool("go"));
        menu.PLAY();
        Assert.True(menu.ou.GetBool("go"));
    }
}
