/*
 * Asks the player whether to resume a saved chapter run. init stores the archive and shows its
 * saved level against the chapter's level count. restart calls endChapter on ChapterManager, while
 * continue builds level duel data from the archive, flags it as a resume, hands it to GameManager
 * and opens the loading page. Both buttons play a rebound effect, report the choice and then
 * destroy the dialog.
 */
using Common;
using Duel;
using Level;
using UI.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UI.LevelUI
{
    public class ChapterResumeDialogCtrl : MonoBehaviour
    {

        [SerializeField]
        private Text processText;
        [SerializeField]
        private Transform restartBtn;
        [SerializeField]
        private Transform continueBtn;

        private LevelSaveData.LevelArchive archive;

        // Use this for initialization
        void Start()
        {

        }

        public void init(LevelSaveData.LevelArchive archive)
        {
            this.archive = archive;

            ChapterConfig.Chapter chapter = ConfigsManager.getInstance().chapterConfig.getChapter(archive.chapterId);
            processText.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Chapter/LastRecord"), archive.level, chapter.num);
        }

        public void restart()
        {
            Effect.rebound(restartBtn, () =>
            {
                ChapterManager.getInstance().endChapter();
                stat(2);
                hide();
            });

        }


        public void continueFight()
        {
            Effect.rebound(continueBtn, () =>
            {
                // Only the chapter id and player 1's suit are copied from the archive, and
                // isResumeArchive marks the duel as continuing the saved run.
                LevelPatternDuelData duelData = new LevelPatternDuelData();
                duelData.chapterId = this.archive.chapterId;
                duelData.player1Suit = this.archive.player1Suit;
                duelData.isResumeArchive = true;

                // The duel type and data are set on GameManager before startDuel is called and
                // before the loading page opens.
                GameManager.Instance.duelType = Duel.DuelType.Level;
                GameManager.Instance.duelData = duelData;
                GameManager.Instance.startDuel();
                stat(1);
                LoadingPage.loadDuel();
                hide();
            });

        }



        /// <summary>
        /// The choice code is 1 for continue and 2 for restart.
        /// </summary>
        private void stat(int type)
        {
            System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>();
            dictionary.Add("type", "" + type);
            StatUtil.onEvent("140001", dictionary);
        }

        private void hide()
        {
            Destroy(this.gameObject);
        }

        /// <summary>
        /// Creates the dialog under the given parent and fills it from the archive in the same
        /// call, so callers need no separate init.
        /// </summary>
        public static void show(Transform parent, LevelSaveData.LevelArchive archive)
        {
            GameObject rewardDialog = Instantiate(ResourcesManager.getPrefab("ChapterResumeDialog"));
            rewardDialog.transform.SetParent(parent, false);
            rewardDialog.GetComponent<ChapterResumeDialogCtrl>().init(archive);
            return;
        }
        public static void show(LevelSaveData.LevelArchive archive)
        {
            show(GameObject.Find("ToastUI").transform, archive);
            return;
        }
    }
}
