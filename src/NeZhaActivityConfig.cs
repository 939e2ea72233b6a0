/*
 * Declares two config tables for an activity: missions with a type, a target value, and gold and
 * key rewards; and bonuses keyed to a puzzle-card condition with coin, key, avatar or weapon
 * rewards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NeZhaActivityConfig : ScriptableObject {
    [Serializable]
    public class NeZhaMission {
        public int id;
        public int type;
        public int value;
        public int rewardGold;
        public int rewardSliverKey;
        public int rewardGoldKey;
    }

    [Serializable]
    public class NeZhaBonus {
        public int id;
        public int rewardConditionWithPuzzleCards;
        public int rewardCoin;
        public int rewardSliverKey;
        public int rewardGoldKey;
        public int rewardAvatar;
        public int rewardWeapon;
    }

    public List<NeZhaMission> neZhaMissions = new List<NeZhaMission>();
    public List<NeZhaBonus> neZhaBonus = new List<NeZhaBonus>();
}
