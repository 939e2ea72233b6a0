/*
 * Wraps two flags kept in the settings save data: markComment sets canComment and finishedComment
 * sets hasCommented. Each setter saves at once, so the flag survives a restart. DuelManager calls
 * markComment once its newcomer round counter reaches 10.
 */
namespace Common
{
    public class CommentManager
    {
        public static void markComment()
        {
            SaveData.getInstance().settingSaveData.canComment = true;
            SaveData.getInstance().save();

        }

        public static bool canComment()
        {
            return SaveData.getInstance().settingSaveData.canComment;
        }

        public static void finishedComment()
        {
            SaveData.getInstance().settingSaveData.hasCommented = true;
            SaveData.getInstance().save();
        }

        public static bool hasCommented()
        {
            return SaveData.getInstance().settingSaveData.hasCommented;
        }
    }
}
