/*
 * Key kinds in the same member order as the box kinds: Silver 0, Gold 1.
 */
namespace Treasure {
    public enum KeyType
    {
        Silver,
        Gold
    }
}
