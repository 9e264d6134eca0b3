namespace Briletro
{

    /// <summary>
    /// Same fields as QuestProgressItemData, but a separate struct, so the two types cannot be
    /// assigned to each other.
    /// </summary>
    public struct QuestProgressKeyItemData
    {
        public int itemId;
        public int count;
    }
}
