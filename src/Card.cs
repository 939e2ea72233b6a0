/*
 * Drives a player's card each physics step: it reads a 2D direction from a joystick or an AI,
 * pushes the body with it, and fires reused projectile objects. Holding the stick fires regular
 * shots that alternate between one red card and a fan of three yellow cards. Tilting the stick
 * past 0.2 and then releasing it starts a 40-step charge that launches the orange card. The
 * counters change once per FixedUpdate and gate these actions, and projectiles are moved and
 * reactivated rather than created.
 */
using UnityEngine;
using Audio;

public class Card : MonoBehaviour
{
    public Sprite[] cardSprites;
    public AudioSource source;

    public bool PlayerOneOrTwo;

    public Rigidbody2D rb;
    public SpriteRenderer cardSprite;
    public SpriteRenderer chargeSprite;

    public GameObject throwRedCard;
    public GameObject throwYellowCard1, throwYellowCard2, throwYellowCard3;
    public GameObject throwOrangeCard;
    public float YellowCardSpeed;

    private Vector2 CardSpeedVector;

    /// <summary>
    /// Step counters: timeFirsAtt must pass 100 before any attack, CoolDownShoot must reach 50
    /// between regular shots, and Cooldown must fall to 0 before a power hit can be armed.
    /// </summary>
    public int CoolDownShoot, Cooldown, timeFirsAtt;
    public Vector2 direction;

    public int chargeTime;

    private GameManager gameManager;

    public LeftJoystick leftJoystick;
    public RightJoystick rightJoystick;
    private PlayerDirection DirPlayer;

    public Vector2 Power;
    public float speed;
    public float maniment;
    public int ReloadTime;
    public bool directionChosen, PowerhitReady;

    public AudioClip PowerAbility;
    
    private bool joystickOnZero;

    /// <summary>
    /// Local-frame impulse given to each yellow card, so its direction follows the card's own
    /// rotation rather than Power.
    /// </summary>
    public Vector2 yelloSpeed = new Vector2(0, -0.0001f);
    

    // Start is called before the first frame update
    void Start()
    {
        if (source == null)
        {
            // Falls back to a scene object named SoundEffect when no source is assigned in the
            // Inspector.
            source = GameObject.Find("SoundEffect").GetComponent<AudioSource>();
        }

        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        rb = GetComponent<Rigidbody2D>();
        cardSprite = GetComponent<SpriteRenderer>();

        if (PlayerOneOrTwo)
        {
            // DirPlayer is looked up only for the second player, so a scene running that side
            // needs an object named bout2 with a PlayerDirection.
            DirPlayer = GameObject.Find("bout2").GetComponent<PlayerDirection>();
        }

        // The first regular shot is therefore the red one.
        isRed = true;
    }

    private bool isRed;

    void FixedUpdate()
    {
        CoolDownShoot++;
        Cooldown--;
        timeFirsAtt++;

        // While Cooldown stays above 220, the body is moved directly along the last aim each step;
        // otherwise its Rigidbody2D constraints are cleared.
        if (Cooldown > 220)
        {
            //Input ULTIME
            rb.MovePosition(rb.position + Power * speed * Time.fixedDeltaTime);

        }
        else
        {
            rb.constraints = RigidbodyConstraints2D.None;
        }



        // The first player reads the left stick in two-player mode, and the side chosen by
        // LeftUser in one-player mode.
        if (!PlayerOneOrTwo)
        {
            if (!gameManager.isOnePlayer)
            {
                direction = leftJoystick.GetInputDirection();
                // joystickOnZero holds IsTouching; the AI branch leaves it unchanged.
                joystickOnZero = leftJoystick.IsTouching;
            }
            else
            {
                if (!gameManager.LeftUser)
                {
                    direction = rightJoystick.GetInputDirection();
                    joystickOnZero = rightJoystick.IsTouching;
                }
                else
                {
                    direction = leftJoystick.GetInputDirection();
                    joystickOnZero = leftJoystick.IsTouching;
                }
            }

        }
        else
        {
            if (!DirPlayer.AI)
            {
                direction = rightJoystick.GetInputDirection();
                joystickOnZero = rightJoystick.IsTouching;
            }
            else
            {
                direction = DirPlayer.direction / 4;
                
            }
        }



        // Any nonzero input becomes length 1, so the later tests against 0 and 0.2 only tell held
        // from released.
        direction = direction.normalized;

        rb.AddForce(direction * maniment * Time.fixedDeltaTime);

        // Power keeps the last nonzero direction, so a release (direction zero) still has an aim
        // for the shot.
        if (direction.magnitude != 0)
        {
            Power = direction;
        }

        if (Cooldown <= 0)
        {

            if (direction.magnitude > 0.2f && timeFirsAtt > 100)
            {
                PowerhitReady = true;
            }

            // A power hit is chosen when the stick is released after being armed while IsTouching
            // is false.
            if (direction.magnitude == 0 && PowerhitReady && !joystickOnZero)
            {

                directionChosen = true;
                PowerhitReady = false;
            }
        }

        if (directionChosen)
        {

            // The charge grows for 39 steps. For example, with a 0.02 s step, each step scales the
            // sprite by 1.06; on the 40th step the orange card fires.
            chargeTime++;

            chargeSprite.gameObject.SetActive(true);
            chargeSprite.transform.position = transform.position;
            if (chargeTime < 40)
            {
                chargeSprite.transform.localScale += chargeSprite.transform.localScale * Time.fixedDeltaTime * 3f;
            }
            else
            {
                directionChosen = false;
                chargeTime = 0;

                // Blocks the next power hit for 220 steps, because Cooldown is decremented once
                // per step.
                Cooldown = 220;

                // Restores the starting scale so the next charge grows from the same size.
                chargeSprite.transform.localScale = Vector3.one * .2f;
                chargeSprite.gameObject.SetActive(false);


                throwOrangeCard.transform.position = transform.position;
                throwOrangeCard.transform.rotation = transform.rotation;
                throwOrangeCard.transform.Rotate(new Vector3(0, 0, 180));
                throwOrangeCard.gameObject.SetActive(true);
                // Impulse is 21 times the unit aim; the integer Random.Range gives a torque from
                // -200 to 199.
                throwOrangeCard.GetComponent<Rigidbody2D>().AddForce(Power * 21, ForceMode2D.Impulse);
                throwOrangeCard.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-200, 200));
            }

        }
        else
        {
            // Reload only counts down while not charging. After a shot at step t, ReloadTime
            // reaches 0 at t+80, when CoolDownShoot is 80 (≥ 50), so shots come 80 steps apart.
            if (ReloadTime > 0)
            {
                ReloadTime--;
            }

            if (timeFirsAtt > 100 && direction.magnitude != 0 && ReloadTime < 1 && CoolDownShoot >= 50)
            {
                CoolDownShoot = 0;
                ReloadTime = 80;

                AudioManager.Instance.PlayAudioEffect(PowerAbility);
                if (isRed)
                {

                    // Sprite index follows the alternation: 1 after a red shot, 0 after a yellow
                    // one.
                    cardSprite.sprite = cardSprites[1];
                    isRed = false;
                    //Shoot
                    throwRedCard.transform.position = transform.position;
                    throwRedCard.transform.rotation = transform.rotation;
                    throwRedCard.transform.Rotate(new Vector3(0, 0, 180));
                    throwRedCard.gameObject.SetActive(true);
                    throwRedCard.GetComponent<Rigidbody2D>().AddForce(Power * 21, ForceMode2D.Impulse);
                    throwRedCard.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-200, 200));

                }
                else
                {


                    cardSprite.sprite = cardSprites[0];
                    isRed = true;


                    //Yellow Shoot
                    throwYellowCard1.transform.position = transform.position;
                    throwYellowCard1.transform.rotation = transform.rotation;
                    throwYellowCard1.gameObject.SetActive(true);
                    throwYellowCard1.GetComponent<Rigidbody2D>().AddRelativeForce(yelloSpeed, ForceMode2D.Impulse);

                    throwYellowCard2.transform.position = transform.position;
                    throwYellowCard2.transform.rotation = transform.rotation;
                    // The second and third yellow cards are turned 10 degrees each way, so the
                    // relative impulse spreads the three into a fan.
                    throwYellowCard2.transform.Rotate(0, 0, 10, Space.Self);
                    throwYellowCard2.gameObject.SetActive(true);
                    throwYellowCard2.GetComponent<Rigidbody2D>().AddRelativeForce(yelloSpeed, ForceMode2D.Impulse);

                    throwYellowCard3.transform.position = transform.position;
                    throwYellowCard3.transform.rotation = transform.rotation;
                    throwYellowCard3.transform.Rotate(0, 0, -10, Space.Self);
                    throwYellowCard3.gameObject.SetActive(true);
                    throwYellowCard3.GetComponent<Rigidbody2D>().AddRelativeForce(yelloSpeed, ForceMode2D.Impulse);

                }



            }
        }

   



    }

}
