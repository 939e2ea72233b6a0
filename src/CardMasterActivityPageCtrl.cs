/*
 * Builds the card master activity page from the activity config's bonus list, with one task item
 * per bonus. It keeps the items in a list so it can refresh them when the page is shown or when
 * one of them is unlocked. Show and Back open and close the page by toggling its GameObject.
 */
using System.Collections.Generic;
using UI.Common;
using UnityEngine;
using UnityEngine.UI;

public class CardMasterActivityPageCtrl : BasePageCtrl
{
    [SerializeField] private CardTaskItemCtrl prefab;
    [SerializeField] private Transform itemContent;
    [SerializeField] private Transform backBtn;
    /// <summary>
    /// Holds the spawned items in config order, filled once in Start.
    /// </summary>
    List<CardTaskItemCtrl> itemList = new List<CardTaskItemCtrl>();
    // Use this for initialization
    void Start()
    {
        int newItemCount = ConfigsManager.getInstance().cardMasterActivityConfig.bonusList.Count;
        
        for (int i = 0; i < newItemCount; i++)
        {
            // The false argument keeps the prefab's local layout under itemContent instead of its
            // world position.
            var item = GameObject.Instantiate(prefab, itemContent, false);
            item.Init(ConfigsManager.getInstance().cardMasterActivityConfig.bonusList[i]);
            // Each item reports its unlock here so the other items can recompute their state.
            item.OnUnlock = OnCardTaskItemUnlock;
            itemList.Add(item);
        }
        
        Ad.AdManagerAlnovik.getInstance().EnterAdScenario("card_master_act_page");
    }

    void OnCardTaskItemUnlock(int taskId)
    {
        var itemCnt = itemList.Count;
        for (int i = 0; i < itemCnt; i++)
        {
            // The unlocked item is skipped; every other item recomputes its state.
            if (itemList[i].TaskId != taskId)
            {
                itemList[i].UpdateState();   
            }
        }
    }
    
    

    public void Show(){
		this.gameObject.SetActive(true);
        // If the page was inactive until now, Start has not run yet, so the list is still empty
        // here and the items are built later in Start.
        int itemCnt = itemList.Count;
        for (int i = 0; i < itemCnt; i++)
        {
            itemList[i].UpdateState();
        }

        // onShowed comes from BasePageCtrl and is optional.
        if (onShowed != null){
            onShowed.Invoke();
        }
	}

    public void Back() {
        // The page is hidden only when the rebound effect on the back button calls back.
        Effect.rebound(backBtn, () => { this.gameObject.SetActive(false); });
	}
}
