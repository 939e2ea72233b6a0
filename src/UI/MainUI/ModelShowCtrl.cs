/*
 * Renders one player model on the menu. It tints the body image with a colour from
 * Global.ColorConfig.skinColors, shows one weapon icon child, and toggles head and battle-suit
 * icons loaded from Resources. index is the current colour position, and it is registered with
 * SkinManager's used-colour records so that changeColor skips colours marked as used.
 */
using System;
using Audio;
using Skin;
using UnityEngine;
using UnityEngine.UI;

namespace UI.MainUI
{
    public class ModelShowCtrl : MonoBehaviour
    {
        public Action<int> onColorChanged;
        
        [SerializeField]
        private bool fixedColor = false;

        private GameObject player;
        
        private GameObject outline;
        
        private Transform weaponTf;
        
        private int index;

        private void Awake()
        {
            this.outline = base.transform.Find("Outline").gameObject;
            this.player = this.outline.transform.Find("Player").gameObject;
            this.weaponTf = base.transform.Find("WeaponIcon");
        }

        void Start()
        {
        }

        public void changeColor()
        {
            if (this.fixedColor)
            {
                return;
            }
            
            // The current colour is released before the search, and the one found is marked used.
            // Example: with 4 colours, index 3 and colour 0 in use, the index wraps to 0, skips it
            // and stops at 1.
            SkinManager.getInstance().unuseSkinColor(index);
            do
            {
                index++;
                if (index > Global.ColorConfig.skinColors.Length - 1)
                {
                    index = 0;
                }
            } while (SkinManager.getInstance().isSkinColorUsed(index));
            SkinManager.getInstance().useSkinColor(index);
            // Listeners hear the new index before the click sound and the tint are applied.
            if (null != onColorChanged)
            {
                onColorChanged(index);
            }

            AudioManager.Instance.PlayAudioEffect("click");
            this.updateSkinColor(Global.ColorConfig.skinColors[this.index]);
        }

        public Color getCurrentColor() {
            return Global.ColorConfig.skinColors[this.index];
        }
        public int getCurrentColorIndex() {
            return this.index;
        }

        public void changeDirection()
        {
            // Negates the x scale, so each call mirrors the model again: 1 becomes -1, then 1.
            this.gameObject.transform.localScale = new Vector3(base.transform.localScale.x * -1, base.transform.localScale.y, base.transform.localScale.z);
        }

        public void updateWeapon(int weaponNum)
        {
            // Every weapon icon is hidden first. Weapon 0 leaves them all hidden; any other number
            // shows the child named by WEAPON_NAME at that index.
            foreach (Transform i in weaponTf)
            {
                i.gameObject.SetActive(false);
            }
            if (weaponNum == 0)
            {
                return;
            }
            
            this.weaponTf.Find(Global.WeaponConfig.WEAPON_NAME[weaponNum]).gameObject.SetActive(true);
        }

        public void updateSkinColor(Color skinColor)
        {
            this.player.GetComponent<Image>().color = skinColor;
        }
        
        /// <summary>
        /// Takes skinColorId as the current index, marks it used in SkinManager, then tints the
        /// body.
        /// </summary>
        public void updateSkinColor(int skinColorId) {
            this.index = skinColorId;
            SkinManager.getInstance().useSkinColor(index);
            this.updateSkinColor(Global.ColorConfig.skinColors[this.index]);
        }

        public void updateHeaderImage(int headerImage)
        {
            // 0 hides the head icon; any other value loads "HeadIcon/head_" plus that number.
            this.transform.Find("HeadIcon").gameObject.SetActive(headerImage > 0);
            if (headerImage == 0)
            {
                return;
            }
            string resPath = "HeadIcon/head_" + headerImage;
            this.transform.Find("HeadIcon/Sprite").gameObject.GetComponent<Image>().sprite = Resources.Load(resPath, typeof(Sprite)) as Sprite;
        }

        public void updateBattleSuit(int suitId)
        {
            // 0 hides the suit icon; any other value loads "BattleSuite/suite_" plus that number.
            this.transform.Find("BattleSuitIcon").gameObject.SetActive(suitId > 0);
            if (suitId == 0)
            {
                return;
            }
            string resPath = "BattleSuite/suite_" + suitId;
            this.transform.Find("BattleSuitIcon").gameObject.GetComponent<Image>().sprite = Resources.Load(resPath, typeof(Sprite)) as Sprite;
        }
    }
}
