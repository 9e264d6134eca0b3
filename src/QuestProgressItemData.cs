namespace Briletro
{

    /// <summary>
    /// Item ID and count pair; as a struct, it is copied on assignment and defaults to all zeroes.
    /// </summary>
    public struct QuestProgressItemData
    {
        public int itemId;
        public int count;
    }
}
