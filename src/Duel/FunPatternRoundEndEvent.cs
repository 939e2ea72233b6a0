/*
 * Declares a concrete UnityEvent type that carries one int argument.
 */
namespace Duel
{
    public class FunPatternRoundEndEvent : UnityEngine.Events.UnityEvent<int> { }
}
