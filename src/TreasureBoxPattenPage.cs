/*
 * Treasure box page. It lists silver and gold box contents as toggle items and previews the chosen
 * skin or weapon on a model. It shows the item's details and opens boxes directly, through a
 * rewarded video when the box is free, or by sending the player to buy keys. show and showByWeapon
 * open the page with a suit or weapon preselected. refresh updates both grids and switches the
 * visible pack, tab, key display and open button to one box type. The ad reward handler is
 * attached in Awake and removed in OnDestroy.
 */
using Ad;
using Common;
using System;
using System.Collections.Generic;
using Item;
using Skin;
using Treasure;
using UI;
using UI.Common;
using UI.MainUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Weapon;


public class TreasureBoxPattenPage : BasePageCtrl {
	public TreasureDetail treasureDetail;
    public BoxKeyCtrl boxKeyCtrl;
	/// <summary>
	/// Indexed by (int)BoxType, as are packs and selectedStates, so each list needs an entry for
	/// every box type used.
	/// </summary>
	public List<GameObject> containers;
    public ToggleGroup toggleGroup;
    public OpenTreasureBoxBtnCtrl openTreasureBoxBtnCtrl;
    public List<GameObject> packs;
	public List<GameObject> selectedStates;
	public List<GameObject> redPoints;
	[SerializeField] private ModelShowCtrl modelShowCtrl;

	/// <summary>
	/// Filled once by refreshBox on the first refresh of each box type, then reused.
	/// </summary>
	private List<TreasurePackItem> silverItemList= new List<TreasurePackItem>();
	private List<TreasurePackItem> goldItemList= new List<TreasurePackItem>();
    private GameObject itemPrefab;
	private TreasureItem currItem;
	private BoxType selectedBox;
    /// <summary>
    /// Together with priceType, it marks a pending free-box video. The box type is captured when
    /// the video is requested, so switching tabs before the reward does not change which box opens.
    /// </summary>
    private bool isAccepting = false;
    private BoxType priceType = default(BoxType);

	void Awake(){
		AdManagerAlnovik.getInstance().EnterAdScenario("treasure_box_page");
		AdManagerAlnovik.getInstance().onAdRewarded += handleBoxAccept;
	}

	void OnDestroy() {
		AdManagerAlnovik.getInstance().onAdRewarded -= handleBoxAccept;
	}

	public void show(BoxType t, Suit suit)
	{
		base.gameObject.SetActive (true);
        selectedBox = t;
		// The weapon preview is reset before selectSuit sets head and suit.
		modelShowCtrl.updateWeapon(0);
		selectSuit(suit);
		// Only the first two red points are hidden, so redPoints needs at least two entries.
		for(int i=0;i<2;i++){
			redPoints[i].SetActive (false);
		}
        // onShowed is inherited from BasePageCtrl and is invoked only when it is not null.
        if (onShowed != null)
        {
            onShowed.Invoke();
        }
    }

	public void showByWeapon(BoxType t, int weaponNum)
	{
		base.gameObject.SetActive (true);
		selectedBox = t;
		// Head and suit previews are cleared before the weapon is selected; this path never
		// invokes onShowed.
		modelShowCtrl.updateHeaderImage (0);
		modelShowCtrl.updateBattleSuit(0);
		selectWeapon (weaponNum);
	}

    public void refresh(BoxType t)
    {
			// Both grids are refreshed whatever t is, so unlock marks stay current on both tabs.
			refreshBox (BoxType.Silver);
			refreshBox (BoxType.Gold);
			boxKeyCtrl.show (t);
			openTreasureBoxBtnCtrl.showBtn (t);
			foreach (GameObject g in packs) {
				g.SetActive (false);
			}
			// For t Gold, every pack is hidden and then only packs[(int)Gold] is shown;
			// selectedStates follows the same pattern.
			packs [(int)t].SetActive (true);
        	foreach (GameObject g in selectedStates){
	            g.SetActive (false);
	        }
			selectedStates [(int)t].SetActive (true);
    }
		
	public void refreshBox(BoxType t) {
		GameObject container = containers [(int)t];
		List<TreasurePackItem> itemList;
		if (t == BoxType.Silver) {
			itemList = silverItemList;
		} else {
			itemList = goldItemList;
		}
		// The first call for a box type builds its grid; later calls only mark newly unlocked
		// items.
		if (itemList.Count == 0)
        {
            if (!itemPrefab)
            {
                // Loaded once and cached for both box types.
                itemPrefab = Resources.Load<GameObject>("Prefabs/UI/TreasureBoxItem");
            }
			List<TreasureItem> li = TreasureManager.getInstance ().silverItemList;
			if (t == BoxType.Gold) {
				li = TreasureManager.getInstance ().goldItemList;
			}
            foreach (TreasureItem ti in li)
            {
                TreasurePackItem tpi = GameObject.Instantiate(itemPrefab).GetComponent<TreasurePackItem>();
                tpi.init(ti, toggleGroup, ti.x, ti.y + 3);
                // Named after the item's param, so a skin with param 7 becomes an object named
                // "7".
                tpi.gameObject.name = ti.param.ToString();
                tpi.chooseEvent.AddListener(choosed);
                tpi.transform.SetParent(container.transform, false);
                // A weapon counts as unlocked when isLocked is false, and a skin when
                // checkSkinIsUnlock is true. Other item types are never marked.
                if (ti.treasureType == TreasureType.Weapon && !WeaponManager.getInstance().isLocked(ti.param))
                {
                    tpi.unlock();
                }
                else if (ti.treasureType == TreasureType.Skin && SkinManager.getInstance().checkSkinIsUnlock(ti.param))
                {
                    tpi.unlock();
                }
                itemList.Add(tpi);
            }
        } else {
			// Existing items only gain the unlocked mark here; nothing removes it.
			foreach (TreasurePackItem tpi in itemList) {
				TreasureItem ti = tpi.treasureItem;
				if (ti.treasureType == TreasureType.Weapon && !WeaponManager.getInstance().isLocked(ti.param))
				{
					tpi.unlock();
				}
				else if (ti.treasureType == TreasureType.Skin && Skin.SkinManager.getInstance().checkSkinIsUnlock(ti.param))
				{
					tpi.unlock();
				}
			}   
		}
    
    }
		
	/// <summary>
	/// Each item's chooseEvent calls this with its toggle state. Off events are ignored, so the
	/// details keep the last item switched on.
	/// </summary>
	public void choosed(TreasureItem treasureItem, bool isOn) {
		if (isOn)
		{
			string name = ""; string desc = ""; int quality = 0;
			currItem = treasureItem;
			if (treasureItem.treasureType == TreasureType.Skin) {
				// A skin param is a combined id that Suit.createByTmpUnionID turns into indices.
				// Only indices above 0 update the preview, so a 0 leaves the current head or suit.
				Suit suit = Suit.createByTmpUnionID (treasureItem.param);
				if(suit.avatarIndex>0){
					modelShowCtrl.updateHeaderImage (suit.avatarIndex);
				}
				if(suit.dressIndex>0){
					modelShowCtrl.updateBattleSuit (suit.dressIndex);
				}
				name = SkinManager.getInstance ().getSkinName (treasureItem.param);
				desc = SkinManager.getInstance().getSkinDesc (treasureItem.param);
				quality = SkinManager.getInstance ().getSkinQuality (treasureItem.param);
			} else if (treasureItem.treasureType == TreasureType.Weapon) {
				modelShowCtrl.updateWeapon (treasureItem.param);
				name = WeaponManager.getInstance ().getWeaponName (treasureItem.param);
				desc = WeaponManager.getInstance().getWeaponDesc (treasureItem.param);
				quality = WeaponManager.getInstance ().getWeaponQuality (treasureItem.param);
			} else {
				// Items that are neither skin nor weapon always show the details of item 1 from
				// ItemManager.
				ItemData data = ItemManager.getInstance ().get (1);
				quality = data.quality;
				name = data.name;
				desc = data.desc;
			}
			treasureDetail.init (name, desc, quality);
		}
	}

	public void btnOpen()
	{
        // Free boxes go through a video; other openable boxes open at once; boxes that cannot be
        // opened lead to the key shop. In every case refresh then redraws the selected box.
        if (TreasureManager.getInstance().canOpenBox(selectedBox))
        {
            if (TreasureManager.getInstance().checkFreeBox(selectedBox))
            {
                showVideo();
            } else
            {
                TreasureManager.getInstance().openBoxAndGetPrice(selectedBox);
            }
        } else
        {
            BuyKeyCtrl.Show(selectedBox);
        }
		refresh(selectedBox);
	}
    void showVideo() {
        isAccepting = true;
        priceType = selectedBox;
        // If the video cannot be shown, a loading notice appears and isAccepting is cleared, so a
        // later reward elsewhere does not open this box.
        if (!AdManagerAlnovik.getInstance().showRewardVideo(AdConfig.AD_ID_REWARD)) {
            isAccepting = false;
            // The notice is shown only when showRewardVideo returns false.
            NoticeMessage.showNotices("UI/VideoLoading");
        }
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("isfilled", AdManagerAlnovik.getInstance().IsRewardVideoLoaded() ? "1" : "0");
        args.Add("network", Application.internetReachability == NetworkReachability.NotReachable ? "0" : "1");

        // Any box other than Silver logs the gold event id.
        if (priceType == BoxType.Silver) {
            StatUtil.onEvent("200110", args);
        } else {
            StatUtil.onEvent("200111", args);
        }

    }

	void handleBoxAccept(object sender, AdRewardEventArgs e) {
		if (!isAccepting) {
			return;
		}
		// Cleared first, so a duplicate reward event opens only one box.
		isAccepting = false;
        if(priceType == BoxType.Silver){
            StatUtil.onEvent("200010");
        }else{
            StatUtil.onEvent("200011");
        }
        // Opens the box saved when the video was requested, not the currently selected one.
        TreasureManager.getInstance().openBoxAndGetPrice(priceType);
	}
    public void btnSelectBox(string str) {
        // str must match a BoxType name exactly; Enum.Parse throws for any other text.
        selectedBox = (BoxType)Enum.Parse(typeof(BoxType), str);
        refresh(selectedBox);

		Suit suit = new Suit (0,0,4);
        // Silver previews avatar 7 and fills the details from skin 7. Gold previews avatar 25 with
        // dress 2 and leaves the details to selectSuit's toggles.
        if (selectedBox == BoxType.Silver) {
			suit.avatarIndex = 7;
            string name = SkinManager.getInstance().getSkinName(7);
            string desc = SkinManager.getInstance().getSkinDesc(7);
            int quality = SkinManager.getInstance().getSkinQuality(7);
            treasureDetail.init(name, desc, quality);
        } else {
			suit.avatarIndex = 25;
			suit.dressIndex = 2;
        }
		selectSuit (suit);
    }

	private void selectSuit(Suit suit){
		// Each box is refreshed before its list is searched, so the list exists on first use.
		refresh (BoxType.Silver);
		// The preview is cleared first, so it stays empty when no silver item matches.
		modelShowCtrl.updateHeaderImage (0);
		foreach(TreasurePackItem tpi in silverItemList){
			TreasureItem ti = tpi.treasureItem;
			if (ti.treasureType == TreasureType.Skin && ti.param == suit.avatarIndex) {
				tpi.selecter.isOn = true;
				modelShowCtrl.updateHeaderImage(suit.avatarIndex);
				getContainer(BoxType.Silver).GetComponent<GridLayoutScroll>().scrollToByLeftUp(tpi.gameObject);
			}		
		}
		refresh (BoxType.Gold);
		modelShowCtrl.updateBattleSuit(0);
		foreach (TreasurePackItem tpi in goldItemList) {
			TreasureItem ti = tpi.treasureItem;
			// Gold items are matched against both the suit's dress id and its avatar index, so a
			// gold head skin is selected as well.
			if (ti.treasureType == TreasureType.Skin && ti.param == suit.getDressTmpUnionID()) {
				tpi.selecter.isOn = true;
				modelShowCtrl.updateBattleSuit(suit.dressIndex);
				getContainer(BoxType.Gold).GetComponent<GridLayoutScroll>().scrollToByLeftUp(tpi.gameObject);
			}
			if (ti.treasureType == TreasureType.Skin && ti.param == suit.avatarIndex) {
				tpi.selecter.isOn = true;
				modelShowCtrl.updateHeaderImage(suit.avatarIndex);
				getContainer(BoxType.Gold).GetComponent<GridLayoutScroll>().scrollToByLeftUp(tpi.gameObject);
			}
		}
		// Ending on selectedBox undoes the earlier Silver and Gold refreshes, so the chosen tab
		// stays visible.
		refresh (selectedBox);
	}

	private void selectWeapon(int weaponNum) {
		// Only the gold grid is searched for the weapon, and refreshing it makes gold the visible
		// pack.
		refresh (BoxType.Gold);
		foreach (TreasurePackItem tpi in goldItemList) {
			TreasureItem ti = tpi.treasureItem;
			if (ti.treasureType == TreasureType.Weapon && ti.param == weaponNum) {
				tpi.selecter.isOn = true;
				getContainer(BoxType.Gold).GetComponent<GridLayoutScroll>().scrollToByLeftUp(tpi.gameObject);
			}
		}
	}

	private GameObject getContainer(BoxType t){
		return containers [(int)t];
	}
}
