/*
 * Groups missions under an id; the parameterless constructor leaves the id at 0 and the mission
 * list empty.
 */
using System.Collections.Generic;

namespace Mission {
    public class MissionGroup
    {
        public int id;
        public List<Mission> missions = new List<Mission>();

        public MissionGroup()
        {
            
        }

        public MissionGroup(int id)
        {
            this.id = id;
        }
    }
}
