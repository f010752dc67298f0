/*
 * Drives the player each frame: axes for movement and the mouse for aiming go to movement,
 * animationSet and the equipped gun's gunRotation and gunShoot, and the scroll wheel switches
 * guns. The first four children are the guns. setGun shows exactly one of them and caches the
 * components that Update uses, so it must run in Start before the first Update. Upgrade levels
 * bought through BuyModif become the modifiers passed with each shot, and they are paid for from
 * the shared static life total in playerLives.
 */
using UnityEngine;
using TMPro;

public class controls : MonoBehaviour
{
    public movement moveClass;
    public animationSet animClass;
    
    private Vector2 moveDirection = Vector2.zero;

    private gunRotation gunR;

    public camShake camSh;
    private gunShoot gun;

    public TextMeshProUGUI mod1;
    public TextMeshProUGUI mod2;
    public TextMeshProUGUI mod3;
    public TextMeshProUGUI mod4;

    public TextMeshProUGUI mod1num;
    public TextMeshProUGUI mod2num;
    public TextMeshProUGUI mod3num;
    public TextMeshProUGUI mod4num;

    public int modif1_bulletSpeed = 1;
    public int modif2_damage = 1;
    public int modif3_shootSpeed = 1;
    public int modif4_multiShoot = 1;


    public int gunEquiped;

    /// <summary>
    /// Static, so spawner can unlock guns by index. Start resets it because static values outlive a
    /// scene reload.
    /// </summary>
    public static bool[] gunHave = new bool[4] { true, false, false, false };

    private float speedModif = 1;

    private void Start()
    {
        setGun();
        gunHave = new bool[4] { true, false, false, false };

    }

    private void Update()
    {
        getInputMoveDirection(ref moveDirection);
        // setGun sets speedModif to gunEquiped + 1 and movement divides by it: gun 0 moves at full
        // speed, gun 3 at a quarter.
        moveClass.moveInDirection(moveDirection, speedModif);

        flip();
        animClass.setAnim(moveDirection);

        // Screen-space vector from the cursor to the player; gunRotation adds 180 degrees so the
        // gun points at the cursor.
        gunR.setRotation(Camera.main.WorldToScreenPoint(transform.position) - Input.mousePosition, moveDirection);
        // Level 1 of each upgrade adds nothing. Each level adds 0.1 bullet speed, 1 damage, 0.1 to
        // the fire-rate divisor (level 5 gives 1.4) and one extra bullet for multi-shot.
        shoot(Camera.main.WorldToScreenPoint(transform.position) - Input.mousePosition, (modif1_bulletSpeed-1)/10f, modif2_damage-1, 1+(modif3_shootSpeed-1)/10f, modif4_multiShoot - 1);

        gunScroll();

    }


    private void getInputMoveDirection(ref Vector2 outDirection) // "ref" for using original veriables. "out" for creating new
    {
        float x = Input.GetAxis("Horizontal");
        float y = Input.GetAxis("Vertical");
        outDirection = new Vector2(x, y);
    }

    private void flip()
    {
        if(moveDirection.x > 0)
        {
            transform.GetComponent<SpriteRenderer>().flipX = false;

        }
        else if (moveDirection.x < 0)
        {
            transform.GetComponent<SpriteRenderer>().flipX = true;
        }
    }

    private void shoot(Vector2 direction, float bulletSpeedModif, float damageModif, float shootSpeedModif, int multiShotModif)
    {
        // canShoot is checked here as well, so the shake starts only on frames where a shot
        // actually fires.
        if (Input.GetButton("Fire1") && gun.canShoot)
        {
            StartCoroutine(camSh.Shake(0.05f, 0.1f));
            gun.Shoot(direction, bulletSpeedModif, damageModif, shootSpeedModif, multiShotModif);
        }
    }



    private void setGun()
    {
        // Hides all four guns first so that only the chosen child stays active.
        for(int i = 0; i < 4; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        transform.GetChild(gunEquiped).gameObject.SetActive(true);
        speedModif = gunEquiped + 1;



        gun = transform.GetChild(gunEquiped).GetComponent<gunShoot>();
        gunR = transform.GetChild(gunEquiped).GetComponent<gunRotation>();

    }

    private void gunScroll()
    {
        if(Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            // Steps to the next owned gun, wrapping from 3 back to 0. gunHave[0] is set true in
            // Start and nothing here clears it, so the loop ends.
            do
            {
                gunEquiped++;
                if (gunEquiped > 3)
                {
                    gunEquiped = 0;
                }
            } while (!gunHave[gunEquiped]);

            setGun();
        }

        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            do
            {
                gunEquiped--;
                if (gunEquiped < 0)
                {
                    gunEquiped = 3;
                }
            } while (!gunHave[gunEquiped]);

            setGun();
        }
    }

    public void BuyModif(int modifID)
    {
        // Costs ten lives per current level and needs strictly more lives than the price, so
        // buying never brings the count to zero. At level 1 the price is 10 and more than 10 lives
        // are needed.
        if(modifID == 0 && playerLives.LivesNow > modif1_bulletSpeed*10)
        {
            playerLives.LivesNow -= modif1_bulletSpeed * 10;
            modif1_bulletSpeed++;
            // The label shows the next price, for example "20%" after reaching level 2.
            mod1.text = modif1_bulletSpeed*10 + "%";
            mod1num.text = modif1_bulletSpeed + "";

            // The panel is hidden once level 10 is reached.
            if(modif1_bulletSpeed > 9)
            {
                mod1.transform.parent.gameObject.SetActive(false);
            }
        }
        if (modifID == 1 && playerLives.LivesNow > modif2_damage * 10)
        {
            playerLives.LivesNow -= modif2_damage * 10;
            modif2_damage++;
            mod2.text = modif2_damage * 10 + "%";
            mod2num.text = modif2_damage + "";

            if (modif2_damage > 9)
            {
                mod2.transform.parent.gameObject.SetActive(false);
            }
        }
        if (modifID == 2 && playerLives.LivesNow > modif3_shootSpeed * 10)
        {
            playerLives.LivesNow -= modif3_shootSpeed * 10;
            modif3_shootSpeed++;
            mod3.text = modif3_shootSpeed * 10 + "%";
            mod3num.text = modif3_shootSpeed + "";

            if (modif3_shootSpeed > 9)
            {
                mod3.transform.parent.gameObject.SetActive(false);
            }
        }
        // Multi-shot costs 24 per level, and its panel is hidden after level 5.
        if (modifID == 3 && playerLives.LivesNow > modif4_multiShoot * 24)
        {
            playerLives.LivesNow -= modif4_multiShoot * 24;
            modif4_multiShoot++;
            mod4.text = modif4_multiShoot * 24 + "%";
            mod4num.text = modif4_multiShoot + "";

            if (modif4_multiShoot > 4)
            {
                mod4.transform.parent.gameObject.SetActive(false);
            }
        }

    }


}
