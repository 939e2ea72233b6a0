/*
 * Lets the player step through maps in MapManager order with wrap-around, showing a preview image,
 * a lock mask and, for a locked map, a hint that names the unlocking chapter. index is a position
 * in MapManager's list, while onChanged and updateMapImage(int) work with map ids, converted
 * through getMap and getMapIndex.
 */
using System;
using Audio;
using Level;
using Map;
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

namespace UI.MainUI
{
    public class MapPickerCtrl : MonoBehaviour
    {
        /// <summary>
        /// Receives the map id, not the list position. It is raised only by preMap and nextMap,
        /// never by updateMapImage(int).
        /// </summary>
        public Action<int> onChanged;
        
        private int index;
        
        private Image mapImage;
        
        private GameObject mapLockMask;

        private Text txtLockTips;

        private void Awake()
        {
            this.mapImage = base.transform.Find("BgImage/Image").GetComponent<Image>();
            this.mapLockMask = base.transform.Find("BgImage/Mask").gameObject;
            this.txtLockTips  = base.transform.Find("BgImage/LockTips").gameObject.GetComponent<Text>();
        }
        
        public void preMap()
        {
            // Wraps at both ends. Example: with 5 maps, preMap at 0 goes to 4 and nextMap at 4
            // goes to 0.
            index--;
            if (index < 0)
            {
                index = MapManager.getInstance().getMapCount() - 1;
            }
            AudioManager.Instance.PlayAudioEffect("click");
            this.updateMapImage();

            if (null != this.onChanged)
            {
                this.onChanged(MapManager.getInstance().getMap(this.index).id);
            }
        }

        public void nextMap()
        {
            index++;
            if (index > MapManager.getInstance().getMapCount() - 1)
            {
                index = 0;
            }
            AudioManager.Instance.PlayAudioEffect("click");
            this.updateMapImage();

            if (null != this.onChanged)
            {
                this.onChanged(MapManager.getInstance().getMap(this.index).id);
            }
        }

        private void updateMapImage()
        {
            // List position 0 gets no preview, lock mask or hint.
            if (index == 0)
            {
                this.mapImage.gameObject.SetActive(false);
                this.mapLockMask.SetActive(false);
                // The mask has just been turned off, so activeInHierarchy is false and the hint is
                // hidden as well.
                this.txtLockTips.gameObject.SetActive(mapLockMask.activeInHierarchy);
            }
            else
            {
                 this.mapImage.gameObject.SetActive(true);
                 
                 MapConfig.Map mapInfo = MapManager.getInstance().getMap(index);
                // The map id is padded to two digits: id 7 loads "Map/Preview/07".
                string spriteRes = "Map/Preview/" + string.Format("{0:D2}", mapInfo.id);
                this.mapImage.sprite = Resources.Load(spriteRes, typeof(Sprite)) as Sprite;

                this.mapLockMask.SetActive(!MapManager.getInstance().isUnlock(mapInfo.id));

                this.txtLockTips.gameObject.SetActive(mapLockMask.activeInHierarchy);
                if (mapLockMask.activeInHierarchy)
                {
                    ChapterConfig.Chapter chapter = ChapterManager.getInstance().getChapterByMap(mapInfo.id);
                    // When no chapter owns the map, the hint keeps its previous text.
                    if (chapter != null) {
                        txtLockTips.text = string.Format (LeanLocalization.GetTranslationText ("UI/MapLock"),chapter.id);
                    }
                    
                }
            }
        }
        
        public void updateMapImage(int mapId)
        {
            this.index = MapManager.getInstance().getMapIndex(mapId);
            this.updateMapImage();
        }
    }
}
