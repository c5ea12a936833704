/*
 * Turns Android key codes from a remote into calls on an IKeyListener. Movement keys are checked
 * first, then letters and digits, which are sent as one-character strings. Channel up and down
 * also act as Up and Down, and Del acts as Backspace.
 */
using Android.Views;
using Shared.Models.Enums;
using Shared.Models.Helpers;

namespace Shared.Droid.Services
{
    /// <summary>
    /// Turns the remote's keys into the key listener's movement keys and typed characters.
    /// </summary>
    public static class RemoteKeysService
    {
        /// <summary>
        /// Keys with no meaning here are left alone; a callback that is null is skipped.
        /// </summary>
        public static void OnKeyDown(Keycode keyCode, IKeyListener keyListener)
        {
            var movementKey = ToMovementKey(keyCode);
            if (movementKey != MovementKey.None)
                keyListener.DoMovementKeyRecieved?.Invoke(movementKey);
            else if (keyCode >= Keycode.A && keyCode <= Keycode.Z)
                keyListener.DoInputKeyReceived?.Invoke(((char)('a' + (keyCode - Keycode.A))).ToString());
            else if (keyCode >= Keycode.Num0 && keyCode <= Keycode.Num9)
                keyListener.DoInputKeyReceived?.Invoke(((char)('0' + (keyCode - Keycode.Num0))).ToString());
        }

        private static MovementKey ToMovementKey(Keycode keyCode)
        {
            switch (keyCode)
            {
                case Keycode.DpadUp:
                case Keycode.ChannelUp:
                    return MovementKey.Up;
                case Keycode.DpadDown:
                case Keycode.ChannelDown:
                    return MovementKey.Down;
                case Keycode.DpadLeft:
                    return MovementKey.Left;
                case Keycode.DpadRight:
                    return MovementKey.Right;
                case Keycode.DpadCenter:
                    return MovementKey.Center;
                case Keycode.Enter:
                    return MovementKey.Enter;
                case Keycode.Del:
                    return MovementKey.Backspace;
                case Keycode.ProgYellow:
                    return MovementKey.Yellow;
                // Every other key, Back and the colour keys other than yellow included, gives None
                // and so reaches no callback.
                default:
                    return MovementKey.None;
            }
        }
    }
}
