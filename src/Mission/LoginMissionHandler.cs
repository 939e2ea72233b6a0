/*
 * Complete once the mission id appears in the saved activity completed list.
 */
namespace Mission
{
    public class LoginMissionHandler : IMissionHandler
    {
        public bool isCompleted(Mission mission)
        {
            return SaveData.getInstance().activitySaveData.neZhaData.completedList.Contains(mission.id);
        }
    }
}
