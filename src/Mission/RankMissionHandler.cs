/*
 * Complete once the current rank index reaches the mission's conditionValue.
 */
using Rank;

namespace Mission
{
    public class RankMissionHandler : IMissionHandler
    {
        public bool isCompleted(Mission mission)
        {
            return RankManager.getInstance().getCurrRank() >= mission.conditionValue;
        }
    }
}
