/*
 * Checks the game's rules by driving the arena through the Play helpers: each test sets health,
 * kill counts or input directly, steps frames, then compares the resulting state. Four tests start
 * from Arena, so spawning is paused and only their own enemies exist; the wave test loads the
 * scene plainly so the spawner runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests : Play
{
    [Fact]
    public void Shop_BuysOnlyWithHealthAbovePriceAndHidesAnEntryAtItsCap()
    {
        Arena();
        var player = Find<controls>();
        playerLives.LivesNow = 10;
        // At health 10 the first price is not below it, so nothing is bought; at 10.5 the buy goes
        // through and leaves 0.5, a price of 10.
        player.BuyModif(0);
        Assert.Equal((1, 10f), (player.modif1_bulletSpeed, playerLives.LivesNow));
        playerLives.LivesNow = 10.5f;
        player.BuyModif(0);
        Assert.Equal((2, 0.5f), (player.modif1_bulletSpeed, playerLives.LivesNow));

        playerLives.LivesNow = 1000;
        var entry = player.mod4.transform.parent.gameObject;
        // Entry 3 costs 24, 48, 72 and then 96; the fourth buy brings the count to 5 and hides the
        // entry.
        for (int i = 0; i < 3; i++)
        {
            player.BuyModif(3);
        }
        Assert.True(entry.activeSelf);
        player.BuyModif(3);
        Assert.False(entry.activeSelf);
        Assert.Equal((5, 1000f - 24 - 48 - 72 - 96), (player.modif4_multiShoot, playerLives.LivesNow));
    }

    [Fact]
    public void EnemyDeath_CountsOnceHoweverManyHitsAndHealsOnlyBelow100()
    {
        var spawn = Arena();
        Find<controls>().BuyModif(3);
        playerLives.LivesNow = 100;
        var toKill = spawner.ToKill;
        Spawn(spawn.z, 4);
        Aim(1500, 540);
        // Holding fire for 0.9 seconds hits the zombie repeatedly, yet the kill must count once,
        // and health already at 100 must not rise.
        Input.SetButton("Fire1", true);
        Engine.Run(0.9f);
        Assert.Equal((1, toKill - 1, 100f), (spawner.KillCount, spawner.ToKill, playerLives.LivesNow));
    }

    [Fact]
    public void GunUnlock_OnceTheKillCountIsReachedEvenByTwoKillsInAFrame()
    {
        var spawn = Arena();
        spawner.KillCount = 9;
        Engine.Step();
        Assert.False(controls.gunHave[1]);
        // Going from 9 to 11 skips 10, so the unlock must test for reaching the count, not for
        // equality.
        spawner.KillCount = 11;
        Engine.Step();
        Assert.True(controls.gunHave[1] && spawn.gun2.activeSelf && spawn.newGun.isPlaying);
        spawner.KillCount = 29;
        Engine.Step();
        Assert.False(controls.gunHave[2]);
        spawner.KillCount = 31;
        Engine.Step();
        Assert.True(controls.gunHave[2] && spawn.gun3.activeSelf);
        // Dropping back to 10 must neither unlock again nor move progress back from 2.
        spawner.KillCount = 10;
        Engine.Step();
        Assert.Equal(2, spawn.progress);
    }

    [Fact]
    public void Waves_PauseEveryTenSpawnsRaiseOneModifierAndEndPauseResumes()
    {
        Load(1);
        var spawn = Find<spawner>();
        // The 1000-frame cap ends the loop even if the wave never pauses.
        for (int i = 0; i < 1000 && !spawn.SpawnPause; i++)
        {
            Engine.Step();
        }
        Assert.True(spawn.NexWaveShop.activeSelf);
        Assert.Equal(10, spawner.ToKill);
        // The sum less one must be one, so the pause raised the modifiers by one step in total.
        Assert.Equal(1, spawner.m1_bSpeed + spawner.m2_damage + spawner.m3_shoSpeed - 1 + spawner.m4_multi);
        // A second of paused frames must change neither count.
        Engine.Run(1);
        Assert.Equal(10, spawner.ToKill);
        Assert.Equal(1, spawner.m1_bSpeed + spawner.m2_damage + spawner.m3_shoSpeed - 1 + spawner.m4_multi);

        spawn.EndPause();
        Assert.False(spawn.NexWaveShop.activeSelf);
        Assert.Equal(11, spawner.ToKill);
    }

    [Fact]
    public void Multishot_SpreadsTenDegreesApartCentredOnTheAim()
    {
        Arena();
        Find<controls>().BuyModif(3);
        Find<controls>().BuyModif(3);
        Aim(1500, 700);
        // The second lets the aim turn toward the mouse before child 0's angle is read; two buys
        // give three bullets, each within 0.01 degrees of its expected angle.
        Engine.Run(1);
        var aim = Player.GetChild(0).eulerAngles.z;
        Input.SetButton("Fire1", true);
        Engine.Step();
        var angles = Object.FindObjectsOfType<bullet>().Select(b => b.transform.eulerAngles.z).OrderBy(a => a).ToArray();
        Assert.Equal(new[] { aim - 10, aim, aim + 10 }, angles, (a, b) => System.Math.Abs(a - b) < 0.01f);
    }
}
