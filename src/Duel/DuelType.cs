/*
 * Duel kinds as bit flags; for example, One | Rank combines to 0x05.
 */
using System;

namespace Duel {
    [Flags]
    public enum DuelType
    {
        One = 0x01,
        Two = 0x02,
        Rank = 0x04,
        Lead = 0x08,
        Level = 0x10,
    }
}
