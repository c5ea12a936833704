/*
 * Theme choices kept by Settings.ThemeColor, where Dark is the default.
 */
namespace Shared.Models.Enums
{
    public enum ThemeColor
    {
        Dark,
        Water,
        Lava,
        None,
        Orange
    }
}
