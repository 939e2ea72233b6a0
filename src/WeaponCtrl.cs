using System;
using Common;
using Duel;
using UnityEngine;
using Weapon;

/// <summary>
/// Settles both fighters' weapons for a round, by the duel's mode.
/// </summary>
public class WeaponCtrl : MonoBehaviour
{
    [SerializeField]
    private WeaponChoose weaponChoose;

    /// <summary>
    /// Level mode's pick of three weapons; inactive until the player chooses.
    /// </summary>
    [SerializeField]
    private ChapterWeaponPicker chapterWeaponPicker;

    /// <summary>
    /// Applies the archived GameManager.weaponB/weaponR without any choice.
    /// </summary>
    public void setWeapon()
    {
        StatUtil.currentWeapon = GameManager.Instance.weaponB;
        StatUtil.currentWeaponR = GameManager.Instance.weaponR;
        weaponChoose.initWeapon(GameManager.Instance.weaponB, GameManager.Instance.weaponR);
    }

    /// <summary>
    /// Chooses the weapons; onStop while the player picks, onResume once both are equipped.
    /// </summary>
    public void chooseWeapon(Action onStop, Action onResume)
    {
        GameManager gm = GameManager.Instance;
        switch (gm.duelType)
        {
            case DuelType.One:
            case DuelType.Two:
                // A live trial weapon replaces player 1's pick; 0 is a random unlocked weapon, and
                // mirror mode gives player 2 the same weapon.
                int tryWeapon = gm.getTryWeapon();
                gm.weaponB = tryWeapon != 0 ? tryWeapon : gm.weaponB != 0 ? gm.weaponB : WeaponManager.getInstance().getRandomWeapon();
                gm.weaponR = gm.RandomSameWeapon ? gm.weaponB : gm.weaponR != 0 ? gm.weaponR : WeaponManager.getInstance().getRandomWeapon();
                break;
            case DuelType.Level:
                onStop();
                chapterWeaponPicker.chooseWeaponEvent.AddListener(weaponId =>
                {
                    chapterWeaponPicker.gameObject.SetActive(false);
                    gm.weaponB = weaponId;
                    equip(onResume);
                });
                chapterWeaponPicker.gameObject.SetActive(true);
                return;
        }
        // Rank mode keeps what GameManager.rankSet chose.
        equip(onResume);
    }

    private void equip(Action onResume)
    {
        setWeapon();
        onResume();
    }
}
