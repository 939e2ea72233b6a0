/*
 * Runs a two-sided pack board. Four picker toggles open a weapon or skin panel on the left
 * (pickers 0 and 1) or on the right (pickers 2 and 3); pickers 0 and 2 choose weapons, 1 and 3
 * choose skins. init passes the duel data and a side flag to both weapon views and both skin
 * views. showBoard plays the slide animations and swaps which views are visible, and closeBoard
 * turns every picker off. pickerShowType records the open side, so opening one side can close the
 * other.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Pack
{
	//武器皮肤合并界面管理脚本
	public class WeaponAndSkinPack : MonoBehaviour
	{
		//界面类型
		public Duel.DuelType duelType;

		//动画对象
		public List<Animation> boardAnimates;

		//拉动按钮
		public List<Toggle> pickers;

		//武器页面
		public List<WeaponPackView> weaponPacks;

		//皮肤页面
		public List<SkinPackView> skinPacks;

		//关闭按钮
		public GameObject closeBtn;

		//预检查按钮
		public GameObject precheckBtn;

		//存储皮肤
		private List<PackItem> skins;

		//战斗数据
		private Duel.IDuelData duelData;

		//弹出区域类型
		private enum PickerShowType
		{
			/// <summary>
			/// None means no panel is open; Left and Right match boardAnimates[0] and
			/// boardAnimates[1].
			/// </summary>
			None, Left, Right
		}

		//当前窗口显示
		private PickerShowType pickerShowType;

		private void Start()
		{
			// Rank duels hide the right-hand pickers, and showBoard skips the right close
			// animation for Rank.
			if (duelType == Duel.DuelType.Rank) {
				//隐藏2P的显示
				pickers [2].gameObject.SetActive (false);
				pickers [3].gameObject.SetActive (false);
			}
		}

		private void Update()
		{
			// The button shows only when the left weapon view is outside fun mode, picker 0 is on,
			// and that view reports a selected count that differs from the limit.
			if (weaponPacks [0].isFunMode() == false && pickers [0].isOn == true && weaponPacks [0].canShowPrecheckBtn () == true) {
				precheckBtn.SetActive (true);
			} else {
				precheckBtn.SetActive (false);	
			}
		}

		//初始化显示
		public void init(Duel.IDuelData duelData)
		{
			this.duelData = duelData;

			for (int i = 0; i < 2; i++) {
				//初始化武器界面类型
				weaponPacks [i].duelType = duelType;
				//初始化左右玩家标识
				weaponPacks [i].isLeft = i == 0 ? true : false;
				skinPacks [i].isLeft = i == 0 ? true : false;
				//初始化武器界面
				weaponPacks [i].init (duelData);
				skinPacks [i].init (duelData);
			}
		}

		//打开界面
		public void showBoard(bool isLeft)
		{
			if (isLeft == true) {
				// Saved before pickerShowType changes, so the side that was open can still be
				// closed afterwards.
				PickerShowType lastShowType = pickerShowType;
				//打开左边选择界面
				if (pickers [0].isOn || pickers [1].isOn) {
					pickerShowType = PickerShowType.Left;
					boardAnimates [0].Play ("WAS Board Show Left");
				} else {
					pickerShowType = PickerShowType.None;
					boardAnimates [0].Play ("WAS Board Close Left");
				}
				// The right board, if it was the one shown, closes so only one side is ever shown.
				if (lastShowType == PickerShowType.Right) {
					if (duelType != Duel.DuelType.Rank) {
						boardAnimates [1].Play ("WAS Board Close Right");
					}
				}
			} else {
				// The left panel closes first, so only one side stays open.
				if (pickerShowType == PickerShowType.Left) {
					boardAnimates [0].Play ("WAS Board Close Left");
				}

				//打开右边选择界面
				if (pickers [2].isOn || pickers [3].isOn) {
					pickerShowType = PickerShowType.Right;
					boardAnimates [1].Play ("WAS Board Show Right");
				} else {
					boardAnimates [1].Play ("WAS Board Close Right");
					pickerShowType = PickerShowType.None;
				}
			}

			// banSelect disables every picker and re-enables it through aniEnd 0.6 seconds later.
			banSelect ();

			//刷新显示
			if (pickerShowType == PickerShowType.None) {
				//隐藏关闭按钮
				StartCoroutine (Common.DelayUtil.DelayToInvokeDo (delegate {
					// Runs 0.5 seconds later through a coroutine, not at once.
					closeBtn.SetActive (false);
				}, 0.5f));
			} else {
				closeBtn.SetActive (true);
				//刷新武器皮肤显示
				if (pickers [0].isOn || pickers [2].isOn) {
					// Pickers 0 and 2 show the weapon views; otherwise the skin views are shown.
					refreshWeapons (isLeft);
				} else {
					refreshSkins (isLeft);
				}
			}
		}

		//刷新武器
		public void refreshWeapons(bool isLeft)
		{
			for (int i = 0; i < 2; i++) {
				weaponPacks [i].show ();
				skinPacks [i].gameObject.SetActive (false);
			}
		}

		//刷新皮肤
		public void refreshSkins(bool isLeft)
		{
			for (int i = 0; i < 2; i++) {
				weaponPacks [i].gameObject.SetActive (false);
				skinPacks [i].show ();
			}
		}

		//关闭界面
		public void btnClose()
		{
			// Only duel types with the One or Two flag close from this button; other types ignore
			// the press.
			if ((duelType & (Duel.DuelType.One | Duel.DuelType.Two)) != 0) {
				//关闭界面
				closeBoard();
			}
		}

		//关闭界面
		public void closeBoard()
		{
			for (int i = 0; i < pickers.Count; i++)
			{
				pickers[i].isOn = false;
			}

			if (pickerShowType == PickerShowType.Left) {
				boardAnimates [0].Play ("WAS Left");
			} else if (pickerShowType == PickerShowType.Right) {
				boardAnimates [1].Play ("WAS Right");
			}

			pickerShowType = PickerShowType.None;
		}

		//恢复操作
		public void aniEnd()
		{
			for (int i = 0; i < pickers.Count; i++)
			{
				pickers [i].interactable = true;
			}
		}

		//禁用操作
		public void banSelect()
		{
			for (int i = 0; i < pickers.Count; i++)
			{
				pickers [i].interactable = false;
			}

			Invoke ("aniEnd", 0.6f);
		}
	}
}
