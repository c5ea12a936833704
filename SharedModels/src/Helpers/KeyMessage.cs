/*
 * Names for key-driven messages: movement and entry first, then channel, menu, search, settings,
 * player release and volume commands.
 */
namespace Shared.Models.Helpers
{
    public enum KeyMessage
    {
        MoveUp,
        MoveDown,
        MoveLeft,
        MoveRight,
        EnterKey,
        KeyEntered,

        ChannelDown,
        ChannelUp,
        MenuKey,
        DelKey,
        SearchKey,
        SettingsKey,
        ReleasePlayer,
        VolumeUp,
        VolumeDown,
        VolumeMute
    }
}
