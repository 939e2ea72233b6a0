/*
 * Drives a duel scene: Start prepares the match, stopRound and resumeRound freeze or release both
 * fighters and toggle the "Battle VS" overlay, and FixedUpdate counts down before releasing the
 * two main bodies. In a ranked duel, Start first takes the AI level from RankManager. Limbs are
 * found by child name ("pied 1", "main 2d" and so on), so renaming them in the scene breaks both
 * round methods. logStat packs state, result and time spent as strings for StatUtil.onEvent.
 */
using System.Collections.Generic;
using Common;
using Rank;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Guide
{
    public class GameBegin : MonoBehaviour
    {
        /// <summary>
        /// The two main bodies whose rotation Start freezes and FixedUpdate releases.
        /// </summary>
        public Rigidbody2D rbjoueur1, rbjoueur2;
        /// <summary>
        /// Physics steps left before the release; one is taken off per FixedUpdate.
        /// </summary>
        public int count;
        public GameObject NuageSystem, Soleil;
        private GameManager gameManager;
        public GameObject JoystickLeft, JoystickRight, BarreGauche, BarreDroite;
        public GameObject Player1;
        public GameObject Player2;

        // Use this for initialization
        void Start()
        {
            // Needs an object named "GameManager" in the scene, or this throws before any setup
            // below runs.
            gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
            if (gameManager.duelType == Duel.DuelType.Rank)
            {
                gameManager.AiLevel = RankManager.getInstance().getRankAI();
            }

            rbjoueur1.constraints = RigidbodyConstraints2D.FreezeRotation;
            rbjoueur2.constraints = RigidbodyConstraints2D.FreezeRotation;

            // A suit whose skin is opaque black gets every Articulation sprite of that fighter
            // tinted white; any other skin colour leaves the sprites as they are.
            if (gameManager.player1Suit.getSkinColor() == new Color(0f, 0f, 0f, 1f))
            {
                List<Articulation> limbs =
                    new List<Articulation>(Player1.gameObject.GetComponentsInChildren<Articulation>());
                foreach (var articulation in limbs)
                {
                    articulation.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                }
            }


            if (gameManager.player2Suit.getSkinColor() == new Color(0f, 0f, 0f, 1f))
            {
                List<Articulation> limbs =
                    new List<Articulation>(Player2.gameObject.GetComponentsInChildren<Articulation>());
                foreach (var articulation in limbs)
                {
                    articulation.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                }
            }
        }


        /// <summary>
        /// Freezes both hands and both feet of each fighter and hides the "Battle VS" overlay;
        /// resumeRound undoes exactly these eight limbs and that overlay.
        /// </summary>
        public void stopRound()
        {
            //Immobilisation des joueurs
            Player1.transform.Find("pied 1").GetComponent<Rigidbody2D>().constraints =
                RigidbodyConstraints2D.FreezeAll;

            Player1.transform.Find("pied 2").GetComponent<Rigidbody2D>().constraints =
                RigidbodyConstraints2D.FreezeAll;

            Player1.transform.Find("main 1").GetComponent<Rigidbody2D>().constraints =
                RigidbodyConstraints2D.FreezeAll;

            Player1.transform.Find("main 2").GetComponent<Rigidbody2D>().constraints =
                RigidbodyConstraints2D.FreezeAll;


            // The second fighter's limbs carry a "d" suffix, so its names differ from the first
            // fighter's.
            Player2.transform.Find("pied 1d").GetComponent<Rigidbody2D>().constraints =
                RigidbodyConstraints2D.FreezeAll;

            Player2.transform.Find("pied 2d").GetComponent<Rigidbody2D>().constraints =
                RigidbodyConstraints2D.FreezeAll;

            Player2.transform.Find("main 1d").GetComponent<Rigidbody2D>().constraints =
                RigidbodyConstraints2D.FreezeAll;

            Player2.transform.Find("main 2d").GetComponent<Rigidbody2D>().constraints =
                RigidbodyConstraints2D.FreezeAll;
            //fait disparaitre vs 
            GameObject.Find("Dual-Joystick Canvas").transform.Find("Battle VS").gameObject.SetActive(false);
        }

        /// <summary>
        /// Clears the constraints with None rather than restoring earlier values, so any constraint
        /// a limb had before stopRound is lost.
        /// </summary>
        public void resumeRound()
        {
            Player1.transform.Find("pied 1").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;

            Player1.transform.Find("pied 2").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;

            Player1.transform.Find("main 1").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;

            Player1.transform.Find("main 2").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;


            Player2.transform.Find("pied 1d").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;

            Player2.transform.Find("pied 2d").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;

            Player2.transform.Find("main 1d").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;

            Player2.transform.Find("main 2d").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            GameObject.Find("Dual-Joystick Canvas").transform.Find("Battle VS").gameObject.SetActive(true);
        }

        /// <summary>
        /// The release happens on the step that brings count to 1. For example, with count 3, the
        /// first step leaves 2 and the second leaves 1 and frees both bodies. A starting value of 1
        /// drops to 0 on the first step and never triggers the release.
        /// </summary>
        void FixedUpdate()
        {
            if (count > 0)
            {
                count--;
            }

            if (count == 1)
            {
                rbjoueur1.constraints = RigidbodyConstraints2D.None;
                rbjoueur2.constraints = RigidbodyConstraints2D.None;
            }
        }

        private void logStat(string eventId, int state, int result, long timeSpent)
        {
            // All values go out as strings because StatUtil.onEvent takes a string dictionary.
            Dictionary<string, string> statInfo = new Dictionary<string, string>();
            statInfo.Add("state", state.ToString());
            statInfo.Add("result", result.ToString());
            statInfo.Add("timeSpent", timeSpent.ToString());
            StatUtil.onEvent(eventId, statInfo);
        }
    }
}
