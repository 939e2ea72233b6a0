/*
 * Displays one bonus tier of an activity. init reads the bonus config and builds a single reward
 * item to show: coins, silver keys, gold keys, an avatar or a weapon, checked in that order. The
 * item is drawn in the small bubble, or in the big bubble when rewardWeapon is 32.
 * checkRewardStatus and acceptReward read the bonus stored by init, so init must run first. Both
 * of them ask NeZhaActivityManager whether the bonus is already claimed or can be claimed. A claim
 * goes through acceptBonus, shows a get-item dialog and then grays the bubble out.
 */
using UnityEngine;
using Activity;
using Item;
using Skin;
using Weapon;
using UI.Common;
using Lean.Localization;
using UnityEngine.UI;

public class RewardPointCtrl : MonoBehaviour {

    /// <summary>
    /// The item shown in the bubble, and in the dialog when a claimed reward was not already owned.
    /// It is rebuilt on every init.
    /// </summary>
    private ItemInfo bonusItem = new ItemInfo ();

    [SerializeField] Text txtMissionCount;

    [SerializeField] Transform bubble;
    [SerializeField] Transform bigBubble;
    [SerializeField] Material gray;
    [SerializeField] Image circle;

    /// <summary>
    /// Set only by init; every other method reads it.
    /// </summary>
    NeZhaActivityConfig.NeZhaBonus bonus;

    void Start () {

	}
	
    /// <summary>
    /// Only the first positive reward field is used. For example, rewardCoin 100 with rewardGoldKey
    /// 1 shows only 100 of ItemManager item 1.
    /// </summary>
    public void init (NeZhaActivityConfig.NeZhaBonus bonus) {
        this.bonus = bonus;
        this.txtMissionCount.text = bonus.rewardConditionWithPuzzleCards.ToString();
        this.bonusItem = new ItemInfo ();
        if (bonus.rewardCoin > 0) {
            this.bonusItem.itemData = ItemManager.getInstance ().get (1);
            this.bonusItem.count = bonus.rewardCoin;
        } else if (bonus.rewardSliverKey > 0) {
            this.bonusItem.itemData = ItemManager.getInstance ().get (2);
            this.bonusItem.count = bonus.rewardSliverKey;
        } else if (bonus.rewardGoldKey > 0) {
            this.bonusItem.itemData = ItemManager.getInstance ().get (3);
            this.bonusItem.count = bonus.rewardGoldKey;
        } else if (bonus.rewardAvatar > 0) {
            var itemData = new ItemData ();
            itemData.name = SkinManager.getInstance ().getSkinName (bonus.rewardAvatar);
            itemData.icon = Resources.Load ("HeadIcon/icon/icon_" + bonus.rewardAvatar, typeof (Sprite)) as Sprite;
            itemData.quality = SkinManager.getInstance ().getSkinQuality (bonus.rewardAvatar);
            itemData.desc = SkinManager.getInstance ().getSkinDesc (bonus.rewardAvatar);
            this.bonusItem.itemData = itemData;
            // A count of 0 makes updateBubble hide the count label and center the icon.
            this.bonusItem.count = 0;
        } else if (bonus.rewardWeapon > 0) {
            var itemData = new ItemData ();
            itemData.name = WeaponManager.getInstance ().getWeaponName (bonus.rewardWeapon);
            itemData.icon = Resources.Load ("WeaponIcon/weapon_icon_" + bonus.rewardWeapon, typeof (Sprite)) as Sprite;
            itemData.quality = WeaponManager.getInstance ().getWeaponQuality (bonus.rewardWeapon);
            itemData.desc = WeaponManager.getInstance().getWeaponDesc(bonus.rewardWeapon);
            this.bonusItem.itemData = itemData;
            this.bonusItem.count = 0;
        }
        // This check reads rewardWeapon alone. A bonus with weapon 32 uses the big bubble even
        // when an earlier branch picked coins or keys as the item.
        if(bonus.rewardWeapon == 32){
            updateBigBubble (bonusItem);
            return;
        }
        updateBubble (bonusItem);
    }

    public void checkRewardStatus () {
        // The circle keeps its own colors once the completed count reaches the threshold. For
        // example, with a threshold of 5, a count of 5 clears the material and a count of 4 grays
        // it.
        if (bonus.rewardConditionWithPuzzleCards <= NeZhaActivityManager.getInstance ().countCompletedMission ()) {
            circle.material = null;
        } else {
            circle.material = gray;
        }

        // A claimed bonus is grayed out before the can-accept check is made. When neither case
        // holds, the effects and red point are left as they are.
        if (NeZhaActivityManager.getInstance ().hasAcceptedBonus (bonus)) {
            disableBubble ();
        } else if (NeZhaActivityManager.getInstance ().canAcceptBonus (bonus)) {
            if (bonus.rewardWeapon == 32) {
                bigBubble.Find ("eff_jindutiao").gameObject.SetActive (true);
                bigBubble.Find ("RedPoint").gameObject.SetActive (true);
                return;
            }
            bubble.Find ("eff_jindutiao_xiao").gameObject.SetActive (true);
            bubble.Find ("RedPoint").gameObject.SetActive (true);
        }
    }

    void updateBubble (ItemInfo item) {

        var itemImg = bubble.Find ("ItemIcon") as RectTransform;
        itemImg.GetComponent<Image> ().sprite = item.itemData.icon;
        if (item.count == 0) {
            bubble.Find ("ItemCount").gameObject.SetActive (false);
            // With no count label, the icon moves to the center of the bubble.
            itemImg.anchoredPosition = new Vector2 (0, 0);
        } else {
            bubble.Find ("ItemCount").gameObject.SetActive (true);
            bubble.Find ("ItemCount").GetComponent<Text> ().text = "X" + item.count;
        }
    }

    void updateBigBubble (ItemInfo item) {
        // The small bubble is hidden so that only the big one shows.
        bubble.gameObject.SetActive (false);
        bigBubble.gameObject.SetActive(true);
        bigBubble.Find ("ItemIcon").GetComponent<Image> ().sprite = item.itemData.icon;
    }

    public void acceptReward () {
        // Both checks run before the bounce, so a bonus that is claimed or not yet claimable gives
        // no feedback.
        if (NeZhaActivityManager.getInstance ().hasAcceptedBonus (bonus)) {
            return;
        }
        if (!NeZhaActivityManager.getInstance ().canAcceptBonus (bonus)) {
            return;
        }

        // The claim runs only after the bounce finishes, so a second tap during the bounce passes
        // both checks above; the claimed check is made again before claiming.
        UI.Common.Effect.rebound (bonus.rewardWeapon == 32 ? bigBubble : bubble, () => {
            if (NeZhaActivityManager.getInstance ().hasAcceptedBonus (bonus)) {
                return;
            }
            // hasOwned comes from the manager's callback. It picks a dialog showing the
            // already-owned avatar or weapon with its price, instead of the bonus item.
            NeZhaActivityManager.getInstance ().acceptBonus (
                this.bonus,
                (bool hasOwned) => {
                    if (bonus.rewardAvatar > 0 &&
                        hasOwned) {
                        // A fresh item with count 1 is built for the dialog, so bonusItem, whose
                        // count is 0, is left untouched.
                        var itemData = new ItemData ();
                        itemData.name = SkinManager.getInstance ().getSkinName (bonus.rewardAvatar);
                        itemData.icon = Resources.Load ("HeadIcon/icon/icon_" + bonus.rewardAvatar, typeof (Sprite)) as Sprite;
                        itemData.quality = SkinManager.getInstance ().getSkinQuality (bonus.rewardAvatar);
                        itemData.desc = SkinManager.getInstance ().getSkinDesc (bonus.rewardAvatar);
                        GetItemDialogCtrl.showOwned (new ItemInfo (itemData, 1),
                            SkinManager.getInstance ().getSkinPrice (bonus.rewardAvatar),
                            false,
                            LeanLocalization.GetTranslationText ("UI/OK"));
                    } else if (bonus.rewardWeapon > 0 && hasOwned) {
                        var itemData = new ItemData ();
                        itemData.name = WeaponManager.getInstance ().getWeaponName (bonus.rewardWeapon);
                        itemData.icon = Resources.Load ("WeaponIcon/weapon_icon_" + bonus.rewardWeapon, typeof (Sprite)) as Sprite;
                        itemData.quality = WeaponManager.getInstance ().getWeaponQuality (bonus.rewardWeapon);
                        itemData.desc = WeaponManager.getInstance ().getWeaponDesc (bonus.rewardWeapon);
                        GetItemDialogCtrl.showOwned (new ItemInfo (itemData, 1),
                            WeaponManager.getInstance ().getWeaponPrice (bonus.rewardWeapon),
                            false,
                            LeanLocalization.GetTranslationText ("UI/OK"));
                    } else {
                        // Covers coins, keys, and avatars or weapons not yet owned, using the item
                        // built in init.
                        GetItemDialogCtrl.show (bonusItem, false, LeanLocalization.GetTranslationText ("UI/OK"));
                    }
                });
            // This runs right after acceptBonus returns, not from inside its callback.
            this.disableBubble ();
        });
    }

    /// <summary>
    /// Grays the icon and the background and turns off the effect and the red point. The big bubble
    /// has no BubbleLight lookup.
    /// </summary>
    void disableBubble () {
        if (bonus.rewardWeapon == 32) {
            bigBubble.Find ("ItemIcon").GetComponent<Image> ().material = gray;
            bigBubble.GetComponent<Image> ().material = gray;
            bigBubble.Find ("eff_jindutiao").gameObject.SetActive (false);
            bigBubble.Find ("RedPoint").gameObject.SetActive (false);
            return;
        }
        bubble.Find ("ItemIcon").GetComponent<Image> ().material = gray;
        bubble.GetComponent<Image> ().material = gray;
        bubble.Find ("BubbleLight").gameObject.SetActive (false);
        bubble.Find ("eff_jindutiao_xiao").gameObject.SetActive (false);
        bubble.Find ("RedPoint").gameObject.SetActive (false);
    }
}
