/*
 * Interface reporting whether an archive resumes, plus each player's stored weapon id, weapon id
 * list and suit.
 */
using System.Collections.Generic;

namespace Duel {
    /// <summary>
    /// 存储用户上一次手动选择过的内容(不含AI、段位)
    /// </summary>
    public interface IDuelData
    {
        bool IsResumeArchive();
        int getPlayer1Weapon();
        int getPlayer2Weapon();
        List<int> getPlayer1Weapons();
        List<int> getPlayer2Weapons();
        Suit getPlayer1Suit();
        Suit getPlayer2Suit();
    }
}
