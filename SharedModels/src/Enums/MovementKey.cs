/*
 * Keys that drive focus movement and text entry, as IKeyListener passes them.
 */
namespace Shared.Models.Enums
{
    public enum MovementKey
    {
        Up,
        Down,
        Left,
        Right,
        Enter,
        Backspace,
        Blue,
        Yellow,
        None,
        Center
    }
}
