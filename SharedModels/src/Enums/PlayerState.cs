/*
 * Named states for a media player; this enum defines only the names.
 */
namespace Shared.Models.Enums
{
    public enum PlayerState
    {
        Shown,
        Hidden,
        Stopped,
        Released,
        Nothing,
        Prepared,
        Playing
    }
}
