/*
 * Two control sides in declaration order: Left is 0 and Right is 1.
 */
namespace Duel {
    public enum CtrlType
    {
        Left, Right
    }
}
