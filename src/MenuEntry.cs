/*
 * Holds an entry's text and style and raises Selected when the menu picks it. It draws the text in
 * the style's font, yellow when selected and white otherwise, faded with the owning screen's
 * transition.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace EscapeHellPrison2
{
    /// <summary>
    /// One line of a menu. The style names the menu it belongs to and picks its font.
    /// </summary>
    public class MenuEntry
    {
        string text;
        string style;

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public event EventHandler<PlayerIndexEventArgs> Selected;

        public MenuEntry(string text, string style)
        {
            this.text = text;
            this.style = style;
        }

        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            // With no handlers attached, selecting the entry does nothing.
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        public SpriteFont GetFont(ScreenManager screenManager)
        {
            switch (style)
            {
                case "credit":
                    return screenManager.GetFont("Fonts\\CreditMenuFont");
                case "info":
                    return screenManager.GetFont("Fonts\\GameInfoFont");
                // Any other style, such as "mainmenu", uses the main menu font.
                default:
                    return screenManager.GetFont("Fonts\\MainMenuFont");
            }
        }

        public virtual void Draw(MenuScreen screen, Vector2 position, bool isSelected)
        {
            // For example, a selected entry at TransitionAlpha 0.5 is drawn in yellow at half
            // strength.
            Color color = (isSelected ? Color.Yellow : Color.White) * screen.TransitionAlpha;
            // Draws into the shared SpriteBatch, so the caller must already have begun it, as
            // MenuScreen.Draw does.
            screen.ScreenManager.SpriteBatch.DrawString(GetFont(screen.ScreenManager), text, position, color);
        }
    }
}
