/*
 * Declares the reward rows of a card activity: each bonus pairs an id with a CardBonusType and an
 * amount. The enum starts at 1, so Weapon is 5.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardMasterActivityConfig : ScriptableObject {
    [Serializable]
    public class CardMasterBonus {
        public int id;
        public CardBonusType bonusType;
        public int rewardValue;
    }

    public enum CardBonusType {
        Gold = 1,
        SliverKey,
        GoldKey,
        Skin,
        Weapon
    }

    public List<CardMasterBonus> bonusList = new List<CardMasterBonus>();
}
