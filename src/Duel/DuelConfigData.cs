/*
 * Per-mode duel settings behind the shared IDuelData interface, plus DuelSaveData, the per-mode
 * round counters that DuelManager increments and saves. Fun mode carries a weapon and suit for
 * each of two players, along with map, mirror, control and AI options. Level and rank modes carry
 * a weapon list and suit for player 1 only, and answer the player-2 getters with a single 0 weapon
 * and a null suit. Private [SerializeField] fields let Unity serialization store the values while
 * the properties expose them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Duel
{
    /// <summary>
    /// Round totals per mode; in a fresh save each int field starts at 0.
    /// </summary>
    [Serializable]
    public class DuelSaveData
    { 
        public int funRounds ;
        public int levelRounds;
        public int rankRounds;
    }

    [Serializable]
    public class FunPatternDuelData : IDuelData
    {
        [SerializeField]
        private int _player1Weapon;
        [SerializeField]
        private int _player2Weapon;
        [SerializeField]
        private int _map;
        [SerializeField]
        private bool _isMirrorMode;
        [SerializeField]
        private bool _isLeftCtrl;
        /// <summary>
        /// The AI level used when no other value has been stored.
        /// </summary>
        [SerializeField] 
        private int _aiLevel = 4;
        
        [SerializeField]
        private Suit _player1Suit = new Suit(0, 0, 4);
        [SerializeField]
        private Suit _player2Suit = new Suit(0, 0, 6);

        public int player1Weapon
        {
            get => _player1Weapon;
            set => _player1Weapon = value;
        }

        public int player2Weapon
        {
            get => _player2Weapon;
            set => _player2Weapon = value;
        }

        public int aiLevel
        {
            get => _aiLevel;
            set => _aiLevel = value;
        }

        public int map
        {
            get => _map;
            set => _map = value;
        }

        public bool isMirrorMode
        {
            get => _isMirrorMode;
            set => _isMirrorMode = value;
        }

        public bool isLeftCtrl
        {
            get => _isLeftCtrl;
            set => _isLeftCtrl = value;
        }

        public Suit player1Suit
        {
            get => _player1Suit;
            set => _player1Suit = value;
        }

        public Suit player2Suit
        {
            get => _player2Suit;
            set => _player2Suit = value;
        }

        public bool IsResumeArchive()
        {
            // 在fun模式中不需要具备resume的能力
            return false;
        }

        public int getPlayer1Weapon()
        {
            return player1Weapon;
        }

        public int getPlayer2Weapon()
        {
            return player2Weapon;
        }

        /// <summary>
        /// Fun mode stores one weapon per player, so the list getters wrap it in a new one-element
        /// list on each call.
        /// </summary>
        public List<int> getPlayer1Weapons()
        {
            var weapons = new List<int>();
            weapons.Add(player1Weapon);
            return weapons;
        }

        public List<int> getPlayer2Weapons()
        {
            var weapons = new List<int>();
            weapons.Add(player2Weapon);
            return weapons;
        }

        public Suit getPlayer1Suit()
        {
            return player1Suit;
        }

        public Suit getPlayer2Suit()
        {
            return player2Suit;
        }
    }

    [Serializable]
    public class LevelPatternDuelData : IDuelData
    {
        [SerializeField]
        private int _chapterId = 1;

        [SerializeField]
        private List<int> _weapons;

        [SerializeField]
        private Suit _player1Suit = new Suit(0, 0, 4);

        /// <summary>
        /// A public, serialized flag that IsResumeArchive reports; it stays false unless set.
        /// </summary>
        public bool isResumeArchive = false;
        
        public int chapterId
        {
            get => _chapterId;
            set => _chapterId = value;
        }

        public List<int> weapons
        {
            get => _weapons;
            set => _weapons = value;
        }

        public Suit player1Suit
        {
            get => _player1Suit;
            set => _player1Suit = value;
        }

        public bool IsResumeArchive()
        {
            return isResumeArchive;
        }

        public int getPlayer1Weapon()
        {
            // level模式没有使用到该方法
            return 0;
        }

        public int getPlayer2Weapon()
        {
            // level模式没有使用到该方法
            return 0;
        }

        /// <summary>
        /// Returns the stored list itself, so changes made through the result alter this object's
        /// weapons.
        /// </summary>
        public List<int> getPlayer1Weapons()
        {
            return weapons;
        }

        /// <summary>
        /// Player 2 has no configured weapons in this mode, so callers receive the one-element list
        /// [0]. The suit getter returns null, so callers must handle a missing player-2 suit.
        /// </summary>
        public List<int> getPlayer2Weapons()
        {
            var weapons = new List<int>();
            weapons.Add(0);
            return weapons;
        }

        public Suit getPlayer1Suit()
        {
            return player1Suit;
        }

        public Suit getPlayer2Suit()
        {
            return null;
        }
    }

    /// <summary>
    /// The same shape as level data, without the chapter and the resume flag.
    /// </summary>
    [Serializable]
    public class RankPatternDuelData : IDuelData
    {
        [SerializeField]
        private List<int> _weapons;
        
        [SerializeField]
        private Suit _player1Suit = new Suit(0, 0, 4);

        public List<int> weapons
        {
            get => _weapons;
            set => _weapons = value;
        }

        public Suit player1Suit
        {
            get => _player1Suit;
            set => _player1Suit = value;
        }

        public bool IsResumeArchive()
        {
            // 在rank模式中不需要具备resume的能力
            return false;
        }

        public int getPlayer1Weapon()
        {
            // rank模式没有使用到该方法
            return 0;
        }

        public int getPlayer2Weapon()
        {
            // rank模式没有使用到该方法
            return 0;
        }

        public List<int> getPlayer1Weapons()
        {
            return weapons;
        }

        public List<int> getPlayer2Weapons()
        {
            var weapons = new List<int>{0};
            return weapons;
        }

        public Suit getPlayer1Suit()
        {
            return player1Suit;
        }

        public Suit getPlayer2Suit()
        {
            return null;
        }
    }
}
