/*
 * Movement controller for the tutorial player, subclassing PlayerDirection and forcing human
 * control in Start. Each physics step counts down the timers, reads a direction from the chosen
 * joystick, adds the Devx/Devy offset, then normalizes and scales the result by ability. For a
 * human with jumping enabled, holding far up or far down fills AbilityControl. At 45 it fires a
 * power jump or a shield. The body is moved with MovePosition only while stunBras is 1 or less.
 */
using UnityEngine;
using Audio;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Guide.Guide3
{
    public class Guide3PlayerDirection : PlayerDirection {
        
        private GameManager gameManager;
        
        /// <summary>
        /// ShieldIntensity starts at 40. It rises by one per step while the shield is inactive, and
        /// at exactly 100 the full shield duration and size are restored.
        /// </summary>
        void Start () {
            PauseCherche = 1f;
            ability = 1f;
            if (source == null)
            {
                source = GameObject.Find("SoundEffect").GetComponent<AudioSource>();
            }
            ShieldIntensity = 40;

            gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
            
            AI = false;
        }
	
        void FixedUpdate () {
            PowerWeapon--;
		
            // stunBras decays by a factor of 1.4 per step. From 10 it goes 7.14, 5.10, 3.64, 2.60,
            // 1.86, 1.33, 0.95, so movement resumes on the seventh step.
            stunBras = stunBras / 1.4f;
            Charge--;
            if (AI == false)
            {
                if (isLeftCtrl)
                {
                    direction = leftJoystick.GetInputDirection();
                }
                else
                {
                    direction = rightJoystick.GetInputDirection();
                }
            }
            else if (PowerWeapon < 0)
            {
                if (Charge < 0)
                {
                    if(!gameManager.TwoPlayerSurvival)
                    {
                        direction = (GameObject.Find("Corps").transform.position - this.transform.position).normalized;
                    }
                    else
                    {
                        if (AiSuivrePlayer == 0)
                        {
                            direction = (GameObject.Find("Corps").transform.position - this.transform.position).normalized;
                        }

                        if (AiSuivrePlayer == 1)
                        {
                            if (!gameManager.TwoPlayerSurvival)
                            {
                                direction = (GameObject.Find("Corps").transform.position - this.transform.position).normalized;
                            }
                            else
                            {
                                direction = (GameObject.Find("Corps d").transform.position - this.transform.position).normalized;
                            }
                        }

                    }
                    
                    
                }
            }
            else
            {
                direction = new Vector2(0, 0);
            }

            // The offset is added before normalizing, so it changes the angle, not the speed.
            // ability scales the length and is reset to 1 after each move.
            direction = new Vector2(direction.x + Devx, direction.y + Devy);

            direction = direction.normalized * ability;
            // DirectionHaut was set in the previous step from ColTime. Once ColTime reaches 0, the
            // upward part of the direction is zeroed.
            if (direction.y > 0)
            {
                direction.y = direction.y * DirectionHaut;
            }
            if (IsHuman == true && isJumpEnable)
            {
                //Ability
                if (ColTime > 30)
                {
                    if (direction.y > 0.7)
                    {
                        if (AbilityBarre != null)
                        {
                            // The bar's brightness and width follow the charge. Holding up 20
                            // steps gives 21/41 ≈ 0.51 and a width of 1.54. Holding down divides
                            // by 61 instead, giving 0.34.
                            lol = (AbilityControl + 1) / 41f;
                            AbilityBarre.color = new UnityEngine.Color(lol, lol, lol, lol);
                            AbilityBarre.transform.localScale = new Vector3(lol * 3, 0.27f, 1);
                        }
                        AbilityControl++;
                    }
                    else if (direction.y < -0.8)
                    {
                        if (AbilityBarre != null)
                        {
                            lol = (AbilityControl + 1) / 61f;
                            AbilityBarre.color = new UnityEngine.Color(lol, lol, lol, lol);
                            AbilityBarre.transform.localScale = new Vector3(lol * 3, 0.27f, 1);
                        }
                        AbilityControl++;
                    }
                    else
                    {
                        if (AbilityBarre != null)
                        {
                            AbilityBarre.color = new UnityEngine.Color(0, 0, 0, 0);
                            AbilityBarre.transform.localScale = new Vector3(0, 0, 0);
                        }
                        AbilityControl = 0;
                    }
                }
                else
                {
                    AbilityControl = 0;
                    if (AbilityBarre != null)
                    {
                        AbilityBarre.color = new UnityEngine.Color(0, 0, 0, 0);
                        AbilityBarre.transform.localScale = new Vector3(0, 0, 0);
                    }
                }
                if (Shield.gameObject != null && !Shield.gameObject.activeInHierarchy)
                {
                    ShieldIntensity = ShieldIntensity + 1;
                    if (ShieldIntensity == 100)
                    {
                        Shield.GetComponent<DestroyInTime>().timeToDesactive = 140;
                        Shield.GetComponent<BouclierAbility>().sizeMax = 6f;
                        
                    }
                }
                // The count reaches 45 only after 45 steps in the same zone with ColTime above 30.
                // Leaving the zone or ColTime dropping resets it to 0.
                if (AbilityControl == 45)
                {

                    AbilityControl = 0;
                    if (AbilityBarre != null)
                    {
                        AbilityBarre.color = new UnityEngine.Color(0, 0, 0, 0);
                        AbilityBarre.transform.localScale = new Vector3(0, 0, 0);
                    }
                    // Saut sur place
                    if (direction.y > 0.7)
                    {
                        RelativeCorpsPoint.AddForce(direction * 175f, ForceMode2D.Impulse);
                        AudioManager.Instance.PlayAudioEffect(PowerJump);
                    }
                    // Bouclier
                    if (direction.y < -0.8 && Shield.gameObject != null)
                    {
                        Shield.transform.position = RelativeCorpsPoint.transform.position;
                        // Each use shrinks the shield's duration and size by a factor of 1.4, for
                        // example 140 to 100 and 6 to 4.29. Without a recharge the sizes run 4.29,
                        // 3.06, 2.19, 1.56, 1.12, so the sound is skipped on the fifth use, once
                        // the size is no longer above 1.2.
                        float intens = Shield.GetComponent<DestroyInTime>().timeToDesactive;
                        Shield.GetComponent<DestroyInTime>().timeToDesactive = (int)(intens / 1.4f);
                        Shield.GetComponent<BouclierAbility>().sizeMax = Shield.GetComponent<BouclierAbility>().sizeMax / 1.4f;
                        Shield.gameObject.SetActive(false);
                        // Deactivating and then reactivating restarts the shield even if it is
                        // already active.
                        Shield.gameObject.SetActive(true);
                        timeShield = 10;
                        ShieldIntensity = 0;
                        if (Shield.GetComponent<BouclierAbility>().sizeMax / 6f > 0.2f)
                        {
                            AudioManager.Instance.PlayAudioEffect(PowerBlock, 1f);
                        }
                    }

                }
                // timeShield is set to 10, so velocity is zeroed on every step of the countdown
                // except the one where it becomes 1.
                if (timeShield > 0)
                {
                    timeShield = timeShield - 1;
                    if (timeShield != 1)
                    {
                        RelativeCorpsPoint.velocity = new Vector2(0, 0);
                    }
                }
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
                // PauseCherche is set to 1 in Start, so the step is speed times the scaled
                // direction times the fixed time step.
                rb.MovePosition(rb.position + direction * speed * PauseCherche * Time.fixedDeltaTime);
                ability = 1;
            }

        }
    }
}
