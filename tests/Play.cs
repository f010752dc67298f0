using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// The stand-in's engine is one, as Unity's is: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's scenes and drives them through the stand-in's input and frames.
/// </summary>
public abstract class Play
{
    protected static void Load(int scene)
    {
        SceneManager.Register(0, Scenes.Menu);
        SceneManager.Register(1, Scenes.Arena);
        Input.ResetInputAxes();
        Input.mousePosition = new Vector3(960, 540, 0);
        Random.InitState(7);
        SceneManager.LoadScene(scene);
        Engine.Step();
        Engine.Step();
    }

    /// <summary>
    /// The arena with spawning paused and the first zombie gone, so that only a test's own enemies are
    /// there.
    /// </summary>
    protected static spawner Arena()
    {
        Load(1);
        var spawn = Find<spawner>();
        spawn.SpawnPause = true;
        foreach (var zombie in Object.FindObjectsOfType<zombieAI>())
        {
            Object.Destroy(zombie.gameObject);
        }
        Engine.Step();
        return spawn;
    }

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static Transform Player => Find<controls>().transform;

    /// <summary>
    /// Places an enemy as the spawner does, at (x, 0).
    /// </summary>
    protected static Transform Spawn(GameObject prefab, float x) =>
        Object.Instantiate(prefab, new Vector3(x, 0, 0), Quaternion.identity, Find<spawner>().transform.parent).transform;

    protected static void Scroll(float n)
    {
        Input.SetAxis("Mouse ScrollWheel", n);
        Engine.Step();
        Input.SetAxis("Mouse ScrollWheel", 0);
    }

    protected static void FireOneFrame()
    {
        Input.SetButton("Fire1", true);
        Engine.Step();
        Input.SetButton("Fire1", false);
    }

    /// <summary>
    /// Runs the frames and counts the bullets seen in them, so that a gun's volleys can be counted.
    /// </summary>
    protected static int BulletsIn(float seconds)
    {
        var seen = new HashSet<bullet>();
        for (float t = 0; t < seconds; t += Time.deltaTime)
        {
            Engine.Step();
            seen.UnionWith(Object.FindObjectsOfType<bullet>());
        }
        return seen.Count;
    }

    protected static void Aim(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);
}
