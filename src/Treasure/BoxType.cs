/*
 * Treasure box kinds in declaration order: Silver is 0 and Gold is 1.
 */
namespace Treasure {
    public enum BoxType
    {
        Silver,
        Gold
    }
}
