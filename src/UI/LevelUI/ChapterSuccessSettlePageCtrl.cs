/*
 * Fills a chapter-cleared result page, unlocks the chapter through ChapterManager and ends the
 * duel. When the chapter rewards a map, its preview is shown behind a mask, and after half a
 * second a DragonBones unlock animation plays once; its completion event then hides the mask and
 * plays the stamp. Without a map reward the random preview is shown and the stamp plays at once.
 * Continue saves the current chapter id and returns to the Main scene.
 */
using Audio;
using Common;
using DragonBones;
using Level;
using UI.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UI.LevelUI
{
    public class ChapterSuccessSettlePageCtrl : MonoBehaviour
    {
        [SerializeField]
        private Image mapImg;
        [SerializeField]
        private Text txtChapterName;

        [SerializeField]
        private Transform continueBtn;

        [SerializeField]
        private UnityArmatureComponent lockAnim;
        [SerializeField]
        private Animation passedAnim;
        [SerializeField]
        private GameObject mask;

        private ChapterConfig.Chapter chapter;




        // Use this for initialization
        void Start()
        {
            // Registers the completion listener so that the end of the unlock animation reaches
            // onLockAnimCompleted.
            this.lockAnim.AddEventListener(EventObject.COMPLETE, this.onLockAnimCompleted);
        }


        public void init(int chapterId, int mapId, int round)
        {
            this.chapter = ConfigsManager.getInstance().chapterConfig.getChapter(chapterId);
            txtChapterName.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Chapter/ChapterNum"), chapter.id);


            if (chapter.rewardMap > 0)
            {
                this.mapImg.sprite = Resources.Load(string.Format("Map/Preview/{0:D2}", mapId), typeof(Sprite)) as Sprite;
                Invoke("playLockAnim", 0.5f);
            }
            else
            {
                this.mapImg.sprite = Resources.Load(string.Format("Map/Preview/random"), typeof(Sprite)) as Sprite;
                mask.SetActive(false);
                passedAnim.Play("Stamp");
            }



            ChapterManager.getInstance().unlock(chapterId);
            GameManager.Instance.endDuel();
        }


        private void playLockAnim()
        {
            // The static Lock child is hidden so the animated lock replaces it. A play count of 1
            // makes the animation run once and fire its completion event.
            mask.transform.Find("Lock").gameObject.SetActive(false);
            lockAnim.gameObject.SetActive(true);
            this.lockAnim.animation.Play("newAnimation", 1);
        }

        private void onLockAnimCompleted(string type, EventObject eventObject)
        {
            mask.SetActive(false);
            passedAnim.Play("Stamp");

        }

        public void continueFight()
        {
            Effect.rebound(continueBtn, () =>
            {
                GameManager.Instance.backPageType = GameManager.PageType.LEVEL_PATTERN_PAGE;
                // The chapter that ChapterManager now reports as current is written to the saved
                // level duel settings before the Main scene loads with the level page as the
                // return page.
                ChapterConfig.Chapter resumeChapter = ChapterManager.getInstance().getCurrentChapter();
                SaveData.getInstance().settingSaveData.levelDuelData.chapterId = resumeChapter.id;
                SaveData.getInstance().save();
                SceneManager.LoadScene("Main");
            });
        }
    }

}
