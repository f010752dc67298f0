/*
 * Ranged enemy that targets the object carrying controls and uses the gun on child 0. Beyond 8
 * units it heads toward the world origin at a quarter of the force. Within 8 it fires with the
 * spawner's wave modifiers, and when its timer is out it either heads for a point one unit from
 * the player (if within 3) or chases the player directly, both at half force.
 */
using UnityEngine;

public class skeletonAI : MonoBehaviour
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
        if(target != null)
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
                shoot(target.position - transform.position, spawner.m1_bSpeed/10f, spawner.m2_damage, 1f/spawner.m3_shoSpeed/10, spawner.m4_multi);


                if((target.position - transform.position).magnitude < 3 && targetTime <= 0)
                {
                    // A random offset normalized to length 1 is added to the player's position.
                    // With the player at (0,0) and offset (0.6,0.8), a skeleton at (2,0) heads
                    // along (-1.4,0.8).
                    moveDirection = (new Vector3(UnityEngine.Random.Range(-1f,1f), UnityEngine.Random.Range(-1f, 1f),0).normalized + target.position) - transform.position;
                    targetTime = 1;
                    speedModif = 2;
                }
                else if(targetTime <= 0)
                {
                    moveDirection = target.position - transform.position;
                    speedModif = 2;
                }

            }



            // Only the close-range branch restarts the timer. Once it expires, the chase direction
            // is recomputed every frame until the player comes within 3 units.
            if(targetTime > 0)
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
