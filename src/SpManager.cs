/*
 * Keeps a single persistent instance that regenerates SP stored in SaveData. It grants one point
 * per five elapsed minutes up to a cap of 30. Every second it sends a countdown string to
 * spTimeRefresh. It raises spRefresh whenever SP changes here.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

public class SpManager : MonoBehaviour

{
    [System.Serializable]
    public class SpTimeRefresh : UnityEvent<string> { }

    /// <summary>
    /// Listeners receive either an "mm:ss" countdown to the next point or an empty string when SP
    /// is at or above 30.
    /// </summary>
    public SpTimeRefresh spTimeRefresh = new SpTimeRefresh();

    public UnityEvent spRefresh = new UnityEvent();

    string txtSpTime;

    private static SpManager spManager;

    public static SpManager getInstance()
    {
        return spManager;
    }

    void Awake()
    {
        // A second copy destroys itself, so the first instance survives scene loads.
        if (spManager != null)
        {
            Destroy(this.gameObject);
            return;
        }
        spManager = this;
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        // clockSP runs immediately and then once per second.
        InvokeRepeating("clockSP", 0, 1);
    }

    void clockSP()
    {

        SaveData sd = SaveData.getInstance();

        // While SP is 30 or more, LastTimeSP is pinned to now, so regeneration counts from the
        // moment SP drops below the cap.
        if (sd.SP >= 30)
        {
            sd.LastTimeSP = DateTime.Now;
            if (sd.SP >= 30)
            {
                txtSpTime = "";
            }


            spTimeRefresh.Invoke(txtSpTime);

            return;
        }

        TimeSpan timeSp = DateTime.Now - sd.LastTimeSP;

        // Worked example for 742 s elapsed: rmSec = 22, totalMinutes = 12, rmMin = 2, newSp = 2,
        // and the countdown reads 02:37 (fiveMin 2, oneMin 37).
        long totalSeconds = Convert.ToInt64(timeSp.TotalSeconds);
        long rmSec = totalSeconds % 60;
        long totalMinutes = (totalSeconds - rmSec) / 60;
        long rmMin = totalMinutes % 5;
        int newSp = Convert.ToInt32((totalMinutes - rmMin) / 5);


        long fiveMin = 5 - rmMin - 1;
        long oneMin = 59 - rmSec;

        string strMin;
        if (fiveMin < 10)
        {
            strMin = "0" + fiveMin;
        }
        else
        {
            strMin = "" + fiveMin;
        }
        string strSec;
        if (oneMin < 10)
        {
            strSec = "0" + oneMin;
        }
        else
        {
            strSec = "" + oneMin;
        }
        txtSpTime =  strMin + ":" + strSec;

        spTimeRefresh.Invoke(txtSpTime);

        if (newSp > 0)
        {
            // The next interval is measured from this tick. SP is clamped to 30.
            sd.LastTimeSP = DateTime.Now;
            int sp = sd.SP + newSp;
            if (sp > 30)
            {
                sp = 30;
            }
            sd.SP = sp;

            spTimeRefresh.Invoke(txtSpTime);
            spRefresh.Invoke();
        }
    }

    public bool minusSP(int minus)
    {
        SaveData sd = SaveData.getInstance();
        // If SP is too low, it is left unchanged and the method returns false.
        if (sd.SP >= minus)
        {
            sd.SP -= minus;
            spRefresh.Invoke();
            return true;
        }
        else
        {
            return false;
        }
    }

    public void rewardSP()
    {
        SaveData sd = SaveData.getInstance();
        // Adds 20 without applying the cap of 30 that clockSP uses.
        sd.SP += 20;
        spRefresh.Invoke();
    }

    public bool checkSP(int spLimit = 1)
    {
        SaveData sd = SaveData.getInstance();
        return sd.SP >= spLimit ;
    }
}
