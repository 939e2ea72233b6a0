/*
 * Lists every skin as a PackItem toggle for one player side and turns choices into
 * packChooseEvent(isLeft, index). Awake routes the shared item event to selected and subscribes to
 * SkinManager unlocks, which OnDestroy removes again. init stores the duel data and builds the
 * cells once; show then refreshes lock state, the progress bar and the selection taken from the
 * player's suit, so init must come first. Item 0 excludes every other item, and selectedIndex
 * keeps one chosen item per avatar pos. An unlock press on a locked skin opens a dialog whose
 * acceptance selects that skin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Duel;
using Weapon;
using Skin;
using UI;

using UnityEngine.Events;
using Common;
using static Global;

namespace Pack
{
    [Serializable]
    public class PackChooseEvent : UnityEvent<Boolean, int> { }

    public class SkinPackView : MonoBehaviour
    {
        public PackChooseEvent packChooseEvent = new PackChooseEvent();

        public GameObject container;
        public UnityEngine.UI.Text detail;
        public UnityEngine.UI.ToggleGroup toggleGroup;
        public GameObject newSkinDialog;
        public Boolean isLeft;
        public PackUnlockBar packUnlockBar;

        /// <summary>
        /// Maps avatar pos to the chosen item index; sync writes key 2 for the dress and key 1 for
        /// the avatar.
        /// </summary>
        public Dictionary<int, int> selectedIndex = new Dictionary<int, int>();

        private IDuelData duelData;

        private List<PackItem> skins = new List<PackItem>();
        private PackItemEvent packItemEvent = new PackItemEvent();
        private GameObject packItem;

        void Awake()
        {
            packItemEvent.AddListener(selected);
            SkinManager.getInstance().skinUnlockEvent.AddListener(skinUnlocked);
        }

        void OnDestroy()
        {
            SkinManager.getInstance().skinUnlockEvent.RemoveListener(skinUnlocked);
        }

        /// <summary>
        /// Cells are built on the first call only; later calls just replace duelData.
        /// </summary>
        public void init(IDuelData duelData)
        {
            this.duelData = duelData;
            if (skins.Count == 0) {
                createSkins();
            }
        }

        private void createSkins()
        {
            if (!packItem) {
                packItem = Resources.Load("Prefabs/Pack/Pack Item") as GameObject;
            }
            List<int> skinList = SkinManager.getInstance().getUnlockSkinList();
            List<int> lockskinList = SkinManager.getInstance().getLockSkinList();
            skinList.AddRange(lockskinList);
            if (skins.Count == 0) {
                // Item 0 comes first, then unlocked skins, then locked ones, so the merged list
                // needs at least avatarCount + dressCount entries. For example, 3 avatars and 2
                // dresses make 6 cells: index 0, then skinList[0..4].
                for (int i = 0, ic = ConfigsManager.getInstance().avatarConfig.getAvatarCount()+ ConfigsManager.getInstance().avatarConfig.getDressCount()+1; i < ic; i++) {
					if (i == 0) {
						this.createSkinItem (0, true);
					} else {
						this.createSkinItem (skinList [i - 1], true);
					}
                }
            }
        }

        private void refresSkins()
        {
            foreach (PackItem pi in skins) {
                GameObject.Destroy(pi.gameObject);
            }
            skins.Clear();
            createSkins();
        }

        private PackItem createSkinItem(int index, bool unlock)
        {
            Sprite sp = SkinManager.getInstance().getSkinIconSprite(index);
            PackItem pi = GameObject.Instantiate(packItem).GetComponent<PackItem>();
            // Lock state comes from checkSkinIsUnlock, not from the unlock argument.
            pi.refresh(PackItemType.Skin, index, sp, SkinManager.getInstance().checkSkinIsUnlock(index), packItemEvent);
            skins.Add(pi);
            // worldPositionStays false lets the container's layout place the cell.
            pi.transform.SetParent(container.transform, false);
            return pi;
        }

        private void refreshSkinItem(PackItem item, int index, bool unlock)
        {
			Sprite sp = Resources.Load ("HeadIcon/" + "head_" + index, typeof(Sprite)) as Sprite;
            item.refresh(PackItemType.Skin, index, sp, SkinManager.getInstance().checkSkinIsUnlock(index), packItemEvent);
        }

        public void selected(int index, bool b ,bool isLock)
        {
			//贵物皮肤
            if (isLock && !SkinManager.getInstance().checkSkinIsUnlock(index)) {
				// An unlock press on a still-locked skin previews it in a dialog, using the skin's
				// suit with the player's current skinIndex and weapon. Unlock presses on skins
				// already owned, and toggles turning off, match neither branch and do nothing.
				GameObject tips = GameObject.Instantiate (newSkinDialog);
				tips.transform.SetParent(GameObject.Find("Canvas/ToastUI").transform, false);
                NewSkinDialogCtrl sctrl = tips.GetComponent<NewSkinDialogCtrl>();
				sctrl.changeStyle (SkinDialogStyle.Two);
				int weapon = isLeft ? this.duelData.getPlayer1Weapon () : this.duelData.getPlayer2Weapon ();

                var suit = isLeft ? this.duelData.getPlayer1Suit() : this.duelData.getPlayer2Suit ();
                Suit neoSuit = Suit.createByTmpUnionID(index);
                neoSuit.skinIndex = suit.skinIndex;
                sctrl.init(weapon, neoSuit, SkinManager.getInstance().getSkinQuality(index));
				sctrl.OnAccepted = this.onSkinAccepted;
				sctrl.showGetTips ();
				return;
            } else if (!isLock & b) {
				//解锁物皮肤
				if (index == 0) {
					// Turning the others off fires their toggles. Those calls come back here with
					// b false and do nothing, but they make skin cells interactable again.
					foreach (PackItem i in skins) {
						if (i.index != 0) {
							if (i.GetComponent<Toggle> ().isOn) {
								i.GetComponent<Toggle> ().isOn = false;
							}
						}
					}
					this.selectedIndex.Clear ();
				} else {
					PackItem pi = this.getPackItem (0);
					pi.GetComponent<Toggle> ().isOn = false;
				}

				// Example: if A is recorded for pos 1 and B of pos 1 is now chosen, A is turned
				// off and pos 1 maps to B.
				AvatarConfig.Avatar avatar = ConfigsManager.getInstance ().avatarConfig.getAvatar (index);
				if (this.selectedIndex.ContainsKey (avatar.pos)) {
					int oldIndex = this.selectedIndex [avatar.pos];
					if (oldIndex != index) {
						PackItem oldpi = this.getPackItem (oldIndex);
						oldpi.GetComponent<Toggle> ().isOn = false;
					}
				}
				// Item 0 is never recorded, because choosing it cleared the map.
				if (index != 0) {
					this.selectedIndex [avatar.pos] = index;
				}
				if (isLeft) {
					packChooseEvent.Invoke (true, index);
				} else {
					packChooseEvent.Invoke (false, index);
				}

			}
        }

        private void skinUnlocked(int skinNum)
        {
            this.refresSkins();
            packUnlockBar.refresh(SkinManager.getInstance().getUnlockSkinCount(), ConfigsManager.getInstance().avatarConfig.avatars.Count - 1);
        }

        public void onSkinAccepted(Suit suit)
        {
			// A dress wins over the avatar when dressIndex is positive.
			selectItem (suit.dressIndex > 0 ? suit.getDressTmpUnionID () : suit.avatarIndex);
        }

        public void show()
        {
            gameObject.SetActive(true);
            checkUnlock();
            packUnlockBar.refresh(SkinManager.getInstance().getUnlockSkinCount(), ConfigsManager.getInstance().avatarConfig.avatars.Count - 1);
            sync();
        }

        /// <summary>
        /// Only ever unlocks cells; none are locked again here.
        /// </summary>
        private void checkUnlock()
        {
            foreach (PackItem item in this.skins) {
                if (SkinManager.getInstance().checkSkinIsUnlock(item.index)) {
                    item.unlock();
                }
            }
        }

		private PackItem getPackItem(int index){
			foreach(PackItem pi in this.skins){
				if (pi.index == index) {
					return pi;
				}
			}
			return null;
		}

        /// <summary>
        /// Setting isOn runs the toggle listeners, and so selected, when the value changes. The
        /// cell is then forced non-interactable and marked, for any item type.
        /// </summary>
        public void selectItem(int index)
        {
			PackItem pi = this.getPackItem (index);
			if (pi) {
				pi.GetComponent<Toggle> ().isOn = true;
				pi.GetComponent<Toggle> ().interactable = false;
				pi.selected.SetActive (true);
			}
        }

        private void sync()
        {
			// Only two cases select anything. Avatar and dress both 0 picks item 0, and both
			// non-zero picks the dress and then the avatar, writing selectedIndex directly. A null
			// suit, a dress without an avatar, or an avatar without a dress selects nothing.
			Suit suit = isLeft ? this.duelData.getPlayer1Suit() : this.duelData.getPlayer2Suit();
			if (suit == null) {
				return;
			}
			if (suit.avatarIndex == 0 && suit.getDressTmpUnionID() > 0)
			{
				return;
			}
			else if (suit.avatarIndex == 0 && suit.getDressTmpUnionID() == 0)
			{
				selectItem(0);
				return;
			}
			else if (suit.avatarIndex != 0 && suit.getDressTmpUnionID() != 0)
			{
				selectItem(suit.getDressTmpUnionID());
				this.selectedIndex [2] = suit.getDressTmpUnionID ();
				selectItem(suit.avatarIndex);
				this.selectedIndex [1] = suit.avatarIndex;
			}
        }
    }
}
