/*
 * Runs the waves. While not paused it may spawn one enemy per frame at one of its first four
 * children, choosing the type from a random roll whose range shrinks as kills grow. It also
 * unlocks guns at kill thresholds. After every tenth spawn it pauses, shows the shop and raises
 * one random enemy modifier; EndPause resumes play and spawns a zombie. KillCount and ToKill are
 * shared with enemyLive, and the m-modifiers are read by the shooting enemies.
 */
using UnityEngine;
using TMPro;

public class spawner : MonoBehaviour
{
    public GameObject z;
    public GameObject sk;
    public GameObject m;
    public GameObject sh;

    public static int KillCount;
    public static int ToKill;
    int spawned = 0;

    public TextMeshProUGUI ToKillText;
    public TextMeshProUGUI KilledText;
    public TextMeshProUGUI KilledTextRetrz;

    public GameObject NexWaveShop;

    public int progress;

    public bool SpawnPause;

    public GameObject gun2;
    public GameObject gun3;
    public GameObject gun4;

    public static int m1_bSpeed;
    public static int m2_damage;
    public static int m3_shoSpeed;
    public static int m4_multi;

    public AudioSource newGun;

    bool stop = true;

    private void Start()
    {
        // Static values survive a scene reload, so they are reset here. m3_shoSpeed starts at 1
        // because the enemies divide by it.
        m1_bSpeed = 0; m2_damage = 0; m3_shoSpeed = 1; m4_multi = 0;
        KillCount = 0;
        ToKill = 0;

        EndPause();
    }


    private void Update()
    {

        if (!SpawnPause)
        {
            int pos = UnityEngine.Random.Range(0, 4);
            int randomIndex = 0;

            // Past 499 kills the range would shrink to zero, so the roll is fixed at 1.
            if(KillCount > 499)
            {
            randomIndex = 1;
            }
            else
            {
                // At 0 kills the roll is 0 to 4999, and 101 to 299 gives a zombie, about a 4%
                // chance per frame. At 400 kills the range is 0 to 999 and that chance is about
                // 20%.
                randomIndex = UnityEngine.Random.Range(0, 5000 - KillCount * 10);  
            }

            // The bands do not overlap, so at most one enemy spawns per frame and spawned cannot
            // step past a multiple of ten. Values outside the bands spawn nothing.
            if (randomIndex == 1 && progress > 3)
            {
                Instantiate(sh, transform.GetChild(pos).position, transform.rotation, transform.parent);
                ToKill++;
                spawned++;
            }

            if (randomIndex > 1 && randomIndex < 10 && progress > 2)
            {
                Instantiate(m, transform.GetChild(pos).position, transform.rotation, transform.parent);
                ToKill++;
                spawned++;
            }

            if (randomIndex > 10 && randomIndex < 100 && progress > 1)
            {
                Instantiate(sk, transform.GetChild(pos).position, transform.rotation, transform.parent);
                ToKill++;
                spawned++;
            }

            if (randomIndex > 100 && randomIndex < 300)
            {
                Instantiate(z, transform.GetChild(pos).position, transform.rotation, transform.parent);
                ToKill++;
                spawned++;
            }




        }



        ToKillText.text = "" + ToKill;
        KilledText.text = "" + KillCount;
        KilledTextRetrz.text = "" + KillCount;

        // Reaching 10, 30 and 50 kills unlocks guns 2, 3 and 4, even when two kills land in one
        // frame; progress keeps each unlock from repeating.
        if(KillCount >= 10 && progress < 1)
        {
            progress = 1;
            controls.gunHave[1] = true;
            gun2.SetActive(true);
            newGun.Play();
        }
        else if (KillCount >= 30 && progress < 2)
        {
            progress = 2;
            controls.gunHave[2] = true;
            gun3.SetActive(true);
            newGun.Play();
        }
        else if (KillCount >= 50 && progress < 3)
        {
            progress = 3;
            controls.gunHave[3] = true;
            gun4.SetActive(true);
            newGun.Play();
        }

        // stop keeps the pause from triggering again while spawned stays on a multiple of ten.
        // EndPause spawns one more enemy, which moves the count off that multiple.
        if (spawned%10 == 0 && stop)
        {
            SpawnPause = true;
            stop = false;
            NexWaveShop.SetActive(true);
            // A roll of 0–29 raises bullet speed, 30–59 damage and 60–89 fire rate, each capped at
            // 10; 90–99 raises multi-shot, capped at 6. A roll for a stat already at its cap
            // changes nothing.
            int modif = UnityEngine.Random.Range(0, 100);

            if (modif >= 0 && modif < 30 && m1_bSpeed < 10)
            {
                m1_bSpeed++;
            }

            if (modif >= 30 && modif < 60 && m2_damage < 10)
            {
                m2_damage++;
            }

            if (modif >= 60 && modif < 90 && m3_shoSpeed < 10)
            {
                m3_shoSpeed++;
            }

            if (modif >= 90 && m4_multi < 6)
            {
                m4_multi++;
            }

        }




    }

    /// <summary>
    /// Also called from Start, so the first zombie makes spawned 1 and the first pause comes at the
    /// tenth spawn.
    /// </summary>
    public void EndPause()
    {
        stop = true;
        SpawnPause = false;
        NexWaveShop.SetActive(false);

        int pos = UnityEngine.Random.Range(0, 4);
        Instantiate(z, transform.GetChild(pos).position, transform.rotation, transform.parent);
        ToKill++;
        spawned++;



    }

}
