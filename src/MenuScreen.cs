/*
 * Holds the entries a subclass adds to MenuEntries and tracks which one is selected. It turns menu
 * input into selection moves, an entry's Selected event, or OnCancel. Draw places a centred title
 * and the entries down the screen, left-aligned or centred according to CurrentFontPosition, and
 * slides them with the transition.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace EscapeHellPrison2
{
    /// <summary>
    /// How the entries of a menu line up.
    /// </summary>
    public enum FontPosition
    {
        Left,
        Center,
    }

    /// <summary>
    /// A screen with a title and a list of entries: up and down move the selection, wrapping at
    /// either end; select raises the entry's Selected event; cancel calls OnCancel.
    /// </summary>
    public abstract class MenuScreen : GameScreen
    {
        List<MenuEntry> menuEntries = new List<MenuEntry>();
        int selectedEntry = 0;
        string menuTitle;

        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        /// <summary>
        /// Left by default, the enum's first value; a subclass may set Center in its constructor.
        /// </summary>
        protected FontPosition CurrentFontPosition { get; set; }

        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void HandleInput(InputState input)
        {
            if (input.IsMenuUp(ControllingPlayer))
            {
                selectedEntry--;
                // For example, with four entries, up from 0 goes to 3.
                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }

            if (input.IsMenuDown(ControllingPlayer))
            {
                selectedEntry++;
                // Likewise, down from 3 goes back to 0.
                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }

            PlayerIndex playerIndex;
            // Select is checked first, so in a frame with both select and cancel, only select is
            // handled.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
                menuEntries[selectedEntry].OnSelectEntry(playerIndex);
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
                OnCancel(playerIndex);
        }

        /// <summary>
        /// Overridable; by default the menu fades off and is removed.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        /// <summary>
        /// Matches the Selected signature, so a Back entry can subscribe to it directly.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont titleFont = ScreenManager.GetFont("Fonts\\MainMenuFont");
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            // Entries slide in from the side as the screen fades on.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2) * 256;

            spriteBatch.Begin();

            // The title is centred at y 80 and rises by transitionOffset, which is squared so the
            // slide eases: 64 px at position 0.5 and 256 px when fully off.
            Vector2 titleSize = titleFont.MeasureString(menuTitle);
            spriteBatch.DrawString(titleFont, menuTitle, new Vector2((viewport.Width - titleSize.X) / 2, 80 - transitionOffset),
                                   Color.White * TransitionAlpha);

            // Entries start at y 250, and each steps down by its own font's line spacing, since
            // entries may use different fonts.
            float y = 250;
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry entry = menuEntries[i];
                SpriteFont font = entry.GetFont(ScreenManager);
                // Centred entries are measured one by one; left-aligned ones sit at x 80.
                float x = CurrentFontPosition == FontPosition.Center
                    ? (viewport.Width - font.MeasureString(entry.Text).X) / 2
                    : 80;

                entry.Draw(this, new Vector2(x - transitionOffset, y), i == selectedEntry);
                y += font.LineSpacing;
            }

            spriteBatch.End();
        }
    }
}
