/*
 * Holds the serializable save state for activities, currently one nested record for the NeZha
 * activity.
 */
using System;

namespace Activity
{
	[Serializable]
	public class ActivitySaveData
	{
		public NeZhaActivitySaveData neZhaData = new NeZhaActivitySaveData();
	}
}
