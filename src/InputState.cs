/*
 * Keeps this frame's and the previous frame's state for four gamepads and the keyboard, so each
 * query can tell a new press from a held one. The menu questions combine IsNewButtonPress over a
 * list of buttons with IsNewKeyPress for one key. playerIndex reports which pad pressed, or player
 * one for the keyboard. Update must run once per frame before any query, and until the second
 * Update the previous states are defaults.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace EscapeHellPrison2
{
    /// <summary>
    /// Reads the four controllers and the keyboard once a frame and answers the menu questions.
    /// Each question counts a new press only. The keyboard stands for player one.
    /// </summary>
    public class InputState
    {
        /// <summary>
        /// One entry per PlayerIndex value, One to Four; the cast (PlayerIndex)i relies on that
        /// order.
        /// </summary>
        public const int MaxInputs = 4;

        public readonly GamePadState[] CurrentGamePadStates = new GamePadState[MaxInputs];
        public readonly GamePadState[] LastGamePadStates = new GamePadState[MaxInputs];
        public KeyboardState CurrentKeyboardState;
        public KeyboardState LastKeyboardState;

        public void Update()
        {
            // The current state becomes the last one before the new read, so a held key is down in
            // both and counts as no new press.
            LastKeyboardState = CurrentKeyboardState;
            CurrentKeyboardState = Keyboard.GetState();

            for (int i = 0; i < MaxInputs; i++)
            {
                LastGamePadStates[i] = CurrentGamePadStates[i];
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
            }
        }

        /// <summary>
        /// A key pressed this frame, read for player one when controllingPlayer is null or One.
        /// </summary>
        public bool IsNewKeyPress(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            playerIndex = PlayerIndex.One;
            // With controllingPlayer Two, a keyboard press is ignored.
            if (controllingPlayer.HasValue && controllingPlayer.Value != PlayerIndex.One)
                return false;
            return CurrentKeyboardState.IsKeyDown(key) && LastKeyboardState.IsKeyUp(key);
        }

        /// <summary>
        /// A button pressed this frame on the controlling player's pad, or on any pad when
        /// controllingPlayer is null; playerIndex tells whose.
        /// </summary>
        public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                playerIndex = (PlayerIndex)i;
                // For example, controllingPlayer Three skips pads 0, 1 and 3.
                if (controllingPlayer.HasValue && controllingPlayer.Value != playerIndex)
                    continue;
                if (CurrentGamePadStates[i].IsButtonDown(button) && LastGamePadStates[i].IsButtonUp(button))
                    return true;
            }
            // When nothing was pressed, playerIndex still gets a value, as an out parameter must.
            playerIndex = controllingPlayer ?? PlayerIndex.One;
            return false;
        }

        bool IsNewPress(Keys key, Buttons[] buttons, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // Buttons are tried in list order and before the key, so the first pad press wins and
            // the key answers only when no button did.
            foreach (Buttons button in buttons)
                if (IsNewButtonPress(button, controllingPlayer, out playerIndex))
                    return true;
            return IsNewKeyPress(key, controllingPlayer, out playerIndex);
        }

        public bool IsMenuSelect(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // Start counts as select here and as pause in IsPauseGame; which one applies depends
            // on the screen that asks.
            return IsNewPress(Keys.Space, new[] { Buttons.A, Buttons.Start }, controllingPlayer, out playerIndex) ||
                   IsNewKeyPress(Keys.Enter, controllingPlayer, out playerIndex);
        }

        public bool IsMenuCancel(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // Back also pauses in IsPauseGame, and Escape serves both.
            return IsNewPress(Keys.Escape, new[] { Buttons.B, Buttons.Back }, controllingPlayer, out playerIndex);
        }

        public bool IsMenuUp(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewPress(Keys.Up, new[] { Buttons.DPadUp, Buttons.LeftThumbstickUp }, controllingPlayer, out playerIndex);
        }

        public bool IsMenuDown(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewPress(Keys.Down, new[] { Buttons.DPadDown, Buttons.LeftThumbstickDown }, controllingPlayer, out playerIndex);
        }

        public bool IsPauseGame(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewPress(Keys.Escape, new[] { Buttons.Start, Buttons.Back }, controllingPlayer, out playerIndex);
        }
    }
}
