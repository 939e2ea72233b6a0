/*
 * Lists the rank-point entries from the rank manager as grouped score lines, each with a
 * translated description and a signed, colored total. Start gets the list, and if it has entries,
 * getScoreDetail merges them into ScoreDetail lines. initScoreDetail then turns each line into an
 * instantiated row under the scroll view's content.
 */
using Common;
using Rank;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class ScoreDetailDialogCtrl : MonoBehaviour
    {

        private GameObject scoreContent;

        // Use this for initialization
        void Start()
        {
            this.scoreContent = transform.Find("Panel/Scroll View").gameObject;
            List<RankPointInfo> pointList = RankManager.getInstance().GetRankPointInfos();
            if (pointList != null && pointList.Count > 0)
            {
                this.initScoreDetail(pointList);
            }
        }

        private void initScoreDetail(List<RankPointInfo> pointList)
        {
            GameObject scoreLineItem = ResourcesManager.getPrefab("ScoreLineItem");
            List<ScoreDetail> scoreDetailList = getScoreDetail(pointList);

            foreach (ScoreDetail scoreDetail in scoreDetailList)
            {
                GameObject lineItem = GameObject.Instantiate(scoreLineItem);
                lineItem.transform.SetParent(this.scoreContent.transform.Find("Viewport/Content"), false);

                lineItem.transform.Find("Desc").GetComponent<Text>().text = scoreDetail.text;
                // The shown score is count times rankPoint, so two merged entries of 10 points
                // show +20.
                this.renderScoreText(lineItem.transform.Find("Score").GetComponent<Text>(), scoreDetail.count * scoreDetail.rankPoint);

            }

        }

        private void renderScoreText(Text scoreText, int score)
        {
            // Zero counts as positive and is shown as +0 in the positive color.
            if (score >= 0)
            {
                scoreText.text = '+' + score.ToString();
                scoreText.color = new Color(0.1882353f, 0.5529412f, 0.07450981f);
            }
            else
            {
                scoreText.text = score.ToString();
                scoreText.color = new Color(0.8235294f, 0.3490196f, 0.3490196f);
            }
        }

        /// <summary>
        /// One display line: a rank point type and a point value, plus how many entries share them.
        /// Equality and the hash use only rpt and rankPoint, which lets getScoreDetail find an
        /// existing line with List.Contains and IndexOf.
        /// </summary>
        class ScoreDetail : RankPointInfo
        {
            private string _text;
            public string text
            {
                get
                {
                    // The text is rebuilt on every read, so a value assigned through the setter is
                    // replaced. A non-protect line uses the win key when rankPoint is above 0 and
                    // the defeat key otherwise, with the numeric type appended, then '*' and the
                    // count. Type 2, 10 points and count 3 read the translation of Division/win2
                    // followed by *3.
                    if (rpt == RankPointType.Protect)
                    {
                        _text = Lean.Localization.LeanLocalization.GetTranslationText("Division/Protect");
                    }
                    else
                    {
                        _text = Lean.Localization.LeanLocalization.GetTranslationText(rankPoint > 0 ? "Division/win" + (int)rpt : "Division/defeat" + (int)rpt) + "*" + count;
                    }
                    return _text;
                }
                set
                {
                    _text = value;
                }
            }

            public int count { get; set; }

            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }
                ScoreDetail other = obj as ScoreDetail;
                return this.rpt == other.rpt && this.rankPoint == other.rankPoint;
            }

            public override int GetHashCode()
            {
                return this.rpt.ToString().GetHashCode() ^ this.rankPoint.GetHashCode();
            }
        }


        private List<ScoreDetail> getScoreDetail(List<RankPointInfo> pointList)
        {
            List<ScoreDetail> scoreDetailList = new List<ScoreDetail>();
            List<RankPointInfo> removeDuplicateList = new List<RankPointInfo>();
            int protectPoint = 0;
            // Protect entries are summed into one line with count 1, which is listed first and
            // added only if the sum is above 0; protect entries of 3 and 2 give one line worth 5.
            foreach (RankPointInfo rankPointInfo in pointList)
            {
                if (rankPointInfo.rpt == RankPointType.Protect)
                {
                    protectPoint += rankPointInfo.rankPoint;
                }else
                {
                    removeDuplicateList.Add(rankPointInfo);
                }
            }

            if (protectPoint > 0)
            {
                ScoreDetail detail = new ScoreDetail();
                detail.rpt = RankPointType.Protect;
                detail.rankPoint = protectPoint;
                detail.count = 1;
                scoreDetailList.Add(detail);
            }

            // Other entries merge only when both type and points match, and lines keep first-seen
            // order; the same type with 10 and -5 points stays as two lines.
            foreach (RankPointInfo rankPointInfo in removeDuplicateList)
            {
                ScoreDetail detail = new ScoreDetail();
                detail.rpt = rankPointInfo.rpt;
                detail.rankPoint = rankPointInfo.rankPoint;
                if (scoreDetailList.Contains(detail))
                {
                    scoreDetailList[scoreDetailList.IndexOf(detail)].count++;
                }
                else
                {
                    detail.count = 1;
                    scoreDetailList.Add(detail);
                }
            }
            return scoreDetailList;
        }
        public void hide()
        {
            Destroy(this.gameObject);
        }
    }
}
