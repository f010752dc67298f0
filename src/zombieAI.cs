/*
 * Melee enemy that targets the object carrying controls, found once in Start. Within 8 units it
 * chases at full force; farther away it heads toward the world origin at a quarter of the force.
 * It does not shoot, and playerLives applies its contact damage.
 */
using UnityEngine;

public class zombieAI : MonoBehaviour
{
    public movement moveClass;
    public animationSet animClass;
    private Vector2 moveDirection = Vector2.zero;
    private float speedModif = 1;
    private Transform target;

    private void Start()
    {
        lockOnTarget();
    }

    private void Update()
    {
        // target compares equal to null once the player object is destroyed, and then the zombie
        // stops moving.
        if(target != null)
        {
            if((target.position - transform.position).magnitude > 8)
            {
                moveDirection = Vector3.zero - transform.position;
                speedModif = 4;
            }
            else
            {
                moveDirection = target.position - transform.position;
                speedModif = 1;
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





}
