/*
 * One entry in a treasure box grid. init picks an icon, a quality and a value for the item's type,
 * passes them to ItemCtrl and joins the shared toggle group. unlock shows the unlocked image.
 * btnChoose forwards the stored item and its toggle state through chooseEvent, which the page
 * listens to.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Treasure;
using Item;
using Weapon;
using Skin;

public class TreasurePackItem : MonoBehaviour {
	/// <summary>
	/// Carries the item and whether its toggle is now on.
	/// </summary>
	public class ChooseEvent : UnityEvent<TreasureItem, bool>
	{};
	public ChooseEvent chooseEvent = new ChooseEvent();
	public ItemCtrl itemCtrl;
	public Toggle selecter;
	public GameObject imgUnlock;
	public TreasureItem treasureItem;

	public void init(TreasureItem item, ToggleGroup toggleGroup, int offX, int offY){
		Sprite sprite;
		int quality;
		int value;
		// Weapons and skins pass a value of 0. Other items use the item_1 sprite, quality 1 and
		// their param as the value, so param 50 is passed as 50.
		if (item.treasureType == TreasureType.Weapon)
		{
			sprite = WeaponManager.getInstance().getWeaponSprite(item.param);
			quality = WeaponManager.getInstance().getWeaponQuality(item.param);
			value = 0;
		}
		else if (item.treasureType == TreasureType.Skin)
		{
			sprite = SkinManager.getInstance().getSkinIconSprite(item.param);
			quality = Skin.SkinManager.getInstance().getSkinQuality(item.param);
			value = 0;
		}
		else
		{
			sprite = Resources.Load<Sprite>("Item/item_1");
			quality = 1;
			value = item.param;
		}
		// A shared ToggleGroup lets at most one item in the grid be on at a time.
		selecter.group = toggleGroup;
		// A fresh ItemData is filled only with icon and quality before being wrapped in ItemInfo.
		ItemData data = new ItemData ();
		data.icon = sprite;
		data.quality = quality;
		itemCtrl.init (new ItemInfo(data, value), false, false);
		treasureItem = item;
	}

	public void unlock() {
		imgUnlock.SetActive (true);
	}

	public void btnChoose() {
		chooseEvent.Invoke (treasureItem, selecter.isOn);
	}
}
