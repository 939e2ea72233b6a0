/*
 * Gives each weapon kind a fixed id from 1 to 30, one per member, so the ids stay the same if
 * members are reordered.
 */
namespace Weapon {
    /// <summary>
    /// No member has the value 0, so a default WeaponDescriptor names no weapon.
    /// </summary>
    public enum WeaponDescriptor
    {
        /// <summary>
        /// Leading zeros do not make octal literals in C#, so 0010 is ten, not eight.
        /// </summary>
        Sword               = 0001,
        Hammer              = 0002,
        Grapnel             = 0003,
        Gun                 = 0004,
        Scepter             = 0005,
        Flail               = 0006,
        Bow                 = 0007,
        Boomerang           = 0008,
        Guntlet             = 0009,
        IceCream            = 0010,
        Boot                = 0011,
        Dagger              = 0012,
        Guitar              = 0013,
        Katana              = 0014,
        Bomb                = 0015,
        PortalGun           = 0016,
        Sickle              = 0017,
        CircularSaw         = 0018,
        Axe                 = 0019,
        Lance            = 0020,
        Sinper            = 0021,
        Shield            = 0022,
        InfinityGuntlet   = 0023,
        Spear           = 0024,
        Lightsaber      = 0025,
        Bazooka         = 0026,
        Pickaxe         = 0027,
        Shuriken        = 0028,
        IronHand        = 0029,
        PaintBrush      = 0030,
    }
}
