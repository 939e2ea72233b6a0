/*
 * After a duel, opens the chapter success or failure settlement page when the duel type is Level,
 * choosing by whether the left side won; other duel types open nothing. Each page is built under
 * this object and given the chapter id, map and round from GameManager.
 */
using UI;
using UI.LevelUI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UI
{
    public class SettleCtrl : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            if (GameManager.Instance.duelType == Duel.DuelType.Level)
            {
                if (GameManager.Instance.isLeftWin)
                {
                    openChapterSuccess();
                }
                else
                {
                    openChapterFailed();
                }
            }
        }

        public void home()
        {
            SceneManager.LoadScene("Main");
        }

        private void openChapterSuccess()
        {
            GameObject prefab = GameObject.Instantiate(global::Common.ResourcesManager.getPrefab("ChapterSuccessSettlePage"));
            prefab.transform.SetParent(transform, false);
            // As the first sibling, the page is drawn beneath the other UI children of this
            // object.
            prefab.transform.SetAsFirstSibling();

            // The as cast yields null if duelData is not a LevelPatternDuelData, so Level duels
            // need that data type for chapterId to be read.
            Duel.LevelPatternDuelData levelPatternDuelData = GameManager.Instance.duelData as Duel.LevelPatternDuelData;

            prefab.transform.GetComponent<ChapterSuccessSettlePageCtrl>().init(levelPatternDuelData.chapterId, GameManager.Instance.map, GameManager.Instance.getRound());
        }

        private void openChapterFailed()
        {
            GameObject prefab = GameObject.Instantiate(global::Common.ResourcesManager.getPrefab("ChapterFailedSettlePage"));
            prefab.transform.SetParent(transform, false);
            prefab.transform.SetAsFirstSibling();

            Duel.LevelPatternDuelData levelPatternDuelData = GameManager.Instance.duelData as Duel.LevelPatternDuelData;

            prefab.transform.GetComponent<ChapterFailedSettlePageCtrl>().init(levelPatternDuelData.chapterId, GameManager.Instance.map, GameManager.Instance.getRound());
        }
    }
}
