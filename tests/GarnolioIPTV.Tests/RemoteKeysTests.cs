/*
 * Tests RemoteKeysService.OnKeyDown, which turns an Android key code into a call on a KeyListener,
 * and KeyListener.MoveSelection, which moves focus through a list of Xamarin.Forms views. No
 * renderer runs here, so Focusable supplies the focus handling that a platform renderer would.
 * Each test builds its own views and listener and shares no state with the others.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Shared.Droid.Services;
using Shared.Models.Enums;
using Shared.Models.Helpers;
using Xamarin.Forms;
using Xunit;

namespace GarnolioIPTV.Tests
{
    /// <summary>
    /// The rules the TV jobs rest on: the remote's key mapping and the key listener's focus moves.
    /// </summary>
    public class RemoteKeysTests
    {
        /// <summary>
        /// Each remote key reaches DoMovementKeyRecieved as exactly one MovementKey; channel up and
        /// down act as the d-pad's up and down, and Del becomes Backspace.
        /// </summary>
        [Theory]
        [InlineData(Keycode.DpadUp, MovementKey.Up)]
        [InlineData(Keycode.ChannelUp, MovementKey.Up)]
        [InlineData(Keycode.DpadDown, MovementKey.Down)]
        [InlineData(Keycode.ChannelDown, MovementKey.Down)]
        [InlineData(Keycode.DpadLeft, MovementKey.Left)]
        [InlineData(Keycode.DpadRight, MovementKey.Right)]
        [InlineData(Keycode.DpadCenter, MovementKey.Center)]
        [InlineData(Keycode.Enter, MovementKey.Enter)]
        [InlineData(Keycode.Del, MovementKey.Backspace)]
        [InlineData(Keycode.ProgYellow, MovementKey.Yellow)]
        public void RemoteKeysBecomeMovementKeys(Keycode keycode, MovementKey expected)
        {
            var moves = new List<MovementKey>();
            RemoteKeysService.OnKeyDown(keycode, new KeyListener { DoMovementKeyRecieved = moves.Add });
            Assert.Equal(new[] { expected }, moves);
        }

        [Fact]
        public void LettersAndDigitsAreTypedAndOtherKeysLeftAlone()
        {
            var typed = new List<string>();
            var moves = new List<MovementKey>();
            var listener = new KeyListener { DoInputKeyReceived = typed.Add, DoMovementKeyRecieved = moves.Add };
            // Letters and digits reach DoInputKeyReceived as lower-case text, so A gives "a"; Back
            // reaches neither callback.
            foreach (var keycode in new[] { Keycode.A, Keycode.Z, Keycode.Num0, Keycode.Num9, Keycode.Back })
                RemoteKeysService.OnKeyDown(keycode, listener);
            Assert.Equal(new[] { "a", "z", "0", "9" }, typed);
            Assert.Empty(moves);

            // A listener with no callbacks set must take a movement key and a letter without
            // throwing.
            RemoteKeysService.OnKeyDown(Keycode.DpadUp, new KeyListener());
            RemoteKeysService.OnKeyDown(Keycode.A, new KeyListener());
        }

        /// <summary>
        /// Views that take focus one at a time, as the platform gives it.
        /// </summary>
        private static List<View> Focusable(params View[] views)
        {
            // In Xamarin.Forms, Focus raises FocusChangeRequested and returns its Result, but
            // IsFocused is set from outside. This handler sets IsFocused on the requested view
            // alone, clears it on the others and reports success; an unfocus request clears every
            // view.
            foreach (var view in views)
            {
                view.FocusChangeRequested += (sender, e) =>
                {
                    foreach (var other in views)
                        ((IElementController)other).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, other == sender && e.Focus);
                    e.Result = true;
                };
            }
            return views.ToList();
        }

        [Fact]
        public void MoveSelectionWrapsBothWays()
        {
            var views = Focusable(new Button(), new Switch(), new Button());
            var listener = new KeyListener();
            // From the last of three views Down wraps to the first, and Up from the first wraps
            // back; Left, which is neither the next nor the previous key, leaves focus where it
            // is.
            views[2].Focus();

            listener.MoveSelection(MovementKey.Down, MovementKey.Down, MovementKey.Up, views);
            Assert.True(views[0].IsFocused);
            listener.MoveSelection(MovementKey.Up, MovementKey.Down, MovementKey.Up, views);
            Assert.True(views[2].IsFocused);
            listener.MoveSelection(MovementKey.Left, MovementKey.Down, MovementKey.Up, views);
            Assert.True(views[2].IsFocused);
        }

        [Fact]
        public void CenterOrEnterPressesTheCurrentViewAndKeepsItsPlaceWhenFocusLeavesTheList()
        {
            var entry = new Entry();
            var button = new Button();
            var switchView = new Switch();
            // The entry is wired for focus but then removed from the list, so it lies outside the
            // views the listener moves through.
            var views = Focusable(button, switchView, entry);
            button.Clicked += (sender, e) => entry.Focus();
            var listener = new KeyListener();
            button.Focus();
            views.RemoveAt(2);

            // Center clicks the focused button, whose handler moves focus to the entry outside the
            // list. Down still moves on from the button to the switch, so the listener keeps its
            // own place in the list. Enter then toggles the focused switch.
            listener.MoveSelection(MovementKey.Center, MovementKey.Down, MovementKey.None, views);
            Assert.True(entry.IsFocused);
            listener.MoveSelection(MovementKey.Down, MovementKey.Down, MovementKey.None, views);
            Assert.True(switchView.IsFocused);
            listener.MoveSelection(MovementKey.Enter, MovementKey.Down, MovementKey.None, views);
            Assert.True(switchView.IsToggled);
        }
    }
}
