/*
 * Holds the player's health in a static field that other classes read and spend, and shows it as a
 * percentage. Bullets deal damage on contact, and enemies on layer 16 deal damage while touching.
 * Each hit plays a sound, triggers the RedPu animator and shakes the camera. At zero health, Death
 * runs once and destroys the player after 0.9 seconds.
 */
using UnityEngine;
using TMPro;

public class playerLives : MonoBehaviour
{

    public int LivesMax = 100;
    /// <summary>
    /// Static, so it outlives a scene reload; Start sets it back to LivesMax.
    /// </summary>
    public static float LivesNow = 100;
    private float hurtTimer = 0;
    public AudioSource soundEf;
    public AudioSource hit;

    public camShake camSh;

    public TextMeshProUGUI LivesText;

    public Animator RedPu;

    bool dead = false;


    private void Start()
    {
        LivesNow = LivesMax;
    }

    private void Update()
    {
        // LivesMax / 100 is integer division (1 for a LivesMax of 100), and the later /10 is
        // integer division too, so 57.6 lives shows as 57%.
        LivesText.text = (Mathf.RoundToInt(LivesMax / 100 * LivesNow*10)/10)+ "%";

        if(LivesNow <= 0)
        {
            Death();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Bullet damage has no hurtTimer, so every bullet that touches the player counts.
        if (collision.transform.CompareTag("bullet") && !dead)
        {
            float damage = collision.transform.GetComponent<bullet>().damage;
            LivesNow -= damage;


            RedPu.SetTrigger("do");

            hit.Play();
            StartCoroutine(camSh.Shake(0.05f, 0.1f));

        }
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        // Zombie, skeleton and mage tags on layer 16 deal one point per 0.2 seconds; other tags on
        // that layer do nothing.
        if (collision.gameObject.layer == 16 && hurtTimer <= 0 && !dead)
        {

            if (collision.transform.CompareTag("zombie"))
            {
                LivesNow -= 1;
                hurtTimer = 0.2f;
                StartCoroutine(camSh.Shake(0.05f, 0.1f));
                hit.Play();
                RedPu.SetTrigger("do");
            }

            if (collision.transform.CompareTag("skeleton"))
            {
                LivesNow -= 1;
                hurtTimer = 0.2f;
                StartCoroutine(camSh.Shake(0.05f, 0.1f));
                hit.Play();
                RedPu.SetTrigger("do");
            }

            if (collision.transform.CompareTag("mage"))
            {
                LivesNow -= 1;
                hurtTimer = 0.2f;
                StartCoroutine(camSh.Shake(0.05f, 0.1f));
                hit.Play();
                RedPu.SetTrigger("do");
            }

        }

        // The timer counts down only inside this callback, so it runs only while some contact
        // persists.
        if (hurtTimer > 0)
        {
            hurtTimer -= Time.deltaTime;
        }
    }

    private void Death()
    {
        if (!dead)
        {

            RedPu.SetTrigger("die");
            // Negative health is clamped to 0 before the label is redrawn.
            LivesNow = 0;
            LivesText.text = (Mathf.RoundToInt(LivesMax / 100 * LivesNow * 10) / 10) + "%";
            dead = true;
            soundEf.Play();
            Destroy(gameObject, 0.9f);
        }




    }

}
