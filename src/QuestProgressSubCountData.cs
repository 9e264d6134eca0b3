namespace Briletro
{

    /// <summary>
    /// Counter entry that pairs a target kind and an enemy ID with a count, all zero or None by
    /// default.
    /// </summary>
    public struct QuestProgressSubCountData
    {
        public QuestProgressSubCountTarget target; 
        public int enemyId; 
        public int count; 
    }
}
