namespace Item
{
    /// <summary>
    /// Ids of the items in ItemConfig, as ItemManager.get takes them.
    /// </summary>
    public static class EItemEnumId
    {
        public const int GOLD_COIN = 1;
        public const int SILVER_CARD = 2;
    }
}
