using UnityEngine;

/// <summary>
/// Equips both fighters with their weapons.
/// </summary>
public class WeaponChoose : MonoBehaviour
{
    public void initWeapon(int leftWeaponId, int rightWeaponId)
    {
    }
}
