using UnityEngine;

/// <summary>
/// A fighter's controller: moves its body from its joystick, or towards the opponent when AI.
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
}
