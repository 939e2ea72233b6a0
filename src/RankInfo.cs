/*
 * Displays the player's division: stars, medal icon, localized title, current points, points still
 * needed, a fill bar and a percentile line. Start reads the rank and points from RankManager. In
 * the scene named "Rank" it first draws the previous rank and points, then calls updateInfo with
 * the current values, so Update animates the points from old to new and redraws through refresh
 * each frame until the target is reached. refresh is the single drawing path: it fans out to the
 * private setters, and each of them indexes the ConfigsManager division list by rank.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common;
using Rank;
using TMPro;
using UnityEngine.SceneManagement;

public class RankInfo : MonoBehaviour
{
    public List<Image> stars;
    public Image rankIcon;
    public Text rankName;
    public Image rankBar;
    public TextMeshProUGUI rankCurr;
    public Text rankNext;
    public Text rankPass;
    public List<Sprite> rankIcons;

    /// <summary>
    /// Duration in seconds over which the whole point change is spread; a change of 50 points with
    /// the default 10 moves 5 points per second.
    /// </summary>
    public float animateSec = 10;

    enum RankUpdateType
    {
        None,
        Up,
        Down
    }

    /// <summary>
    /// rank and rankPoint hold where an animation starts (the previous values in the Rank scene);
    /// nextRank and nextRankPoint hold where it ends.
    /// </summary>
    private int rank;
    private int rankPoint;
    private int nextRank;
    private int nextRankPoint;
    private float perBarAdd;
    private float perPointAdd;

    /// <summary>
    /// Fractional point value advanced every frame during the animation and drawn after truncation
    /// to int.
    /// </summary>
    private float currRankPoint;
    private float currRankPointMax;
    private bool isRunAnimate;
    /// <summary>
    /// Set by updateInfo from division ids; only Up makes the finished animation open the promotion
    /// layer.
    /// </summary>
    private RankUpdateType updateType;

    private GameManager gameManager;

    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameManager.Instance;

        int rank = RankManager.getInstance().getCurrRank();
        int rankPoint = RankManager.getInstance().getCurrRankPoint();
        this.rank = rank;
        this.rankPoint = rankPoint;

        if (SceneManager.GetActiveScene().name == "Rank")
        {
            // In the Rank scene the fields start at the previous values so updateInfo measures the
            // change from them, and the screen is first drawn at the old rank.
            this.rank = RankManager.getInstance().getPreRank();
            this.rankPoint = RankManager.getInstance().getPreRankPoint();
            refresh(RankManager.getInstance().getPreRank(), RankManager.getInstance().getPreRankPoint());
            updateInfo(RankManager.getInstance().getCurrRank(), RankManager.getInstance().getCurrRankPoint());
        }
        else
        {
            refresh(rank, rankPoint);
        }
        // Uses the local rankPoint, which holds the current points even in the Rank scene.
        setPass(rankPoint);
    }

    void Update()
    {
        if (!isRunAnimate)
        {
            return;
        }

        // Scaling by Time.deltaTime keeps the speed independent of frame rate; perPointAdd is
        // negative for a loss, so the value then falls.
        currRankPoint += perPointAdd * Time.deltaTime;
        DivisionConfig.Division currDivison = ConfigsManager.getInstance().divisionConfig.divisions[rank];
        // The starting rank stays on screen while the animated points lie in its [min, max) range,
        // and the target rank shows once they leave it; with a range of 100..200 animating from
        // 180 to 230, 199 still shows the old rank and 200 the new one.
        refresh(currRankPoint >= currDivison.min && currRankPoint < currDivison.max ? rank : nextRank, (int)currRankPoint);

        // This check ends a rise or no change once the target is reached; the one below ends a
        // drop once points have fallen to it. Either way the exact current values are then
        // redrawn, so per-frame overshoot does not stay on screen.
        if (nextRankPoint >= rankPoint && currRankPoint >= nextRankPoint)
        {
            if (updateType == RankUpdateType.Up)
            {
                showRankUpperLayer();
            }

            isRunAnimate = false;

            refresh(RankManager.getInstance().getCurrRank(), RankManager.getInstance().getCurrRankPoint());
        }

        if (nextRankPoint < rankPoint && currRankPoint <= nextRankPoint)
        {
            if (updateType == RankUpdateType.Up)
            {
                showRankUpperLayer();
            }

            isRunAnimate = false;

            refresh(RankManager.getInstance().getCurrRank(), RankManager.getInstance().getCurrRankPoint());
        }
    }

    public void refresh(int rank, int rankPoint)
    {
        // The medal is picked by the division's idDivision, not by the rank index itself.
        int rankIndex = ConfigsManager.getInstance().divisionConfig.divisions[rank].idDivision;
        // Stars repeat in groups of five ranks: rank 7 gives starNum 2 and setStar(1), which shows
        // one star; rank 10 gives 5 and shows four.
        int starNum = rank % 5;
        starNum = starNum > 0 ? starNum : 5;
        setStar(starNum - 1);
        setRankIcon(rankIndex);
        setRankName(rank);
        setRankCurrPoint(rankPoint);
        setRankNext(rank, rankPoint);
        setProcessBar(rank, rankPoint);
    }

    public void updateInfo(int rank, int rankPoint)
    {
        // A new target is ignored while an animation runs; the running one must finish first.
        if (isRunAnimate)
        {
            return;
        }

        isRunAnimate = true;

        nextRank = rank;
        nextRankPoint = rankPoint;

        DivisionConfig.Division currDivison = ConfigsManager.getInstance().divisionConfig.divisions[this.rank];
        DivisionConfig.Division nextDivison = ConfigsManager.getInstance().divisionConfig.divisions[nextRank];
        
        // Direction is judged by division id, not rank index, so moving between ranks of the same
        // division counts as None and opens no promotion layer.
        if(nextDivison.idDivision > currDivison.idDivision)
        {
            updateType = RankUpdateType.Up;
        }   
        else if (nextDivison.idDivision < currDivison.idDivision)
        {
            updateType = RankUpdateType.Down;
        }
        else
        {
            updateType = RankUpdateType.None;
        }

        currRankPoint = this.rankPoint;
        currRankPointMax = rankPoint;
        // Moving from 180 to 230 with animateSec 10 gives 5 points per second.
        perPointAdd = ((float)rankPoint - (float)this.rankPoint) / animateSec;
    }

    private void showRankUpperLayer()
    {
        // The popup is parented under the object named "ToastUI" and shows stars and medal for
        // nextRank with the same five-per-group star rule as refresh.
        GameObject obj = (GameObject)Instantiate(ResourcesManager.getPrefab("RankUpperLayer"));
        obj.transform.SetParent(GameObject.Find("ToastUI").transform, false);
        if (obj != null)
        {
            obj.SetActive(true);

            RankUpperLayer layer = obj.GetComponent<RankUpperLayer>();
            int starNum = nextRank % 5;
            starNum = starNum > 0 ? starNum : 5;
            layer.setStar(starNum - 1);
            int rankIndex = ConfigsManager.getInstance().divisionConfig.divisions[nextRank].idDivision;
            layer.setRankIcon(rankIndex);
        }
    }

    private void setPass(int point)
    {
        // Cube root of the points over the cube root of systemConfig.maxDivision, times 100, with
        // two decimals; 125 points with maxDivision 1000 gives about 5/10×100 = 50.00.
        float pass = (Mathf.Pow(point, 0.33333334f) / Mathf.Pow(ConfigsManager.getInstance().systemConfig.maxDivision, 0.33333334f))*100;                   
        rankPass.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Division/BetterLower"), pass.ToString("F2"));
    }


    private void setProcessBar(int rank, int point)
    {
        int aimScore = ConfigsManager.getInstance().divisionConfig.divisions[rank].aimScore;
        int distanceLast = 0;
        // Walks down from this rank to the nearest lower entry with a smaller aimScore, entry 0
        // included, and uses it as the bar's zero point; with none the bar starts from 0.
        for (int i = rank; i >= 0; i--)
        {
            int tempAimScore = ConfigsManager.getInstance().divisionConfig.divisions[i].aimScore;
            if (tempAimScore < aimScore)
            {
                distanceLast = tempAimScore;
                break;
            }
        }

        // Fill is progress from the lower reference score to this rank's aimScore; reference 100,
        // aim 200 and 150 points give 0.5.
        float rate = (float)(point - distanceLast) / (float)(aimScore - distanceLast);
        rankBar.fillAmount = rate;
    }

    private void setRankNext(int rank, int point)
    {
        // Points above the last division's min show no next-step text.
        if (point > ConfigsManager.getInstance().divisionConfig.divisions[ConfigsManager.getInstance().divisionConfig.divisions.Count - 1].min)
        {
            rankNext.text = "";
            return;
        }

        // Points still needed are this rank's max minus the current points.
        int score = ConfigsManager.getInstance().divisionConfig.divisions[rank].max - point;

        rankNext.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Division/Nextstar"), score);
    }

    private void setRankCurrPoint(int point)
    {
        rankCurr.text = point.ToString();
    }

    private void setRankName(int rank)
    {
        // The division title is used as a localization key.
        string name = Lean.Localization.LeanLocalization.GetTranslationText(ConfigsManager.getInstance().divisionConfig.divisions[rank].title);
        rankName.text = name;
    }

    /// <summary>
    /// 设置勋章
    /// </summary>
    private void setRankIcon(int rankLevel)
    {
        rankIcon.sprite = rankIcons[rankLevel];
    }

    /// <summary>
    /// 设置星
    /// </summary>
    private void setStar(int starLevel)
    {
        // Every star is hidden first, then those at indices below starLevel are shown; a starLevel
        // of 0 or less leaves all hidden.
        foreach(Image star in stars)
        {
            star.gameObject.SetActive(false);
        }

        for(int i = 0; i< stars.Count; i++)
        {
            if(i<starLevel)
            {
                stars[i].gameObject.SetActive(true);
            }
        }
    }
}
