/*
 * Complete once the activity's fun-pattern round count for this mission id reaches conditionValue.
 */
using Activity;

namespace Mission
{
    public class DuelMissionHandler : IMissionHandler
    {
        public bool isCompleted(Mission mission)
        {
            return NeZhaActivityManager.getInstance().getFunPatternRound(mission.id) >= mission.conditionValue;
        }
    }
}
