namespace Briletro {
    /// <summary>
    /// The counts 1 to 4 equal the number of matched digits; NotMatch is set apart at 101.
    /// </summary>
    public enum NumbersMatchDigitType
    {
        None = 0,
        One = 1,
        Two = 2,
        Three = 3,
        Four = 4,
        NotMatch = 101,
        // Reward-table names for the matched-digit headers: one digit up to the full four.
        Num1 = One,
        JackpotNum3 = Four,
    }
}
