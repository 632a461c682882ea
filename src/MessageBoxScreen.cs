/*
 * Shows a message centred on a background panel and, as a popup, dims what lies below by up to two
 * thirds. Select raises Accepted; both select and cancel then start the 0.2 s fade-off.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace EscapeHellPrison2
{
    /// <summary>
    /// A popup message over the darkened screens below it: select raises Accepted, and select or
    /// cancel closes the box.
    /// </summary>
    class MessageBoxScreen : GameScreen
    {
        string message;

        public event EventHandler<PlayerIndexEventArgs> Accepted;

        public MessageBoxScreen(string message, string usageText)
        {
            // The two parts are joined with no separator, so any spacing between them must be in
            // the strings themselves.
            this.message = message + usageText;

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                // Accepted is raised before ExitScreen, so handlers run before the box starts to
                // close.
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));
                ExitScreen();
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.GetFont("Fonts\\MainMenuFont");

            // Fully on, TransitionAlpha is 1, which gives 2/3 and darkens the screens below
            // without hiding them.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 textSize = font.MeasureString(message);
            Vector2 textPosition = (new Vector2(viewport.Width, viewport.Height) - textSize) / 2;
            // Pads the text by 32 px on each side and 16 px above and below, so a 200x40 text gets
            // a 264x72 panel.
            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - 32, (int)textPosition.Y - 16,
                                                          (int)textSize.X + 64, (int)textSize.Y + 32);

            spriteBatch.Begin();
            spriteBatch.Draw(ScreenManager.GetTexture("Images\\background"), backgroundRectangle, Color.White * TransitionAlpha);
            spriteBatch.DrawString(font, message, textPosition, Color.White * TransitionAlpha);
            spriteBatch.End();
        }
    }
}
