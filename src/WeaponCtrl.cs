using System;
using UnityEngine;

/// <summary>
/// Settles both fighters' weapons for a round, by the duel's mode.
/// </summary>
public class WeaponCtrl : MonoBehaviour
{
    /// <summary>
    /// Applies the archived GameManager.weaponB/weaponR without any choice.
    /// </summary>
    public void setWeapon()
    {
    }

    /// <summary>
    /// Chooses the weapons; onStop while the player picks, onResume once both are equipped.
    /// </summary>
    public void chooseWeapon(Action onStop, Action onResume)
    {
    }
}
