using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Equips both fighters with their weapons.
/// </summary>
public class WeaponChoose : MonoBehaviour
{
    /// <summary>
    /// Each fighter's weapons, indexed by weapon id (1 to 33; index 0, the random pick, is never shown).
    /// </summary>
    public List<GameObject> leftWeapons;
    public List<GameObject> rightWeapons;

    public void initWeapon(int leftWeaponId, int rightWeaponId)
    {
        // Only the chosen weapon of each side stays active.
        for (int i = 0; i < leftWeapons.Count; i++)
        {
            leftWeapons[i].SetActive(i == leftWeaponId);
        }
        for (int i = 0; i < rightWeapons.Count; i++)
        {
            rightWeapons[i].SetActive(i == rightWeaponId);
        }
    }
}
