/*
 * Sets up one round of a duel when the scene starts. It asks GameManager to prepare the round,
 * freezes both headers, may show a full-screen ad, and configures joysticks, skins, the map and
 * start-of-game stats. It then charges SP and moves on to weapon choice. stopRound and resumeRound
 * freeze and release both fighters' limbs and hide or show the Battle VS panel; they go to
 * WeaponCtrl as callbacks and are also used around the SP purchase prompt. FixedUpdate releases
 * the headers once count physics steps have passed.
 */
using Audio;
using Common;
using Duel;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.Serialization.Json;
using Ad;
using System.Collections.Generic;

public class GameBegin : MonoBehaviour
{

    public Rigidbody2D header1;
    public Rigidbody2D header2;

    public GameObject leftJoyStick;
    public GameObject rightJoyStick;

    public GameObject Player1;
    public GameObject Player2;

    public GameObject[] barriers;

    public BattleVS battleVS;

    [SerializeField]
    private TopToolbarCtrl topToolbar;

    public int count;

    void Start()
    {

        // startRound must come first: it fills map, weapons, suits, isOnePlayer and LeftUser on
        // GameManager, which setJoystick, setMap and setWeapon read afterwards.
        GameManager.Instance.startRound();
        battleVS.initByGameBegin();

        header1.constraints = RigidbodyConstraints2D.FreezeAll;
        header2.constraints = RigidbodyConstraints2D.FreezeAll;

        if (!SaveData.getInstance().banAds)
        {
            AdManagerAlnovik.getInstance().showFullScreenVideo(Ad.AdConfig.AD_ID_FULL_SCREEN);
        }

        setJoystick();

        GetComponent<SkinCtrl>().setSkin();

        setMap();

        logStat();

        // When SP is short, setWeapon is left to onSpAccepted, so weapon choice does not start
        // until the player answers the prompt.
        if (!checkSp())
        {
            return;
        }

        setWeapon();


    }

    private bool checkSp()
    {
        // Only One and Two duel types cost 1 SP; every other duel type passes with no charge.
        if (GameManager.Instance.duelType == DuelType.One || GameManager.Instance.duelType == DuelType.Two)
        {
            if (SpManager.getInstance().checkSP(1))
            {
                SpManager.getInstance().minusSP(1);
                return true;
            }

            // onSpAccepted goes on to weapon choice; onSpSkipped leaves for the Main scene.
            SpBuyLayer.showSpBuyLayer(GameObject.Find("Dual-Joystick Canvas").transform, onSpAccepted, onSpSkipped);
            stopRound();
            return false;
        }
        return true;

    }

    private void onSpAccepted()
    {
        // Sets time scale to 1 before weapon choice so physics and timed calls run at normal
        // speed.
        Time.timeScale = 1;
        setWeapon();
    }

    private void onSpSkipped()
    {
        // Records the aborted duel through GameManager before the scene change.
        GameManager.Instance.interruptDuel();
        SceneManager.LoadScene("Main");
    }

    private void stopRound()
    {
        // Limbs are found by child name, and Player2's names carry a d suffix. If one is renamed
        // in the scene, Find returns null and this line throws.
        Player1.transform.Find("pied 1").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        Player1.transform.Find("pied 2").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        Player1.transform.Find("main 1").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        Player1.transform.Find("main 2").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        Player2.transform.Find("pied 1d").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        Player2.transform.Find("pied 2d").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        Player2.transform.Find("main 1d").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        Player2.transform.Find("main 2d").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        GameObject.Find("Dual-Joystick Canvas").transform.Find("Battle VS").gameObject.SetActive(false);
    }

    private void resumeRound()
    {
        Player1.transform.Find("pied 1").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        Player1.transform.Find("pied 2").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        Player1.transform.Find("main 1").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        Player1.transform.Find("main 2").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        Player2.transform.Find("pied 1d").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        Player2.transform.Find("pied 2d").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        Player2.transform.Find("main 1d").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        Player2.transform.Find("main 2d").GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        GameObject go = GameObject.Find("Dual-Joystick Canvas").transform.Find("Battle VS").gameObject;
        go.SetActive(true);
        // BattleVS is set up again on each resume, and its score is hidden only in Level duels.
        go.GetComponent<BattleVS>().init();
        go.GetComponent<BattleVS>().setScoreActive(GameManager.Instance.duelType != DuelType.Level);
        // Saves the round about to be fought, so a resumed Level duel restarts at that same round.
        saveLevelArchive();
    }

    private void saveLevelArchive()
    {
        if (GameManager.Instance.duelType != DuelType.Level)
        {
            return;
        }

        // Stores GameManager's current round as level, weaponB as player 1's weapon and weaponR as
        // player 2's. The cast assumes duelData is a LevelPatternDuelData in Level mode.
        Level.LevelSaveData.LevelArchive saveData = new Level.LevelSaveData.LevelArchive();
        LevelPatternDuelData pdata = GameManager.Instance.duelData as LevelPatternDuelData;
        saveData.chapterId = pdata.chapterId;
        saveData.level = GameManager.Instance.getRound();
        saveData.player1Weapon = GameManager.Instance.weaponB;
        saveData.player1Suit = GameManager.Instance.player1Suit;
        saveData.player2Weapon = GameManager.Instance.weaponR;
        saveData.player2Suit = GameManager.Instance.player2Suit;
        saveData.aiLevel = GameManager.Instance.AiLevel;
        saveData.map = GameManager.Instance.map;

        Level.ChapterManager.getInstance().saveLevelArchive(saveData);
    }

    void FixedUpdate()
    {
        // Headers are released on the step when count drops to 1. A starting count of 50 unfreezes
        // them on the 49th step; a count of 1 or 0 leaves them frozen.
        if (count > 0)
        {
            count--;
        }
        if (count == 1)
        {
            header1.constraints = RigidbodyConstraints2D.None;
            header2.constraints = RigidbodyConstraints2D.None;
        }
    }

    private void setWeapon()
    {
        // A resumed Level archive skips chooseWeapon. The flag is cleared so that later rounds of
        // the same duel go through normal weapon choice.
        if (GameManager.Instance.duelType == DuelType.Level && GameManager.Instance.duelData.IsResumeArchive())
        {
            GetComponent<WeaponCtrl>().setWeapon();
            (GameManager.Instance.duelData as LevelPatternDuelData).isResumeArchive = false;
            resumeRound();
        }
        else
        {
            GetComponent<WeaponCtrl>().chooseWeapon(stopRound, resumeRound);
        }
    }

    private void setMap()
    {
        // Maps 20 and 30 disable every barrier. Map 27 keeps them and raises barriers[2] by 5
        // units along its own up axis, which needs at least three entries in barriers.
        if(GameManager.Instance.map == 20 || GameManager.Instance.map == 30)
        {
            foreach(GameObject barrier in barriers)
            {
                barrier.SetActive(false);
            }
        }
        if(GameManager.Instance.map == 27)
        {
            barriers[2].gameObject.transform.Translate(new Vector3(0, 5, 0), Space.Self);
        }

        // The prefab path comes from the map number; map 27 loads Prefabs/Map/Map_27 from a
        // Resources folder.
        Instantiate((Resources.Load(string.Format("Prefabs/Map/Map_{0}", GameManager.Instance.map), typeof(GameObject))) as GameObject);
    }

    private void setJoystick()
    {
        // Only single-player games hide a joystick; two-player duels keep both. When LeftUser is
        // false, the right stick stays, tinted blue with a translucent cyan image.
        if (GameManager.Instance.isOnePlayer)
        {
            if (!GameManager.Instance.LeftUser)
            {
                leftJoyStick.SetActive(false);
                rightJoyStick.transform.Find("Right Joystick Handle").GetComponent<Image>().color = new Color(0, 0, 1);
                rightJoyStick.transform.Find("TROLOLimage").GetComponent<Image>().color = new Color(0, 1, 1, 0.3f);
            }
            else
            {
                rightJoyStick.SetActive(false);
            }
        }
    }

    private void logStat()
    {
        // Each of the four duel types stamps the start time and sends its own event with state 1
        // and zero result and time; other types log nothing.
        if (GameManager.Instance.duelType == DuelType.One)
        {
            StatUtil.gameBeginTimeStamp = DateUtil.GetTimeStamp(false);
            logStat("10005", 1, 0, 0);
        }
        if (GameManager.Instance.duelType == DuelType.Two)
        {
            StatUtil.gameBeginTimeStamp = DateUtil.GetTimeStamp(false);
            logStat("10006", 1, 0, 0);
        }
        if (GameManager.Instance.duelType == DuelType.Rank)
        {
            StatUtil.gameBeginTimeStamp = DateUtil.GetTimeStamp(false);
            logStat("10004", 1, 0, 0);
        }
        if (GameManager.Instance.duelType == DuelType.Level)
        {
            StatUtil.gameBeginTimeStamp = DateUtil.GetTimeStamp(false);
            logStat("10007", 1, 0, 0);
        }
    }

    private void logStat(string eventId, int state, int result, long timeSpent)
    {
        Dictionary<string, string> map = new Dictionary<string, string>();
        map.Add("state", "" + state);
        map.Add("result", "" + result);
        map.Add("timeSpent", "" + timeSpent);
        StatUtil.onEvent(eventId, map);
    }

    private void updateWeapon()
    {
        Application.Quit();
    }

    string getImgName(byte[] bytedata)
    {
        try
        {
            // Returns the MD5 digest as lowercase hex, 32 characters for its 16 bytes, or an empty
            // string if hashing throws.
            MD5 mymd5 = new MD5CryptoServiceProvider();
            byte[] md5bt = mymd5.ComputeHash(bytedata);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < md5bt.Length; i++)
            {
                sb.Append(md5bt[i].ToString("x2"));
            }
            return sb.ToString();
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }
}
