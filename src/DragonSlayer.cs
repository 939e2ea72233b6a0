/*
 * Drives a sword character's charged skill, from joystick events for a human or from FixedUpdate
 * for a bot. Arming through presetSkill picks a thrust direction and starts a cooldown;
 * presetAttack then spends the armed state on a 100-step burst. The burst pushes the sword and
 * spawns waves for 70 steps, then turns off gas and fire for 30. Arming stays blocked until
 * enableUseSkill runs two seconds after Start.
 */
using UnityEngine;
using DragonBones;
using Audio;

public class DragonSlayer : MonoBehaviour
{

    public Renderer swordMesh;
    private int RecupHit = 0;

    public Rigidbody2D rbSword;

    public LeftJoystick leftJoystick;
    public RightJoystick rightJoystick;
    public GameObject Gaz;
    private Jambe Jambecode1, Jambecode2;
    public GameObject Jambe1, Jambe2;
    public float maniment;
    private PlayerDirection DirPlayer;
    public PointEffector2D KnockBack;
    public CircleCollider2D KnockBackTaille;
    public AudioSource source;
    public AudioClip PowerAbility;
    public GameObject oWave;

    bool unlockedSkill;
    bool skillReady;
    public float speed;
    float speedDir;
    public bool isLeftCtrl;
    public int waveCD;
    private int currWaveCD;
    public int skillCD;
    public int currSkillCount;
    public ParticleSystem psFire;

    public bool isBot;

    void Start()
    {
        if(source == null)
        {
            source = GameObject.Find("SoundEffect").GetComponent<AudioSource>();
        }
        Jambecode1 = Jambe1.GetComponent<Jambe>();
        Jambecode2 = Jambe2.GetComponent<Jambe>();
        if (!isLeftCtrl)
        {
            DirPlayer = GameObject.Find("bout2").GetComponent<PlayerDirection>();
        }
        KnockBack.forceMagnitude = 1035f;
        KnockBackTaille.radius = 1.1f;
        swordMesh.sortingOrder = 44;

        bindSkillAttackEvent();

        psFire.Stop();
        // Invoked by method name, so renaming enableUseSkill breaks unlocking without a compile
        // error.
        Invoke("enableUseSkill", 2f);

        // Only the right-hand sword can become a bot, which matches DirPlayer being looked up only
        // for that side.
        if (!isLeftCtrl && GameManager.Instance.duelType != Duel.DuelType.Two)
        {
            isBot = true;
        }
    }

    void FixedUpdate()
    {
        if(currSkillCount > 0)
        {
            currSkillCount--;
        }

        if (RecupHit > 0)
        {
            RecupHit--;
            // After presetAttack sets 100, the decrement yields 99 down to 30 here, so thrust
            // lasts 70 steps, followed by 30 steps of cleanup.
            if (RecupHit >= 30)
            {
                rbSword.AddRelativeForce(new Vector2(0, speedDir) * Time.fixedDeltaTime);
                // With waveCD 20, waves spawn on the 20th, 40th and 60th thrust steps; a waveCD of
                // 0 leaves currWaveCD at 0 and spawns none.
                if (currWaveCD > 0)
                {
                    currWaveCD--;
                    if(currWaveCD == 0)
                    {
                        waveAttack();
                        currWaveCD = waveCD;
                    }
                }
            }
            else
            {
                Gaz.SetActive(false);
                psFire.Stop();
            }
        }

        // The bot re-arms as soon as the cooldown reaches zero, aiming by PlayerDirection, and
        // tries to attack every step, so an armed skill fires at once.
        if (isBot && unlockedSkill && currSkillCount == 0)
        {
            Vector2 direction = DirPlayer.direction;
            presetSkill(direction);
        }
        if (isBot)
        {
            presetAttack();
        }
    }

    private void bindSkillAttackEvent()
    {
        var gameManager = GameManager.Instance;
        // In a two-player duel each side uses its own joystick; otherwise the LeftUser setting
        // chooses which joystick drives this sword.
        bool useRight = false;
        if (GameManager.Instance.duelType == Duel.DuelType.Two)
        {
            if (!isLeftCtrl)
            {
                useRight = true;
            }
        }
        else
        {
            useRight = !gameManager.LeftUser;
        }

        if (useRight)
        {
            rightJoystick.skillAttack.AddListener(skillAttack);
            rightJoystick.joystickMove.AddListener(joystickMove);
        }
        else
        {
            leftJoystick.skillAttack.AddListener(skillAttack);
            leftJoystick.joystickMove.AddListener(joystickMove);
        }
    }

    public void skillAttack()
    {
        presetAttack();
    }

    private void presetAttack()
    {
        if (skillReady)
        {
            AudioManager.Instance.PlayAudioEffect(PowerAbility);
            RecupHit = 100;
            Gaz.SetActive(true);
            skillReady = false;
            currWaveCD = waveCD;
        }
    }

    public void joystickMove(Vector3 dir)
    {
        var direction = dir.normalized;
        if (!isBot && dir.magnitude > 0.2f && unlockedSkill && currSkillCount == 0)
        {
            presetSkill(direction);
        }
    }

    private void presetSkill(Vector3 direction)
    {
        skillReady = true;

        // Force is applied along the local y axis: a push with negative x gives +speed, any other
        // push gives -speed.
        speedDir = speed * (direction.x < 0 ? 1 : -1);
        currSkillCount = skillCD;
        psFire.Play();
    }

    public void enableUseSkill()
    {
        unlockedSkill = true;
    }

    private void waveAttack()
    {
        var wave = GameObject.Instantiate(oWave);
        wave.transform.position = transform.position;
        wave.transform.rotation = transform.rotation;
        wave.transform.Rotate(0, 0, -90, Space.Self);
        wave.SetActive(true);
        wave.GetComponent<Rigidbody2D>().AddRelativeForce(new Vector2(0, 60), ForceMode2D.Impulse);
        wave.transform.parent = gameObject.transform;
    }

}
