/*
 * Movement modes with explicit values: Run 0, Walk 1, Teleportation 2, Sit 3.
 */
namespace Briletro
{
    public enum MoveInterpolation
    {
        Run = 0,
        Walk = 1,
        Teleportation = 2,
        Sit = 3
    }
}
