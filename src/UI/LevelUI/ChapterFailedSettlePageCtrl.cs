/*
 * Fills a chapter-failed result page with the chapter number, a map preview, and the best and
 * current progress against the chapter's level count. A stamp animation plays after half a second.
 * init must be called after the prefab is created, and it also records the new progress with
 * ChapterManager and ends the duel in GameManager. The back button returns to the Main scene.
 */
using Audio;
using Common;
using Level;
using UI.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UI.LevelUI
{
    public class ChapterFailedSettlePageCtrl : MonoBehaviour
    {
        [SerializeField]
        private Image mapImg;
        [SerializeField]
        private Text txtChapterName;
        [SerializeField]
        private Text txtTopRecord;
        [SerializeField]
        private Text txtCurrentRecord;

        [SerializeField]
        private Transform restartBtn;

        [SerializeField]
        private GameObject mask;
        [SerializeField]
        private Animation passedAnim;

        private ChapterConfig.Chapter chapter;

        // Use this for initialization
        void Start()
        {

        }


        public void init(int chapterId, int mapId, int round)
        {
            this.chapter = ConfigsManager.getInstance().chapterConfig.getChapter(chapterId);
            txtChapterName.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Chapter/ChapterNum"), chapter.id);

            // Chapters with a map reward show that map's preview under a two-digit name, so map 7
            // loads Map/Preview/07. Other chapters show the random preview and hide the mask.
            if (chapter.rewardMap > 0)
            {
                this.mapImg.sprite = Resources.Load(string.Format("Map/Preview/{0:D2}", mapId), typeof(Sprite)) as Sprite;
            }
            else
            {
                this.mapImg.sprite = Resources.Load(string.Format("Map/Preview/random"), typeof(Sprite)) as Sprite;
                mask.SetActive(false);
            }

            int chapterMaxPassedLevel = ChapterManager.getInstance().getCurrentChapterMaxPassedLevel();
            // The best shown is at least round - 1. A saved best of 2 with round 5 gives 4, while
            // a saved best of 6 with round 5 keeps 6.
            if (chapterMaxPassedLevel < round)
            {
                chapterMaxPassedLevel = round - 1;
            }


            this.txtTopRecord.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Chapter/BestRecord"), string.Format("<color=#FFE35B>{0}</color>", chapterMaxPassedLevel), chapter.num);
            this.txtCurrentRecord.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Chapter/NowRecord"), string.Format("<color=#FFE35B>{0}</color>", round - 1), chapter.num);
            ChapterManager.getInstance().updateTopRecord(round - 1);


            Invoke("playLockAnim", 0.5f);
            GameManager.Instance.endDuel();

        }

        public void back()
        {
            Effect.rebound(restartBtn, () =>
            {
                SceneManager.LoadScene("Main");
            });

        }

        private void playLockAnim()
        {
            passedAnim.Play("Stamp");
        }
    }

}
