using Audio;
using UnityEngine;

/// <summary>
/// A fighter's controller: moves its body from its joystick, or towards the opponent when AI.
/// The scene marks the opponent as AI; in two-player duels both fighters take their own stick.
/// </summary>
public class PlayerDirection : MonoBehaviour
{
    public bool AI;
    public bool IsHuman = true;
    public bool isLeftCtrl;
    public LeftJoystick leftJoystick;
    public RightJoystick rightJoystick;
    public Vector2 direction;
    public Rigidbody2D rb;
    public Rigidbody2D RelativeCorpsPoint;
    public float speed;
    public float PauseCherche = 1f;
    public float ability = 1f;
    public SpriteRenderer AbilityBarre;
    public GameObject Shield;
    public int ShieldIntensity;
    public int PowerWeapon;
    public int Charge;
    public float DirectionHaut;
    public AudioSource source;
    public AudioClip PowerJump;
    public AudioClip PowerBlock;
    public bool isJumpEnable = true;
    public int AiSuivrePlayer;
    public float Devx;
    public float Devy;

    protected float stunBras;
    protected int ColTime;
    protected int AbilityControl;
    protected int timeShield;
    protected float lol;

    private GameManager gameManager;

    void Start()
    {
        ability = 1f;
        ShieldIntensity = 40;
        gameManager = GameManager.Instance;
        if (AI)
        {
            // Only a one-player duel keeps the opponent on AI; its chase speed follows the AI level (1 to 9).
            AI = gameManager.isOnePlayer;
        }
        else if (gameManager.isOnePlayer)
        {
            // The single player steers with the stick of the side chosen in the settings.
            isLeftCtrl = gameManager.LeftUser;
        }
        PauseCherche = AI ? gameManager.AiLevel / 9f : 1f;
    }

    void FixedUpdate()
    {
        PowerWeapon--;
        stunBras = stunBras / 1.4f;
        Charge--;
        if (AI == false)
        {
            direction = isLeftCtrl ? leftJoystick.GetInputDirection() : rightJoystick.GetInputDirection();
        }
        else if (PowerWeapon < 0)
        {
            if (Charge < 0)
            {
                if (!gameManager.TwoPlayerSurvival || AiSuivrePlayer == 0)
                {
                    direction = (GameObject.Find("Corps").transform.position - this.transform.position).normalized;
                }
                else if (AiSuivrePlayer == 1)
                {
                    direction = (GameObject.Find("Corps d").transform.position - this.transform.position).normalized;
                }
            }
        }
        else
        {
            direction = new Vector2(0, 0);
        }

        direction = new Vector2(direction.x + Devx, direction.y + Devy);
        direction = direction.normalized * ability;
        // Upward movement needs a recent contact (ColTime above 0 at the end of the previous step).
        if (direction.y > 0)
        {
            direction.y = direction.y * DirectionHaut;
        }
        if (IsHuman == true && isJumpEnable)
        {
            useAbility();
        }
        if (ColTime > 0)
        {
            DirectionHaut = 1;
            ColTime--;
        }
        else
        {
            DirectionHaut = 0;
        }
        if (stunBras <= 1)
        {
            rb.MovePosition(rb.position + direction * speed * PauseCherche * Time.fixedDeltaTime);
            ability = 1;
        }
    }

    /// <summary>
    /// Holding the stick up (jump) or down (shield) for 45 steps while in contact uses the ability.
    /// </summary>
    private void useAbility()
    {
        if (ColTime > 30 && (direction.y > 0.7 || direction.y < -0.8))
        {
            lol = (AbilityControl + 1) / (direction.y > 0 ? 41f : 61f);
            showAbilityBarre(new Color(lol, lol, lol, lol), new Vector3(lol * 3, 0.27f, 1));
            AbilityControl++;
        }
        else
        {
            AbilityControl = 0;
            showAbilityBarre(new Color(0, 0, 0, 0), new Vector3(0, 0, 0));
        }
        // The shield regains 1 intensity per step while inactive; at exactly 100 it is restored in full.
        if (Shield.gameObject != null && !Shield.gameObject.activeInHierarchy)
        {
            ShieldIntensity = ShieldIntensity + 1;
            if (ShieldIntensity == 100)
            {
                Shield.GetComponent<DestroyInTime>().timeToDesactive = 140;
                Shield.GetComponent<BouclierAbility>().sizeMax = 6f;
            }
        }
        if (AbilityControl == 45)
        {
            AbilityControl = 0;
            showAbilityBarre(new Color(0, 0, 0, 0), new Vector3(0, 0, 0));
            if (direction.y > 0.7)
            {
                RelativeCorpsPoint.AddForce(direction * 175f, ForceMode2D.Impulse);
                AudioManager.Instance.PlayAudioEffect(PowerJump);
            }
            if (direction.y < -0.8 && Shield.gameObject != null)
            {
                // Each use before a full recharge shrinks duration and size by 1.4.
                Shield.transform.position = RelativeCorpsPoint.transform.position;
                DestroyInTime life = Shield.GetComponent<DestroyInTime>();
                BouclierAbility bouclier = Shield.GetComponent<BouclierAbility>();
                life.timeToDesactive = (int)(life.timeToDesactive / 1.4f);
                bouclier.sizeMax = bouclier.sizeMax / 1.4f;
                Shield.gameObject.SetActive(false);
                Shield.gameObject.SetActive(true);
                timeShield = 10;
                ShieldIntensity = 0;
                if (bouclier.sizeMax / 6f > 0.2f)
                {
                    AudioManager.Instance.PlayAudioEffect(PowerBlock, 1f);
                }
            }
        }
        if (timeShield > 0)
        {
            timeShield = timeShield - 1;
            if (timeShield != 1)
            {
                RelativeCorpsPoint.velocity = new Vector2(0, 0);
            }
        }
    }

    private void showAbilityBarre(Color color, Vector3 scale)
    {
        if (AbilityBarre != null)
        {
            AbilityBarre.color = color;
            AbilityBarre.transform.localScale = scale;
        }
    }
}
