using System.Linq;
using UI.MainUI;
using UI.RankUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>"Rank": the end of a ranked session; RankCtrl on the Canvas opens the result page under it; the top bar's Home leaves for Main.</summary>
        static void RegisterRank()
        {
            EngineLoop.RegisterScene("Rank", () =>
            {
                Transform canvas = Canvas();
                canvas.gameObject.AddComponent<RankCtrl>();
                Child<TopToolbarCtrl>(canvas, "TopToolbar");
                Camera();
            });
        }

        /// <summary>
        /// The rank page's buff panel (RankPage: Glory and Aegis rows of 7, the buff offer prefab,
        /// go) and its division reward dialog (an icon per division level 1..7).
        /// </summary>
        static GameObject RankExtras(GameObject page)
        {
            var ctrl = page.GetComponent<RankPatternPageCtrl>();
            var buffs = Child<RankPage>(page.transform, "RankPage");
            buffs.honer = Blanks(buffs.transform, "Glory", 7);
            buffs.shelter = Blanks(buffs.transform, "Aegis", 7);
            // entries 4 and 5: a running buff's label and value
            foreach (var row in new[] { buffs.honer, buffs.shelter }) { row[4].AddComponent<Text>(); row[5].AddComponent<Text>(); }
            buffs.rankBuffBuyLayer = Resources.Load<GameObject>("Prefabs/Rank/RankBuffBuyLayer");
            buffs.goEvent = new UnityEvent();
            buffs.goEvent.AddListener(ctrl.go);
            var dialog = Child<DivisionRewardDialogCtrl>(page.transform, "DivisionRewardDialog");
            Set(dialog, "divisionIconList", Enumerable.Range(1, 7).Select(i => Resources.Load<Sprite>("DivisionIcon/" + i)).ToList());
            dialog.gameObject.SetActive(false);
            Set(ctrl, "rewardDialog", dialog.gameObject);
            return page;
        }
    }
}
