/*
 * Drives one toggle cell in a pack grid that shows a weapon or skin with its icon, localized name,
 * quality-tinted border and lock state. The owning view calls refresh with a shared PackItemEvent.
 * The cell keeps that event and raises (index, isOn, false) when its Toggle changes and (index,
 * false, true) when its unlock button is pressed, so the view decides what follows. lockItem greys
 * the icon and background and disables the toggle, and unlock undoes each of those steps.
 */
using Common;
using Pack;
using Skin;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Weapon;

namespace Pack
{
	public class PackItemEvent : UnityEvent<int, bool ,bool>{}

    public class PackItem : MonoBehaviour
    {
        public Image icon;
        public Image lockIMG;
        public Image bg;
        public List<Image> boards;
        /// <summary>
        /// Put on icon and bg while locked; unlock sets both back to null.
        /// </summary>
        public Material grey;
        public int index;
        public GameObject imgQS;
		public GameObject imgAvatar;
        public GameObject unlockBtn;
        public Text txtName;
        /// <summary>
        /// Indexed by the lock type refresh computes: 0, 1 or 2.
        /// </summary>
        public List<Sprite> locks;
        public GameObject selected;

		public Text txtVideoTimes;
		public GameObject video;

		/// <summary>
		/// Set only by refresh; until then toggle changes raise nothing.
		/// </summary>
		private PackItemEvent myEvent;
		private PackItemType packItemType;

        // Start is called before the first frame update
        void Start()
        {
			this.GetComponent<Toggle> ().onValueChanged.AddListener (btnSelected);
        }

		/// <summary>
		/// Example: a locked skin at avatar position 3 with a sprite gets lockType 2, so lockItem
		/// shows locks[2]. With a null sprite the question image replaces the icon and no lock
		/// visuals are applied.
		/// </summary>
		public void refresh(PackItemType packItemType,int index,Sprite sp,bool unlock,PackItemEvent e){
			if (sp != null) {
				this.icon.sprite = sp;
			} else {
				imgQS.SetActive (true);
				this.icon.gameObject.SetActive (false);
			}
			this.index = index;
			this.myEvent = e;
			this.packItemType = packItemType;

			int lockType = 0;
			// Hidden first so the marker shows only for a locked VIDEO weapon.
			video.SetActive (false);
			if (packItemType == PackItemType.Weapon) {
				this.txtName.text = WeaponManager.getInstance ().getWeaponName (index);
				this.changeBoardColor (WeaponManager.getInstance ().getWeaponQualityColor (index));
				WeaponConfig.WeaponSource ws = WeaponManager.getInstance ().getWeaponSource (index);
				if (ws == WeaponConfig.WeaponSource.SLIVER_TREASURE_BOX || ws == WeaponConfig.WeaponSource.GLOD_TREASURE_BOX) {
					lockType = 1;
				} else if (ws == WeaponConfig.WeaponSource.VIDEO) {
					lockType = 2;
					if (!unlock) {
						video.SetActive (true);
					}
				}
				if (!unlock) {
					refreshVideoTimes ();
				}
			} else {
				this.txtName.text = SkinManager.getInstance ().getSkinName (index);
				this.changeBoardColor (SkinManager.getInstance ().getSkinQualityColor (index));
				int ap = ConfigsManager.getInstance ().avatarConfig.getAvatar (index).position;
				if (ap == 1 || ap == 2) {
					lockType = 1;
				} else if (ap == 3) {
					lockType = 2;
				}
				// The shift is relative to the current position, so each skin refresh on the same
				// cell lowers the icon another 5 units.
				Vector3 tmpPosition = icon.transform.localPosition;
				tmpPosition.y -= 5;
				icon.transform.localPosition = tmpPosition;
			}

			if (!unlock & sp != null) {
				lockItem (lockType);
			}
			// Only the lock image is hidden; materials, unlockBtn and interactable are left as
			// they are, unlike unlock().
			if (unlock) {
				lockIMG.gameObject.SetActive (false);
			} 
		}

		/// <summary>
		/// A skin cell that is on becomes non-interactable, so clicking cannot turn it off. Only
		/// code setting isOn false can, and that path makes the cell interactable again here.
		/// </summary>
		public void btnSelected(bool b){
			if (myEvent != null) {
				myEvent.Invoke (index,b,false);
			}
			selected.SetActive (GetComponent<Toggle> ().isOn);
			if (packItemType == PackItemType.Skin) {
				if (this.GetComponent<Toggle> ().isOn) {
					this.GetComponent<Toggle> ().interactable = false;
				} else {
					this.GetComponent<Toggle> ().interactable = true;
				}
			}
			
		}

		private void lockItem(int t){
            icon.material = grey;
			bg.material = grey;
			lockIMG.sprite = locks[t];
            lockIMG.gameObject.SetActive(true);
			GetComponent<Toggle> ().interactable = false;

			unlockBtn.SetActive (true);
		}

		public void unlock(){
			this.icon.material = null;
			this.bg.material = null;
			lockIMG.gameObject.SetActive(false);
			unlockBtn.SetActive (false);
			GetComponent<Toggle> ().interactable = true;
		}

		/// <summary>
		/// When a SafeButton is present and canTouch returns false, the press is dropped; otherwise
		/// touch is called before the event is raised.
		/// </summary>
		public void btnUnlock(){
			SafeButton sb = unlockBtn.GetComponent<SafeButton> ();
			if (sb != null) {
				if (!sb.canTouch ()) {
					return;
				}
			}
			if (sb != null) {
				sb.touch ();
			}
			if (myEvent != null) {
				myEvent.Invoke (index, false, true);
			}
		}

        private void changeBoardColor(Color color)
        {
            foreach (Image i in boards) {
                i.color = color;
            }
        }

		public void refreshVideoTimes(){
			int t = WeaponManager.getInstance ().getWeaponVideoTimes (index);
			int m = WeaponManager.getInstance ().getWeaponVideoTimesMax (index);
			// The stored count falls toward zero as videos are used, so m - t is the number used:
			// stored 3 with max 5 shows 2/5.
			txtVideoTimes.text = string.Format ("<color=#FED336>{0}</color>/{1}", m - t, m);
		}
    }

}
