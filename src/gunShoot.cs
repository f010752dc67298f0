/*
 * Fires a fan of bullet prefabs from the gun's current rotation, then blocks further shots until a
 * cooldown in Update has run. Callers pass upgrade modifiers: these are added to the base bullet
 * speed, damage and count, and they divide the cooldown. canShoot is the shared gate that controls
 * and the enemy AIs check before calling Shoot.
 */
using UnityEngine;

public class gunShoot : MonoBehaviour
{
    public GameObject bullet;

    public AudioSource soundEf;

    public float bulletSpeed = 1;

    public float bulletDamage = 1f;

    public float shootSpeed = 1;

    public int multiShoot = 1;

    public float modifShootSpeed = 1f;

    private float shootTimer;

    public bool canShoot = true;

    public void Shoot(Vector2 direction, float bulletSpeedModif, float damageModif, float shootSpeedModif, int multiShotModif)
    {
        if (canShoot)
        {
            canShoot = false;
            modifShootSpeed = shootSpeedModif;

            // The fan's base angle is the gun's z rotation, which gunRotation sets each frame.
            float rotationModif = transform.eulerAngles.z;

            // For n bullets, the first starts (n*5 - 5) degrees below the aim and each next one is
            // 10 degrees further, which centers the fan. With n = 3 the bullets go at -10, 0 and
            // +10.
            if ((multiShoot + multiShotModif) % 2 == 0)
            {
                rotationModif -= ((multiShoot + multiShotModif) * 5) - 5;
            }
            else
            {
                rotationModif -= (((multiShoot + multiShotModif) * 5) - 5);
            }

            for(int i = 0; i < multiShoot + multiShotModif; i++)
            {
                Quaternion rotationAlone = Quaternion.Euler(0, 0, rotationModif + (i * 10));

                // Each bullet is placed under the gun's grandparent rather than under the gun
                // itself.
                bullet newBullet = Instantiate(this.bullet, transform.position, rotationAlone, transform.parent.parent).transform.GetComponent<bullet>();
                newBullet.speed = bulletSpeed + bulletSpeedModif;
                newBullet.damage = bulletDamage + damageModif;
            }


            soundEf.Play();


        }
    }

    public void Update()
    {

        if (!canShoot)
        {
            shootTimer += Time.deltaTime;

            // The cooldown is shootSpeed divided by the last modifier passed in: shootSpeed 0.5
            // with a modifier of 1.4 gives about 0.36 seconds.
            if (shootTimer >= shootSpeed/modifShootSpeed)
            {
             canShoot = true;
             shootTimer = 0; 
            }

        }









    }

    private void OnDisable()
    {
        // Reset on disable, so a gun switched away during its cooldown can fire at once when it is
        // switched back.
        canShoot = true;
        shootTimer = 0;

    }
}
