/// <summary>
/// Base of the values an MEventSystem event carries.
/// </summary>
public class MEventArgs
{
}
