/*
 * Lets the player step through chapters held by ChapterManager, redrawing a preview panel and
 * notifying listeners. preChapter and nextChapter wrap index, play a click, redraw, then pass the
 * new chapter to onChanged. selectChapter jumps to a chapter by id and redraws, but plays no sound
 * and does not call onChanged. updateMapImage rebuilds the panel from index using the child
 * objects cached in Awake.
 */
using Audio;
using Common;
using static Global;
using Lean.Localization;
using Level;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChapterPickerCtrl : MonoBehaviour {

    public Action<ChapterConfig.Chapter> onChanged;

    /// <summary>
    /// Position in ChapterManager's chapter order. preChapter and nextChapter keep it between 1 and
    /// getChapterCount() minus 1, so stepping never lands on position 0.
    /// </summary>
    private int index = 1;

    private Image mapImage;
    private GameObject mapLockMask;
    private GameObject chapterName;

    private void Awake()
    {
        mapImage = transform.Find("BgImage/Image").GetComponent<Image>();
        mapLockMask = transform.Find("BgImage/Mask").gameObject;

        chapterName = transform.Find("BgImage/ChapterNameBg").gameObject;
    }


    public void preChapter()
    {
        index--;
        // Wraps to the last position: with 5 chapters, stepping back from 1 lands on 4.
        if (index < 1)
        {
            index = ChapterManager.getInstance().getChapterCount() - 1;
        }

        AudioManager.Instance.PlayAudioEffect("click");

        updateMapImage();

        if (onChanged != null)
        {
            onChanged(ChapterManager.getInstance().getChapter(index));
        }
    }


    public void nextChapter()
    {
        index++;
        // Wraps to the first position: with 5 chapters, stepping forward from 4 lands on 1.
        if (index > ChapterManager.getInstance().getChapterCount() - 1)
        {
            index = 1;
        }

        AudioManager.Instance.PlayAudioEffect("click");

        updateMapImage();

        if (onChanged != null)
        {
            onChanged(ChapterManager.getInstance().getChapter(index));
        }
    }


    private void updateMapImage()
    {
        ChapterConfig.Chapter chapter = ChapterManager.getInstance().getChapter(index);

        if (chapter.map != null && chapter.rewardMap == 0)
        {
            mapImage.gameObject.SetActive(false);
        } else
        {
            mapImage.gameObject.SetActive(true);
            string path = string.Format("Map/Preview/{0:D2}", chapter.map[0]);
            mapImage.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
        }

        // The lock mask shows only for a chapter that is neither unlocked nor the current chapter.
        mapLockMask.SetActive(!ChapterManager.getInstance().isUnlock(chapter.id) && ChapterManager.getInstance().getCurrentChapter().id != chapter.id);

        chapterName.transform.Find("ShadowText").GetComponent<Text>().text = string.Format(LeanLocalization.GetTranslationText("Chapter/ChapterNum"), chapter.id);
        chapterName.transform.Find("ShadowText/ChapterName").GetComponent<Text>().text = string.Format(LeanLocalization.GetTranslationText("Chapter/ChapterNum"), chapter.id);
    }


    public void selectChapter(int chapterId)
    {
        index = ChapterManager.getInstance().getChapterIndex(chapterId);
        updateMapImage();
    }

}
