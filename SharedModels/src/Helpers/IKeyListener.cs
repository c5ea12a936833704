/*
 * Contract for receiving key input: movement keys and typed text arrive through settable
 * callbacks, and MoveSelection shifts focus among a supplied list of views.
 */
using Shared.Models.Enums;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Shared.Models.Helpers
{
    public interface IKeyListener
    {
        Action<MovementKey> DoMovementKeyRecieved { get; set; }

        Action<string> DoInputKeyReceived { get; set; }

        void MoveSelection(MovementKey pressedKey, MovementKey nextKey, MovementKey previousKey, List<View> focusableViews);
    }
}
