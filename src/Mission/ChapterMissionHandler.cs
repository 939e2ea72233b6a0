/*
 * Complete once the number of unlocked chapters reaches the mission's conditionValue.
 */
using Level;

namespace Mission
{
    public class ChapterMissionHandler : IMissionHandler
    {
        public bool isCompleted(Mission mission)
        {
            return ChapterManager.getInstance().countUnlockedChapter() >= mission.conditionValue;
        }
    }
}
