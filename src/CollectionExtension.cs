namespace Briletro
{
    /// <summary>
    /// 2分探索のコールバック
    /// </summary>
    public delegate int BinarySearchCallback<TKey, TValue>(TKey lhs, TValue rhs);
}
