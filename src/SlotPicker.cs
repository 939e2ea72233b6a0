/*
 * Runs a two-tile slot-machine animation that cycles through a list of weapon ids and comes to
 * rest on a chosen one. The tiles scroll down in Update on unscaled time; whenever one passes
 * -distance it jumps above the other, and changeIcon advances to the next weapon. init supplies
 * the list and target and schedules stop; after that, the next time the target comes up, the spin
 * ends with that tile pinned at y 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SlotPicker : MonoBehaviour
{
    public List<SlotItem> slots;
    public float distance;
    public float spped;

    public Text weaponName;

    private int index;
    private bool start = false;
    private int id;

    private List<int> weapons;

    private bool stopAnimate = false;
    private bool stopAnimateRunning = false;
    private int chooseWeapon;

    private int stopAniamteIndex;
    public class SlotSelectedEvent : UnityEvent<int> { }
    public SlotSelectedEvent selectEvent = new SlotSelectedEvent();

    private float waitTime = 0;

    private void Start()
    {
        weaponName.text = Weapon.WeaponManager.getInstance().getWeaponName(1);
        // Both delayed calls are tween-driven, so they still fire after the object is deactivated
        // below; refresh restarts the spin and show reactivates the picker.
        DG.Tweening.DOVirtual.DelayedCall(0.5f, () =>
        {
            refresh();
        });
        this.gameObject.SetActive(false);
        DG.Tweening.DOVirtual.DelayedCall(0.5f, () =>
        {
            show();
        });
    }

    // Update is called once per frame
    void Update()
    {
        if (!start)
            return;

        var speed = spped * Time.unscaledDeltaTime;
        foreach (var slot in slots)
        {
            var slotTransform = slot.transform;
            var pos = slotTransform.localPosition;
            pos.y -= speed;
            slotTransform.localPosition = pos;
        }

        //first
        if (!stopAnimateRunning)
        {
            // With distance 100, slot 0 at 0 and slot 1 at 100: once slot 0 drops below -100, slot
            // 1 is near 0 and slot 0 is placed 100 above it.
            if (slots[0].transform.localPosition.y < -distance)
            {
                var pos = slots[1].transform.localPosition;
                pos.y += distance;
                slots[0].transform.localPosition = pos;

                changeIcon(0);
            }
            else if (slots[1].transform.localPosition.y < -distance)
            {
                var pos = slots[0].transform.localPosition;
                pos.y += distance;
                slots[1].transform.localPosition = pos;

                changeIcon(1);
            }
        }
        else
        {
            if (slots[stopAniamteIndex].transform.localPosition.y <= 0)
            {
                start = false;
                var pos = slots[stopAniamteIndex].transform.localPosition;
                pos.y = 0;
                slots[stopAniamteIndex].transform.localPosition = pos;
            }
        }

    }

    private void refresh()
    {
        slots[0].transform.localPosition = Vector3.zero;
        slots[1].transform.localPosition = new Vector3(0, distance, 0);
        // Sets the cursor to list position 1 whatever init chose, so the first advance shows
        // position 2.
        index = 1;
        start = true;
    }

    private void changeIcon(int si)
    {
        var slot = slots[si];
        stopAniamteIndex = si;

        index = index + 1;
        if (index >= weapons.Count)
            index = 0;
        weaponName.text = Weapon.WeaponManager.getInstance().getWeaponName(weapons[index]);
        slot.refresh(weapons[index]);

        // The stop only takes effect when the newly shown position equals the chosen one, so
        // stopping can take up to a full lap.
        if (stopAnimate)
        {
            if (chooseWeapon == index)
            {
                stopAnimateRunning = true;
            }
        }
    }

    public void init(int id, List<int> list, int index, float waitTime)
    {
        foreach (var slot in slots)
        {
            slot.refresh(index);
        }
        this.id = id;
        this.weapons = list;
        // The index parameter is a weapon id; its position in the list becomes the target. If the
        // id is absent the previous position is kept, and duplicates resolve to the last match.
        for (var i = 0; i < list.Count; i++)
        {
            if (list[i] == index)
            {
                this.index = i;
            }
        }
        this.chooseWeapon = this.index;
        this.waitTime = waitTime;
        DG.Tweening.DOVirtual.DelayedCall(1 + waitTime, () =>
        {
            stop();
        });
    }

    public void btnSelected()
    {
        UI.Common.Effect.rebound(transform, () =>
        {
            selectEvent.Invoke(id);
        });
    }

    public void show()
    {
        this.gameObject.SetActive(true);
    }

    public void stop()
    {
        stopAnimate = true;
    }
}
