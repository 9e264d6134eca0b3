/*
 * Keyboard states numbered None = 0, Update = 1, Done = 2, Cancel = 3 and Finish = 4.
 */
namespace Briletro
{
    public enum SoftwareKeyboardStatus
    {
        None = 0,
        Update,
        Done,
        Cancel,
        Finish,
    }
}
