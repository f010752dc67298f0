/*
 * Tracks an enemy's health and subtracts the damage of each bullet on layer 18 that hits it. At
 * zero health it plays a sound, removes the enemy after 0.9 seconds and updates the spawner's
 * shared static counters.
 */
using UnityEngine;

public class enemyLive : MonoBehaviour
{
    public int LivesMax = 100;
    public float LivesNow = 100;

    public AudioSource soundEf;
    public AudioSource hit;

    bool dead =false;

    private void Start()
    {
        LivesNow = LivesMax;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("bullet") && collision.gameObject.layer == 18)
        {
            LivesNow -= collision.transform.GetComponent<bullet>().damage;
            hit.Play();
            if(LivesNow <= 0)
            {
                Death();
            }
        }
    }

    private void Death()
    {
        // dead keeps the kill from being counted twice, since hits can still arrive during the
        // 0.9-second delay.
        if (!dead)
        {
            
            dead = true;
            soundEf.Play();
            Destroy(gameObject, 0.9f);
            spawner.KillCount++;
            spawner.ToKill--;

            // The player regains one life per kill while below 100.
            if (playerLives.LivesNow < 100)
            {
            playerLives.LivesNow += 1;
            }
        }




    }



}
