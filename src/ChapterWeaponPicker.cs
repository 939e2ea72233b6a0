/*
 * Offers three random duel weapons and pauses the game until one is picked. OnEnable freezes time,
 * and selected restores it and raises chooseWeaponEvent with the weapon id held by the chosen
 * slot.
 */
using System.Collections.Generic;
using UnityEngine;
using Weapon;
using Common;
using UnityEngine.Events;

public class ChapterWeaponPicker : MonoBehaviour
{
    
    public List<SlotPicker> slots;
    public ChooseWeaponEvent chooseWeaponEvent = new ChooseWeaponEvent();
    public float waitTime;

    private List<int> pickList;

    private void Start()
    {
        List<int> duelList = DuelWeaponManager.getInstance().getDuelWeapons();
        // GetRange throws if the duel list has fewer than three weapons.
        pickList = ListUtil.shuffle(duelList).GetRange(0, 3);

        // init slot pickers
        for (int i = 0; i < 3; i++)
        {
            SlotPicker slotPicker = slots[i];
            slotPicker.selectEvent.AddListener(selected);
            // Each slot gets its index, the full list, its own weapon id and a delay that grows
            // with its index.
            slotPicker.init(i, duelList, pickList[i], i * waitTime);
        }
    }


    private void OnEnable()
    {
        Time.timeScale = 0;
    }


    private void selected(int id)
    {
        Time.timeScale = 1;
        chooseWeaponEvent.Invoke(pickList[id]);
    }


    public class ChooseWeaponEvent : UnityEvent<int>
    {
    }
}
