/*
 * Drives a fire-lance skill for one fighter. After a two-second lockout, the skill is armed either
 * by joystick movement (human) or by the cooldown reaching zero (bot); arming shows fireEffect,
 * and the next attack call uses it up by spawning a dragon from the loaded prefab. FixedUpdate
 * counts the cooldown in physics steps, and both arming paths share it. Start must run first so
 * that fld, dirPlayer and the joystick listeners exist.
 */
using UnityEngine;
using Audio;
using UnityEngine.UI;
using DG.Tweening;
using Common;

public class FireLancer : MonoBehaviour
{
    public GameObject fireEffect;
    public Rigidbody2D leftHand;
    public Rigidbody2D rightHand;

    public AudioClip PowerAbility;

    public LeftJoystick leftJoystick;
    public RightJoystick rightJoystick;

    public bool isLeftCtrl;
    bool unlockedSkill;

    bool skillReady;
    FireLancerDragons fld;

    public PlayerDirection dirPlayer;
    /// <summary>
    /// Cooldown length in FixedUpdate calls, not seconds; currSkillCount counts down from it after
    /// each arming.
    /// </summary>
    public int skillCD;
    public int currSkillCount;

    public bool isBot;

    void Start()
    {
        fireEffect.SetActive(false);

        if (!isLeftCtrl)
        {
            dirPlayer = GameObject.Find("bout2").GetComponent<PlayerDirection>();
        }

        // Only the non-left fighter outside a two-player duel becomes a bot; the left fighter
        // never does.
        if (!isLeftCtrl && GameManager.Instance.duelType != Duel.DuelType.Two)
        {
            isBot = true;
        }

        fld = Resources.Load<FireLancerDragons>("Prefabs/Duel/Weapons/FireLancer/FireLanceDragon");

        bindSkillAttackEvent();

        // Invoke finds the method by name, so renaming enableUseSkill silently stops the skill
        // from ever unlocking.
        Invoke("enableUseSkill", 2);
    }

    void FixedUpdate()
    {
        if (currSkillCount > 0)
        {
            currSkillCount--;
        }

        // A bot arms here and fires in the presetAttack call just below, in the same step. It
        // re-arms when the count is back to 0, so it fires once every skillCD steps, e.g. with
        // skillCD 50 at steps N, N+50, N+100.
        if (isBot == true && unlockedSkill && currSkillCount == 0)
        {
            var dirV = this.dirPlayer.direction;

            presetSkill(dirV);
        }

        if (this.isBot)
        {
            this.presetAttack();
        }
    }

    void bindSkillAttackEvent()
    {
        GameManager gm = GameManager.Instance;

        bool isRight = false;
        // Two-player duels send the non-left fighter to the right joystick; other modes choose by
        // the player's LeftUser setting.
        if (GameManager.Instance.duelType == Duel.DuelType.Two)
        {
            if (!isLeftCtrl)
            {
                isRight = true;
            }
        }
        else
        {
            if (!gm.LeftUser)
            {
                isRight = true;
            }
        }

        if (isRight)
        {
            this.rightJoystick.skillAttack.AddListener(this.skillAttack);
            this.rightJoystick.joystickMove.AddListener(this.joystickMove);
        }
        else
        {
            this.leftJoystick.skillAttack.AddListener(this.skillAttack);
            this.leftJoystick.joystickMove.AddListener(this.joystickMove);
        }
    }
    public void skillAttack()
    {
        presetAttack();
    }

    void presetAttack()
    {
        if (skillReady)
        {
            AudioManager.Instance.PlayAudioEffect(PowerAbility);

            // Clearing skillReady first makes each arming give exactly one dragon, however often
            // attack is called.
            skillReady = false;
            FireLancerDragons newFld = Instantiate<FireLancerDragons>(fld);

            newFld.init(this.transform, this.isLeftCtrl);

            newFld.transform.SetParent(this.transform.parent, false);

            fireEffect.SetActive(false);

        }
    }

    public void joystickMove(Vector3 dir)
    {
        var v = dir.normalized;

        // Small joystick movements below 0.2 are ignored; the skill aims along the normalized v.
        if (!isBot && dir.magnitude > 0.2f && unlockedSkill && currSkillCount == 0)
        {
            presetSkill(v);
        }

    }


    void presetSkill(Vector3 direction)
    {
        this.skillReady = true;
        this.currSkillCount = skillCD;

        fireEffect.SetActive(true);

    }

    /// <summary>
    /// delay enable skill use
    /// </summary>
    public void enableUseSkill()
    {
        unlockedSkill = true;
    }
}
