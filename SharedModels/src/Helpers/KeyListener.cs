using Shared.Models.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Shared.Models.Helpers
{
    /// <summary>
    /// The app's one key listener: the remote's keys reach the page on top through its callbacks.
    /// </summary>
    public class KeyListener : IKeyListener
    {
        private View _lastSelected;

        public Action<MovementKey> DoMovementKeyRecieved { get; set; }

        public Action<string> DoInputKeyReceived { get; set; }

        /// <summary>
        /// nextKey focuses the view after the current one and previousKey the one before, wrapping
        /// at the ends; Center or Enter presses the current one. The current one is the focused
        /// view of the list, else the one this listener selected last.
        /// </summary>
        public void MoveSelection(MovementKey pressedKey, MovementKey nextKey, MovementKey previousKey, List<View> focusableViews)
        {
            var current = focusableViews.FirstOrDefault(v => v.IsFocused)
                          ?? (focusableViews.Contains(_lastSelected) ? _lastSelected : null);
            var index = focusableViews.IndexOf(current);
            _lastSelected = current;

            if (pressedKey == MovementKey.Center || pressedKey == MovementKey.Enter)
            {
                Press(current);
                return;
            }

            if (pressedKey == nextKey)
                index = (index + 1) % focusableViews.Count;
            else if (pressedKey == previousKey)
                index = index <= 0 ? focusableViews.Count - 1 : index - 1;
            else
                return;

            _lastSelected = focusableViews[index];
            _lastSelected.Focus();
        }

        private static void Press(View view)
        {
            switch (view)
            {
                case Button button when button.IsEnabled:
                    button.SendClicked();
                    break;
                case Switch switchView:
                    switchView.IsToggled = !switchView.IsToggled;
                    break;
            }
        }
    }
}
