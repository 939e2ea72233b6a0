/*
 * Complete once the number of owned weapons reaches the mission's conditionValue.
 */
using Weapon;

namespace Mission
{
    public class WeaponMissionHandler : IMissionHandler
    {
        public bool isCompleted(Mission mission)
        {
            return WeaponManager.getInstance().countOwned() >= mission.conditionValue;
        }
    }
}
