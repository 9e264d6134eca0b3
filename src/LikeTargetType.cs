/*
 * Two kinds of target a like can apply to: User 0 and Housing 1.
 */
using ExitGames.Client.Photon;

namespace Briletro
{
    public enum LikeTargetType
    {
        User,
        Housing,
    }
}
