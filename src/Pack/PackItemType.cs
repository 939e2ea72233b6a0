/*
 * Pack item kinds in declaration order: Weapon is 0 and Skin is 1.
 */
namespace Pack {
    public enum PackItemType
    {
        Weapon,
        Skin
    }
}
