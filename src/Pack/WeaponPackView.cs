/*
 * Lists one player's weapons as toggle items and turns the selection into either a single fun-mode
 * pick or a fixed-size rank loadout. Start loads the item prefab, builds items from the weapon
 * manager's unlocked and locked lists, and subscribes to the unlock and video events. init stores
 * the duel data, and show marks the view as opened, syncs unlock and toggle state, and restores
 * the previous fun-mode pick. Toggle changes arrive in selected, which either opens the unlock
 * dialog or raises packChooseEvent. Outside fun mode, saveRankSelectedWeapon stores the ids only
 * when the selected count equals divisionWeaponLimit; otherwise an alert offers to fill the rest
 * automatically.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Weapon;
using Duel;
using UI;
using Lean.Localization;

namespace Pack
{
    //武器打包页面
    public class WeaponPackView : MonoBehaviour
    {
        //存储父节点
        public GameObject container;
        //存储单选按钮
        public ToggleGroup toggleGroup;
        //决斗类型
        public DuelType duelType;
        //左边玩家标识
        public bool isLeft;
        //武器解锁页面
        public GameObject newWeaponDialog;
        //解锁条
        public PackUnlockBar packUnlockBar;
        //武器选择事件
        public PackChooseEvent packChooseEvent = new PackChooseEvent();
        //关闭事件
        public UnityEvent closeBoard;

        //存储武器
        private List<PackItem> weapons = new List<PackItem>();
        //存储武器事件
        private PackItemEvent packItemEvent = new PackItemEvent();
        //存储武器预设
        private GameObject packItem;
        //决斗数据
        private IDuelData duelData;
        //是否已经打开页面
        private bool showed;

        //刷新玩家武器
        void Start()
        {
            // This prefab is the template that createWeaponItem instantiates for every item, so it
            // is loaded before refresWeapons runs.
            packItem = Resources.Load("Prefabs/Pack/Pack Item") as GameObject;
            refresWeapons();
            // Each item receives packItemEvent in createWeaponItem, so a toggle change on any item
            // reaches selected.
            packItemEvent.AddListener(selected);
            // Both subscriptions are removed again in OnDestroy.
            WeaponManager.getInstance().weaponUnlockEvent.AddListener(weaponUnlocked);
            WeaponManager.getInstance().weaponVideoEvent.AddListener(weaponVideo);
        }

        //初始化Pack页面
        public void init(IDuelData duelData)
        {
            this.duelData = duelData;
            // Fun mode skips checkUnlock here; show runs checkUnlock in every mode.
            if (!isFunMode())
            {
                //校验解锁状态
                checkUnlock();
            }
        }

        private void OnDestroy()
        {
            WeaponManager.getInstance().weaponUnlockEvent.RemoveListener(weaponUnlocked);
            WeaponManager.getInstance().weaponVideoEvent.RemoveListener(weaponVideo);
        }

        //刷新武器状态
        void refresWeapons()
        {
            //移除旧武器
            foreach (PackItem item in weapons)
            {
                // The old items are destroyed and the list is cleared first, because refresWeapons
                // runs again after every unlock and the list must match the scene objects.
                Destroy(item.gameObject);
            }
            weapons.Clear();

            //Fun模式下需要添加默认武器
            if (isFunMode())
            {
                //添加默认武器
                createWeaponItem(0, true);
            }

            //显示已解锁的武器
            List<int> owned = WeaponManager.getInstance().getUnlockedWeapoinList();
            // Weapon 0 is added only in fun mode, always as the first item, and both lists skip
            // it. For example, unlocked [0, 3, 5] and locked [1, 2] give the items 0, 3, 5, 1, 2
            // in fun mode and 3, 5, 1, 2 otherwise.
            foreach (int item in owned)
            {
                //隐藏默认武器开始
                if (item == 0)
                {
                    continue;
                }
                //隐藏默认武器结束
                createWeaponItem(item, true);
            }

            //显示未解锁的武器
            List<int> lockedWeapons = WeaponManager.getInstance().getLockedWeaponList();
            foreach (int item in lockedWeapons)
            {
                //隐藏默认武器开始
                if (item == 0)
                {
                    continue;
                }
                //隐藏默认武器结束
                createWeaponItem(item, false);
            }
        }

        //创建武器模型
        private PackItem createWeaponItem(int index, bool unlock)
        {
            // The icon path is built from the weapon index; for example, index 3 loads
            // "WeaponIcon/weapon_icon_3".
            Sprite sp = Resources.Load("WeaponIcon/weapon_icon_" + index, typeof(Sprite)) as Sprite;
            PackItem item = (Instantiate(packItem) as GameObject).GetComponent<PackItem>();
            item.refresh(PackItemType.Weapon, index, sp, unlock, packItemEvent);
            weapons.Add(item);
            item.transform.SetParent(container.transform,false);

            if (isFunMode())
            {
                // In fun mode every toggle joins one ToggleGroup, which lets at most one be on, so
                // the player picks a single weapon. In other modes the toggles are independent and
                // several can be on.
                item.gameObject.GetComponent<Toggle>().group = toggleGroup;
            }
            return item;
        }

        //根据下标获取item
        private PackItem getPackItem(int index)
        {
            foreach (PackItem item in weapons)
            {
                if (item.index == index)
                {
                    return item;
                }
            }

            // Returns the first item with that index, or null when no item has it.
            return null;
        }

        //打开解锁武器界面
        private void showUnlockWeaponPage(int index)
        {
            //获取玩家套装
            Suit suit = isLeft ? duelData.getPlayer1Suit() : duelData.getPlayer2Suit();
            // The left view uses player 1's suit and the right view player 2's; onWeaponAccepted
            // is the dialog's accept callback.
            NewWeaponDialogCtrl dialog = NewWeaponDialogCtrl.showDialog(index,suit,false ,onWeaponAccepted);
            dialog.changeStyle(WeaponDialogStyle.Two);
            dialog.showGetTips();
        }

        //选中武器
        public void selected(int index, bool isOn, bool isLock)
        {
            //如果选择的是未解锁的武器，打开解锁武器页面
            if (isLock == true && WeaponManager.getInstance().isLocked(index))
            {
                // Opens only while the weapon manager still reports the weapon as locked; an item
                // flagged locked whose weapon is already unlocked does nothing here.
                showUnlockWeaponPage(index);
            }
            else if (isLock == false && isOn == true)
            {
                //检查排位武器数量是否已满
                if (isLeft == true && isFunMode() == false && getSelectedWeaponCount() > ConfigsManager.getInstance().systemConfig.divisionWeaponLimit)
                {
                    // Reached for the left view outside fun mode when the number of toggles that
                    // are on exceeds divisionWeaponLimit, for example four on with a limit of 3.
                    // Level duels show the chapter notice with the limit, other types show the
                    // division notice, and the item's toggle is then switched back off.
                    if (duelType == DuelType.Level)
                    {
                        NoticeMessage.showNotices("Chapter/FightWeapons", "", ConfigsManager.getInstance().systemConfig.divisionWeaponLimit);
                    }
                    else
                    {
                        NoticeMessage.showNotices("Division/Title8");
                    }
                    getPackItem(index).gameObject.GetComponent<Toggle>().isOn = false;
                }
                else
                {
                    //通知武器选择
                    packChooseEvent.Invoke(isLeft, index);
                }
            }
        }

        //武器解锁事件
        private void weaponUnlocked(int weaponNum)
        {
            //记录勾选的武器
            List<int> selectedWeapons = new List<int>();
            // The selection is recorded by weapon index, because refresWeapons destroys every item
            // together with its toggle state.
            foreach (PackItem packItem in weapons)
            {
                if (packItem.GetComponent<Toggle>().isOn == true)
                {
                    selectedWeapons.Add(packItem.index);
                }
            }

            //重新刷新武器页面
            refresWeapons();

            //设置勾选的武器
            foreach (int weaponIndex in selectedWeapons)
            {
                // Each recorded index is looked up among the rebuilt items, and both the toggle
                // and the item's selected marker are set again.
                getPackItem(weaponIndex).GetComponent<Toggle>().isOn = true;
                getPackItem(weaponIndex).selected.SetActive(true);
            }

            //刷新解锁信息
            packUnlockBar.refresh(WeaponManager.getInstance().countOwned(), ConfigsManager.getInstance().weaponConfig.weapons.Count - 1);
        }

        //武器视频获取事件
        private void weaponVideo(int weaponNum)
        {
            // Only the item for that weapon refreshes its video count.
            getPackItem(weaponNum).refreshVideoTimes();
        }

        //解锁武器回调事件
        private void onWeaponAccepted(int weaponNum)
        {
            PackItem item = getPackItem(weaponNum);
            // Only fun mode selects the newly unlocked weapon automatically; in other modes the
            // toggles are left as they are.
            if (isFunMode())
            {
                item.GetComponent<Toggle>().isOn = true;
            }
        }

        //校验解锁状态
        private void checkUnlock()
        {
            foreach (PackItem item in weapons)
            {
                if (!WeaponManager.getInstance().isLocked(item.index))
                {
                    // Outside fun mode, each unlocked item's toggle is set to match
                    // DuelWeaponManager's used list, so toggle changes that were never saved are
                    // reset on the next show.
                    item.unlock();
                    if (!isFunMode())
                    {
                        Toggle toggle = item.GetComponent<Toggle>();
                        if (DuelWeaponManager.getInstance().isUsed(item.index))
                        {
                            toggle.isOn = true;
                        }
                        else
                        {
                            toggle.isOn = false;
                        }
                    }
                }
                else
                {
                    // Locked items only refresh their video count.
                    item.refreshVideoTimes();
                }
            }
        }

        //显示
        public void show()
        {
            // The showed flag gates saveRankSelectedWeapon and canShowPrecheckBtn; until show
            // runs, saving only closes the board.
            showed = true;
            gameObject.SetActive(true);
            checkUnlock();
            // The unlock bar compares the owned weapons with the configured weapon count minus
            // one, the same values weaponUnlocked uses.
            packUnlockBar.refresh(WeaponManager.getInstance().countOwned(), ConfigsManager.getInstance().weaponConfig.weapons.Count - 1);
            // sync runs after checkUnlock, so the previous fun-mode pick is applied to the
            // refreshed items.
            sync();
        }

        //获取被勾选的武器数量
        private int getSelectedWeaponCount()
        {
            int num = 0;
            foreach (PackItem item in weapons)
            {
                if (item.GetComponent<Toggle>().isOn == true)
                {
                    num++;
                }
            }

            return num;
        }

        //获取被勾选的武器
        private List<PackItem> getSelectedWeapons()
        {
            List<PackItem> selected = new List<PackItem>();
            foreach (PackItem item in weapons)
            {
                if (item.GetComponent<Toggle>().isOn == true)
                {
                    selected.Add(item);
                }
            }

            return selected;
        }

        //获取被勾选的武器ID列表
        private List<int> getSelectedWeaponIDs()
        {
            List<int> selected = new List<int>();
            foreach (PackItem item in weapons)
            {
                if (item.GetComponent<Toggle>().isOn == true)
                {
                    selected.Add(item.index);
                }
            }

            return selected;
        }

        //清楚未选中的武器
        private void clearUnusedWeapon(bool b)
        {
            foreach (PackItem item in weapons)
            {
                Toggle tog = item.GetComponent<Toggle>();
                if (tog.isOn == false)
                {
                    // Only toggles that are off change; toggles that are on keep their
                    // interactable state.
                    tog.interactable = b;
                }
            }
        }

        //检查是否选择了足够数量的武器
        private bool checkRankWeaponUsed()
        {
            // The count must match exactly: both fewer and more selected weapons than
            // divisionWeaponLimit count as not ready.
            return getSelectedWeaponCount() == ConfigsManager.getInstance().systemConfig.divisionWeaponLimit;
        }

        //保存排位赛武器
        public void saveRankSelectedWeapon()
        {
            // If show never ran, nothing is saved and the board only closes.
            if (!showed)
            {
                //没有任何界面被打开，直接关闭当前界面
                closeBoard.Invoke();
                return;
            }

            if (isFunMode())
            {
                //Fun模式不需要在这里保存
                return;
            }

            // A count below or above the limit opens an alert that shows the limit; filling and
            // saving happen only on a Yes answer, in alertRankCB.
            if (checkRankWeaponUsed() == false)
            {
                AlertDialog alert = AlertDialog.Load();
                string title = LeanLocalization.GetTranslationText("UI/Tips");
                string context = string.Format(LeanLocalization.GetTranslationText("Division/Title7"), ConfigsManager.getInstance().systemConfig.divisionWeaponLimit);
                alert.init(title, context);
                alert.alertEvent.AddListener(alertRankCB);
            }
            else
            {
                //如果武器数量已经足够则保存并关闭界面
                DuelWeaponManager.getInstance().setRankUsedWeapons(getSelectedWeaponIDs());
                // The saved ids come from the toggles that are on, in item order.
                closeBoard.Invoke();
            }
        }

        //预检查所有已经选择好的武器
        public void precheckSelectedWeapon()
        {
            // Unlike saveRankSelectedWeapon, a correct count does nothing here: nothing is saved
            // and the board stays open.
            if (checkRankWeaponUsed() == false)
            {
                AlertDialog alert = AlertDialog.Load();
                string title = LeanLocalization.GetTranslationText("UI/Tips");
                string context = string.Format(LeanLocalization.GetTranslationText("Division/Title7"), ConfigsManager.getInstance().systemConfig.divisionWeaponLimit);
                alert.init(title, context);
                alert.alertEvent.AddListener(alertRankCB);
            }
        }

        //警告关闭回调
        private void alertRankCB(AlertDialog.AlertSelect e)
        {
            // Any answer other than Yes leaves the selection and the board unchanged.
            if (e == AlertDialog.AlertSelect.Yes)
            {
                autoSetRankWeapons();
                closeBoard.Invoke();
            }
        }

        //自动给玩家补齐排位赛武器
        private void autoSetRankWeapons()
        {
            // num is how many more weapons are needed. For example, a limit of 5 with 3 selected
            // gives 2, so the first two unlocked, unselected items in list order are switched on.
            int num = ConfigsManager.getInstance().systemConfig.divisionWeaponLimit - getSelectedWeaponCount();
            foreach (PackItem item in weapons)
            {
                Toggle tog = item.GetComponent<Toggle>();
                // Locked weapons are never picked automatically.
                if (tog.isOn == false && WeaponManager.getInstance().isLocked(item.index) == false)
                {
                    tog.interactable = true;
                    tog.isOn = true;
                    num--;
                }

                // If fewer free unlocked items exist than needed, the loop ends with num above 0
                // and a shorter list is saved.
                if (num <= 0)break;
            }
            DuelWeaponManager.getInstance().setRankUsedWeapons(getSelectedWeaponIDs());
        }

        //设置选中
        public void selectItem(int index)
        {
            PackItem item = getPackItem(index);
            // Unity's object truth test is false for a null or destroyed item, so an unknown index
            // selects nothing.
            if (item)
            {
                item.GetComponent<Toggle>().isOn = true;
                item.selected.SetActive(true);
            }
        }

        //同步之前的选择
        private void sync()
        {
            // Only fun mode restores a previous pick: the left view reads player 1's weapon from
            // the duel data, the right view player 2's.
            if (isFunMode())
            {
                //同步之前选择的武器
                if (isLeft)
                {
                    selectItem(duelData.getPlayer1Weapon());
                }
                else
                {
                    selectItem(duelData.getPlayer2Weapon());
                }
            }
        }

        //是否为Fun模式
        public bool isFunMode()
        {
            // True when duelType has the One or the Two flag set; a type with neither flag gives
            // false.
            return (duelType & (DuelType.One | DuelType.Two)) == 0 ? false : true;
        }

        public bool canShowPrecheckBtn()
        {
            // Stays false until show has run, then true whenever the selected count differs from
            // the limit.
            if(showed == false)return false;

            return !checkRankWeaponUsed();
        }
    }
}
