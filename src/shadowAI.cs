/*
 * Fast ranged enemy that targets the object carrying controls and uses the gun on child 0. Beyond
 * 8 units it returns toward the world origin, and within 8 it fires with the spawner's wave
 * modifiers. Inside 3 units it flees straight away. Inside 5 it veers toward the origin at most
 * every 0.8 seconds, and otherwise it chases the player when its timer is out. Every branch sets
 * speedModif to 4, a quarter of the force.
 */
using UnityEngine;

public class shadowAI : MonoBehaviour
{
    public movement moveClass;
    public animationSet animClass;
    private Vector2 moveDirection = Vector2.zero;
    private float speedModif = 1;

    private gunShoot gun;
    private gunRotation gunR;

    private Transform target;
    private float targetTime = 1;

    private void Start()
    {
        lockOnTarget();
        gun = transform.GetChild(0).GetComponent<gunShoot>();
        gunR = transform.GetChild(0).GetComponent<gunRotation>();
    }

    private void Update()
    {
        if (target != null)
        {
            gunR.setRotation(transform.position - target.position, moveDirection);


            if ((target.position - transform.position).magnitude > 8)
            {
                moveDirection = Vector3.zero - transform.position;
                speedModif = 4;
            }
            else
            {
                // Each wave level adds a tenth of bullet speed; the fire-rate factor is 1 / m3_shoSpeed / 10.
                shoot(target.position - transform.position, spawner.m1_bSpeed / 10f, spawner.m2_damage, 1f / spawner.m3_shoSpeed / 10, spawner.m4_multi);


                // This check comes before any timer check, so inside 3 units the shadow flees
                // every frame regardless of targetTime.
                if ((target.position - transform.position).magnitude < 3)
                {
                    moveDirection = transform.position - target.position;
                    speedModif = 4;
                }
                else if ((target.position - transform.position).magnitude < 5 && targetTime <= 0)
                {
                    // Built the same way as the mage's retreat: a unit point near its bearing from
                    // the origin minus its position, which points back toward the origin.
                    moveDirection = new Vector3(transform.position.x + UnityEngine.Random.Range(-1f,1f), transform.position.y + UnityEngine.Random.Range(-1f, 1f),0).normalized - transform.position;
                    targetTime = 0.8f;
                    speedModif = 4;
                }
                else if (targetTime <= 0)
                {
                    moveDirection = target.position - transform.position;
                    speedModif = 4;
                }

            }

            // While targetTime runs, between 3 and 8 units, the last chosen direction is kept.
            if (targetTime > 0)
            {
                targetTime -= Time.deltaTime;
            }


            moveClass.moveInDirection(moveDirection, speedModif);
            flip(); animClass.setAnim(moveDirection);


        }
    }


    private void flip()
    {
        if (moveDirection.x > 0)
        {
            transform.GetComponent<SpriteRenderer>().flipX = false;

        }
        else if (moveDirection.x < 0)
        {
            transform.GetComponent<SpriteRenderer>().flipX = true;
        }
    }

    private void lockOnTarget()
    {
        target = FindObjectOfType<controls>().transform;
    }

    private void shoot(Vector2 direction, float bulletSpeedModif, float damageModif, float shootSpeedModif, int multiShotModif)
    {
        if (gun.canShoot)
        {
            gun.Shoot(direction, bulletSpeedModif, damageModif, shootSpeedModif, multiShotModif);
        }
    }

}
